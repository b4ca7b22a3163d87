/*
 * Combines several closed outlines read from CAD entities into one NetTopologySuite area in which
 * outlines nested inside others become holes. Each member's geometry is first flattened into a
 * polygon list: rings become polygons, and multipolygons are split into their parts. Other
 * geometry types are dropped. TransformBy builds a new collection and leaves this one unchanged.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.Model.Geometry
{

    class Loops : IZWGeometry
    {
        List<IZWGeometry> loops;

        public Loops()
        {
            loops = new List<IZWGeometry>();
        }

        public IGeometry asGeometry()
        {

            List<Polygon> geometries = new List<Polygon>();
            foreach (IZWGeometry z in loops)
            {
                var g = z.asGeometry();
                if (g is LinearRing) geometries.Add(new Polygon(g as LinearRing));
                else if (g is Polygon) geometries.Add(g as Polygon);
                else if (g is MultiPolygon) foreach (Polygon p in (g as MultiPolygon).Geometries) geometries.Add(p);
            }

            IGeometry res = new MultiPolygon(new Polygon[0]);
            // The fold starts from an empty multipolygon. A 10x10 square followed by a 2x2 square
            // inside it gives the square with a hole. Two disjoint squares give a two-part
            // multipolygon.
            foreach (var loop in geometries) res = res.SymmetricDifference(loop);   // a loop inside another is its hole
            return res;
        }

        public void Add(IZWGeometry ring)
        {
            loops.Add(ring);
        }

        public IZWGeometry TransformBy(Matrix3d matrix)
        {
            Loops lps = new Loops();
            foreach(IZWGeometry ring in loops)
            {
                var transformed = ring.TransformBy(matrix);
                lps.loops.Add(transformed);
            }
            return lps;
        }
    }
}
