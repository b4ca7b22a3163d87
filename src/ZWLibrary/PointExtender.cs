/*
 * Converts points between 2D and 3D. As2D drops Z and As3D sets Z to 0, so a round trip loses any
 * height.
 */
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public static class PointExtender
    {
        public static Point2d As2D(this Point3d px)
        {
            return new Point2d(px.X, px.Y);
        }

        public static Point3d As3D(this Point2d px)
        {
            return new Point3d(px.X, px.Y, 0);
        }
    }
}
