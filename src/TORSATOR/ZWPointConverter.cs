/*
 * Reprojects one CAD point by copying X, Y and Z into a NetTopologySuite point, converting it with
 * PointConverter, and copying the three ordinates back into a new Point3d.
 */
using DotSpatial.Projections;
using GIS.CRC;
using System;
using System.Text;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR
{
    public class ZWPointConverter
    {
        public static Point3d Convert(Point3d px, ProjectionInfo source, ProjectionInfo target)
        {
            var toConvert_px = new NetTopologySuite.Geometries.Point(px.X, px.Y, px.Z);
            var converted_px = PointConverter.Convert(toConvert_px, source, target);
            return new Point3d(converted_px.X, converted_px.Y, converted_px.Z);
        }
    }
}
