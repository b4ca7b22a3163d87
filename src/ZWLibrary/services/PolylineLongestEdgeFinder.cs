using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary.services
{
    // The longest straight edge of a polyline: index i of its end vertex (the edge is i-1 .. i).
    public static class PolylineLongestEdgeFinder
    {
        public static int LongestEdgeIndex(Polyline polyline)
        {
            int index = 1;
            double longest = -1;
            for (int i = 1; i < polyline.NumberOfVertices; i++)
            {
                double length = polyline.GetPoint3dAt(i).DistanceTo(polyline.GetPoint3dAt(i - 1));
                if (length > longest) { longest = length; index = i; }
            }
            return index;
        }

        // angle (0..PI) between the longest edge and the axis
        public static double LongestEdgeRotation(Polyline polyline, Vector3d axis)
        {
            int i = LongestEdgeIndex(polyline);
            Vector3d edge = polyline.GetPoint3dAt(i) - polyline.GetPoint3dAt(i - 1);
            return edge.GetAngleTo(axis);
        }
    }
}
