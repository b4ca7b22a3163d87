/*
 * Converts a polyline's vertices into a point sequence and a geometry. A polyline counts as closed
 * when its Closed flag is set or its ends lie within 0.00001. A closed polyline gets its first
 * point appended when the first and last points differ by more than 1E-06. An open polyline keeps
 * its vertices unchanged.
 */
using GeoAPI.Geometries;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.Model.Geometry.services
{
    internal class PolylineGeometryReader : IZWGeometryReader
    {
        private Polyline polyline;

        public PolylineGeometryReader(Polyline polyline)
        {
            this.polyline = polyline;
        }

        public IZWGeometry Points3D()
        {
            if (IsClosed)
                return ArealPolylineGeometry();
            else
                return LinearPolylineGeometry();
        }

        private bool IsClosed
        {
            get
            {
                if (polyline.Closed) return true;
                // Example: an open polyline running from (0,0) to (0,0.000005) counts as closed,
                // and its first point is then appended because the gap exceeds 1E-06.
                if (polyline.StartPoint.DistanceTo(polyline.EndPoint) < 0.00001) return true;
                return false;
            }
        }

        private IZWGeometry ArealPolylineGeometry()
        {
            Points3d points3D = LinearPolylineGeometry() as Points3d;
            // Fewer than two points cannot form a ring, so they are returned unchanged.
            if (points3D.Count < 2) return points3D;
            var first = points3D[0];
            var last = points3D[points3D.Count - 1];
            double dist = first.DistanceTo(last);
            if (dist > 1E-06)
                points3D.Add(points3D[0]);
            return points3D;
        }

        private IZWGeometry LinearPolylineGeometry()
        {
            Points3d result = new Points3d();
            for (int index = 0; index < polyline.NumberOfVertices; index++) {
                result.Add(polyline.GetPoint3dAt(index));
            }
            return result;
        }

        public IGeometry Geometry()
        {
            return Points3D().asGeometry();
        }
    }
}
