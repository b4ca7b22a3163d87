/*
 * Opens a saved capabilities document as a WFS_Capabilities_Response, or returns null when no file
 * exists at the path.
 */
using GIS.Model;
using System.IO;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using Point = Library.Point;
using BBox = Library.BBox;

namespace WFS
{
    internal class WFS_Capabilities_Reader : IGisCapabilitiesReader
    {
        public IGisDataConfig Load(string path)
        {
            if (!File.Exists(path))
                return null;
            return new WFS_Capabilities_Response(path);
        }
    }
}
