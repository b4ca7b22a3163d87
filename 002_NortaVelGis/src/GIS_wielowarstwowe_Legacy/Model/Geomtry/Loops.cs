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
            }

            var resultArray = geometries.ToArray();
            MultiPolygon res = new MultiPolygon(resultArray);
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
