/*
 * Reprojects one point between two coordinate systems; Z goes through the reprojection only when
 * the point has one, otherwise 0 is used and then dropped.
 */
using DotSpatial.Projections;
using Point = NetTopologySuite.Geometries.Point;

namespace GIS.CRC
{
    public static class PointConverter
    {
        public static Point Convert(Point point, ProjectionInfo source, ProjectionInfo target)
        {
            bool hasZ = !double.IsNaN(point.Z);
            double[] xy = { point.X, point.Y };
            double[] z = { hasZ ? point.Z : 0d };
            Reproject.ReprojectPoints(xy, z, source, target, 0, 1);
            return hasZ ? new Point(xy[0], xy[1], z[0]) : new Point(xy[0], xy[1]);
        }
    }
}
