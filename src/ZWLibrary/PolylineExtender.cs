/*
 * Lists the vertices of a lightweight polyline as 3D points, in vertex order.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public static class PolylineExtender
    {
        // the vertices in world coordinates
        public static Point3dCollection Coordinates3d(this Polyline polyline)
        {
            Point3dCollection result = new Point3dCollection();
            for (int i = 0; i < polyline.NumberOfVertices; i++) result.Add(polyline.GetPoint3dAt(i));
            return result;
        }
    }
}
