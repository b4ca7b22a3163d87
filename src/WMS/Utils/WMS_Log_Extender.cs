/*
 * Extension methods on the import log that turn each WMS import event into one fixed English line
 * through Print. A failed insert also passes the exception to the log's Exception method.
 */
using DotSpatial.Projections;
using GIS.Utils;
using BBox = Library.BBox;
using System;
using System.Collections.Generic;

namespace WMS.Utils
{
    public static class WMS_Log_Extender
    {
        public static void LayersSelected(this GisImport_Log log, List<string> layers)
        {
            // Names are joined with commas and no spaces, so the names a and b give "Layers
            // selected: a,b".
            log.Print("Layers selected: " + string.Join(",", layers));
        }

        public static void LayersInvalidated(this GisImport_Log log, List<string> layers)
        {
            log.Print("Layers invalid: " + string.Join(",", layers));
        }

        public static void ServerInValidated(this GisImport_Log log, string server)
        {
            log.Print("Server invalid: " + server);
        }

        public static void CRCInValidated(this GisImport_Log log, ProjectionInfo crc)
        {
            // The projection is printed through its ToString text.
            log.Print("CRS invalid: " + crc);
        }

        public static void ImageInValidated(this GisImport_Log log, string image)
        {
            log.Print("Image format invalid: " + image);
        }

        public static void LocalizationInValidated(this GisImport_Log log, string path)
        {
            log.Print("Maps folder invalid: " + path);
        }

        public static void Importer(this GisImport_Log log, WMS_Importer importer)
        {
            // Logs the runtime type, so a subclass of WMS_Importer shows its own name.
            log.Print("WMS import by " + importer.GetType().Name);
        }

        public static void ImportSuccessed(this GisImport_Log log)
        {
            log.Print("WMS import successed");
        }

        public static void ImportFailed(this GisImport_Log log, WMS_Importer.Status status)
        {
            // The status enum prints as its member name.
            log.Print("WMS import failed: " + status);
        }

        public static void NoMapToInsert(this GisImport_Log log)
        {
            log.Print("No map to insert");
        }

        public static void MapInserted(this GisImport_Log log, BBox range)
        {
            // The coordinates are formatted with the current culture by string.Format.
            log.Print(string.Format("Map inserted in {0},{1} - {2},{3}", range.Min.X, range.Min.Y, range.Max.X, range.Max.Y));
        }

        public static void FailedToInsert(this GisImport_Log log, Exception ex, string path)
        {
            // The path line is printed before the exception details.
            log.Print("Failed to insert the map " + path);
            log.Exception(ex);
        }
    }
}
