/*
 * Extension methods that print fixed progress messages for reading and drawing features to the
 * import log.
 */
using DotSpatial.Data;
using GIS;
using GIS.Model;
using GIS.Utils;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.WFS.Utils
{
    public static class WFS_Log_Extender
    {
        public static void StartToReadFeatures(this GisImport_Log log)
        {
            log.Print("Start to read features");
        }
        public static void FeaturesReadComplete(this GisImport_Log log, int count)
        {
            // A count of 12 prints "GML read complete. 12 items read."
            log.Print("GML read complete. " + count + " items read.");
        }
        public static void StartToDrawFeatures(this GisImport_Log log)
        {
            log.Print("Start to draw features");
        }
        public static void FeaturesDrawComplete(this GisImport_Log log, int count)
        {
            log.Print("WFS Import complete. " + count + " items drawn.");
        }
    }
}
