/*
 * Holds the WFS state behind the import form: the loaded capabilities response, which feeds the
 * base model its default and offered CRSs, and a maps folder for random download paths. Its static
 * helpers swap or reproject WFS_Area corners.
 */
using DotSpatial.Projections;
using GIS;
using Library;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Point = NetTopologySuite.Geometries.Point;

namespace WFS
{
    public class WFS_Import_Model : Gis_Import_Model
    {
        public WFS_Capabilities_Response Response;

        public WFS_Import_Model(ProjectionInfo activeProjection, string mapsPath) : base(activeProjection)
        {
            MapsPath = mapsPath;
        }

        protected override ProjectionInfo ResponseDefaultCRS => Response.DefaultCRS;

        protected override List<string> ResponseCRSs => Response.CRSs;

        /// <summary>
        /// MapsPath is joined by plain concatenation, so it needs a trailing separator. The random
        /// name's extension is replaced, e.g. k3j2h1g0.q9w becomes k3j2h1g0.xml.
        /// </summary>
        public string RandomPath
        {
            get
            {
                string file = Path.GetRandomFileName();
                string path = MapsPath + file;
                path = Path.ChangeExtension(path, ".xml");
                return path;
            }
        }

        private string MapsPath { get; set; }

        /// <summary>
        /// Performs the same X/Y swap as WFS_Area.Inverted.
        /// </summary>
        public static WFS_Area Reverse(WFS_Area area)
        {
            return new WFS_Area(new Point(area.Min.Y, area.Min.X), new Point(area.Max.Y, area.Max.X), area.Crc);
        }
        /// <summary>
        /// Converts only the two corners, and returns null when either CRS is missing.
        /// </summary>
        internal static WFS_Area Transform(WFS_Area area, ProjectionInfo targetCrc)
        {
            if (targetCrc is null) return null;
            if (area.Crc is null) return null;
            Point p1 = GIS.CRC.PointConverter.Convert(area.Min, area.Crc, targetCrc);
            Point p2 = GIS.CRC.PointConverter.Convert(area.Max, area.Crc, targetCrc);

            return new WFS_Area(p1, p2, targetCrc);
        }
        /// <summary>
        /// Checks only the target CRS; the BBox corners are read as lying in sourceCrc.
        /// </summary>
        internal static WFS_Area Transform(BBox r, ProjectionInfo sourceCrc, ProjectionInfo targetCrc)
        {
            if (targetCrc is null) return null;

            Point p1 = new Point(r.Min.X, r.Min.Y, 0f);
            Point p2 = new Point(r.Max.X, r.Max.Y, 0f);
            Point tp1 = GIS.CRC.PointConverter.Convert(p1, sourceCrc, targetCrc);
            Point tp2 = GIS.CRC.PointConverter.Convert(p2, sourceCrc, targetCrc);
            return new WFS_Area(tp1, tp2, targetCrc);
        }
    }
}
