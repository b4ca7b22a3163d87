/*
 * Holds a query rectangle as a bounding box plus its projection, and renders it as the
 * comma-separated BBOX value of a WFS request.
 */
using DotSpatial.Projections;
using Library;
using GML.OGC;
using NetTopologySuite.Geometries;
using System.Globalization;
using Point = NetTopologySuite.Geometries.Point;

namespace WFS
{
    public class WFS_Area
    {
        public BBox BBox;
        public readonly ProjectionInfo Crc;

        public WFS_Area(Point p1, Point p2, ProjectionInfo crc)
        {
            // A null first corner leaves BBox and Crc null, which IsValid reports as false.
            if (p1 == null) return;
            BBox = new BBox(new Library.Point(p1.X, p1.Y, 0d), new Library.Point(p2.X, p2.Y, 0));
            Crc = crc;
        }

        public override string ToString()
        {
            // Uses a fixed format with a '.' decimal point, six decimals and no grouping. Corners
            // (7.5, 51.25) and (8, 52) give 7.500000,51.250000,8.000000,52.000000, followed by the
            // CRS's GML value.
            NumberFormatInfo usaFormat = new NumberFormatInfo() {
                NumberDecimalSeparator = ".",
                NumberDecimalDigits = 6,
                NumberGroupSeparator = "" };

            var _x1 = string.Format(usaFormat, "{0:N}", BBox.Min.X);
            var _y1 = string.Format(usaFormat, "{0:N}", BBox.Min.Y);
            var _x2 = string.Format(usaFormat, "{0:N}", BBox.Max.X);
            var _y2 = string.Format(usaFormat, "{0:N}", BBox.Max.Y);
            return _x1 + "," + _y1 + "," + _x2 + "," + _y2 + "," + new CRS(Crc).GmlValue;
        }

        public Point Min
        {
            get
            {
                return new Point(BBox.Min.X, BBox.Min.Y, 0);
            }
        }

        public Point Max
        {
            get
            {
                return new Point(BBox.Max.X, BBox.Max.Y, 0);
            }
        }


        internal bool IsValid()
        {
            if (BBox is null) return false;
            if (BBox.IsNull()) return false;
            if (Crc is null) return false;
            return true;
        }

        /// <summary>
        /// Swaps X and Y of both corners and keeps the CRS; the import form applies this when its
        /// Inverted flag is set.
        /// </summary>
        public WFS_Area Inverted()
        {
            return new WFS_Area(new Point(this.Min.Y, this.Min.X), new Point(this.Max.Y, this.Max.X), this.Crc);
        }
    }
}
