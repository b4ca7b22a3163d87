/*
 * Extension methods that give the width, height, centre and a library bounding box for 3D extents.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public static class ExtentsExtender
    {
        public static double Width(this Extents3d ex)
        {
            return ex.MaxPoint.X - ex.MinPoint.X;
        }

        public static double Height(this Extents3d ex)
        {
            return ex.MaxPoint.Y - ex.MinPoint.Y;
        }

        public static Point3d Center(this Extents3d ex)
        {
            return ex.MinPoint + (ex.MaxPoint - ex.MinPoint) * 0.5;
        }

        public static Library.BBox ToBBox(this Extents3d ex)
        {
            Point3d a = ex.MinPoint, b = ex.MaxPoint;
            // The smaller X and Y are passed first and the larger second, so extents (5,5)-(1,2)
            // still give 1, 2, 5, 5.
            return new Library.BBox(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y));
        }
    }
}
