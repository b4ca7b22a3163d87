/*
 * Computes a rotation angle from the direction of a polyline's longest edge. The angle is flipped
 * when the vertex deepest inside the bounding box lies nearer the right side. The polyline is
 * cloned and rotated so that edge runs along X. CalRotation sets _bbox, _px and _result, which
 * MaxDistFound reads and writes.
 */
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Exception = System.Exception;
using Math = System.Math;

namespace TORSATOR.SHP.Drawers;

internal class LockRotationCalculator
{
    private Polyline polyline;
    private Transaction tr;
    private Extents3d _bbox;
    private Point3d _px;

    internal LockRotationCalculator(Polyline polyline, Transaction tr)
    {
        this.polyline = polyline;
        this.tr       = tr;
    }

    internal double CalRotation()
    {
        // The edge runs from vertex idx−1 to vertex idx, and the clone is rotated about vertex idx
        // so the edge lies along +X.
        var idx                   = ZWLibrary.services.PolylineLongestEdgeFinder.LongestEdgeIndex(polyline);
        var pt                    = polyline.GetPoint3dAt(idx);
        var vector                = polyline.GetPoint3dAt(idx) - polyline.GetPoint3dAt(idx - 1);
        var longestEdgeAngleRad   = Math.Atan2(vector.Y, vector.X);
        var clone                 = polyline.Clone() as Polyline;
        clone.TransformBy(Matrix3d.Rotation(
            -longestEdgeAngleRad,
            Vector3d.ZAxis,
            polyline.GetPoint3dAt(ZWLibrary.services.PolylineLongestEdgeFinder.LongestEdgeIndex(polyline))
        ));
        _bbox = clone.GeomExtents;
        _px   = clone.GetPoint3dAt(0);

        var maxdist     = closestEdgeDistance(_px, _bbox);
        MaxDistFound(maxdist);
        // Keeps the vertex with the largest distance to its nearest box side, using a strict '>'
        // so the first such vertex wins. _px is set before each call because MaxDistFound reads
        // it.
        for (var n = 0; n < clone.NumberOfVertices; ++n)
        {
            _px = clone.GetPoint3dAt(n);
            var distance = closestEdgeDistance(clone.GetPoint3dAt(n), _bbox);
            if (distance > maxdist)
            {
                maxdist = distance;
                MaxDistFound(distance);
            }
        }

        // Take a polygon (0,0),(10,0),(10,4),(7,2),(0,4) with the edge from vertex 0 to vertex 1.
        // The angle is 0, and vertex (7,2) is 2 from its nearest side. It is 3 from the right and
        // 7 from the left, so the vector (−3,0) gives π and the result is 0+π.
        return longestEdgeAngleRad + _result;

    }

    private double _result = 0;

    private void MaxDistFound(double maxdist)
    {
        var left  = new Point3d(_bbox.MinPoint.X, _px.Y, 0);
        var right = new Point3d(_bbox.MaxPoint.X, _px.Y, 0);

        var ldist = _px.DistanceTo(left);
        var rdist = _px.DistanceTo(right);

        var target = ldist < rdist ? left : right;
        
        // GetAngleTo is unsigned, so pointing right from the left side gives 0 and pointing left
        // from the right side gives π.
        _result = (_px - target).GetAngleTo(Vector3d.XAxis);
    }

    private double closestEdgeDistance(Point3d px, Extents3d bbox)
    {
        var e1 = Math.Abs(px.Y - bbox.MinPoint.Y);
        var e2 = Math.Abs(px.Y - bbox.MaxPoint.Y);
        var e3 = Math.Abs(px.X - bbox.MinPoint.X);
        var e4 = Math.Abs(px.X - bbox.MaxPoint.X);

        return new[] { e1, e2, e4, e3 }.Min();

    }

}
