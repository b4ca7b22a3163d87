/*
 * Axis-aligned box held as two corner points; an empty box (both corners null) grows through Add
 * into the bounds of every point added. Points are immutable, so each change replaces Min or Max
 * with a new Point.
 */
using System;

namespace Library
{
    public class BBox
    {
        public Point Min { get; private set; }
        public Point Max { get; private set; }

        public BBox() { }

        public BBox(double minX, double minY, double maxX, double maxY)
        {
            // Both corners get Z = 0 here.
            Min = new Point(minX, minY, 0);
            Max = new Point(maxX, maxY, 0);
        }

        /// <summary>
        /// The corners may be given in any order, because Add sorts them per axis.
        /// </summary>
        public BBox(Point p1, Point p2)
        {
            Add(p1);
            Add(p2);
        }

        public double Width => Max.X - Min.X;
        public double Height => Max.Y - Min.Y;

        public bool IsNull() { return Min == null || Max == null; }

        public static bool IsValid(BBox box)
        {
            if (box == null || box.IsNull()) return false;
            // Zero width or height is not valid, so a box made from one point fails this test.
            return box.Min.X < box.Max.X && box.Min.Y < box.Max.Y;
        }

        public void Add(Point p)
        {
            // First point: both corners become copies of it.
            if (IsNull())
            {
                Min = new Point(p.X, p.Y, p.Z);
                Max = new Point(p.X, p.Y, p.Z);
                return;
            }
            // Example: box (0,0)-(2,2) plus point (5,-1) becomes (0,-1)-(5,2).
            Min = new Point(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }

        /// <summary>
        /// These setters read the other coordinates of the corner, so the box must not be empty; on
        /// an empty box Min or Max is null and the access throws.
        /// </summary>
        public void SetMinX(double x) { Min = new Point(x, Min.Y, Min.Z); }
        public void SetMinY(double y) { Min = new Point(Min.X, y, Min.Z); }
        public void SetMaxX(double x) { Max = new Point(x, Max.Y, Max.Z); }
        public void SetMaxY(double y) { Max = new Point(Max.X, y, Max.Z); }
    }
}
