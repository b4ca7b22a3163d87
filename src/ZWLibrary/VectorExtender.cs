using System;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public static class VectorExtender
    {
        // angle from the north (Y axis) clockwise, 0..2PI
        public static double Azimuth(this Vector3d v)
        {
            double a = Math.Atan2(v.X, v.Y);
            return a < 0 ? a + 2 * Math.PI : a;
        }
    }
}
