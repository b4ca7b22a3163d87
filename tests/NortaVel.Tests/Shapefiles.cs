/*
 * Builds small NetTopologySuite geometries from flat coordinate lists and writes them as
 * DotSpatial shapefiles into one temporary folder, which is shared by all tests in the process. C
 * pairs the numbers, Ls and Sq build lines and squares from them, and Shp gives each feature its
 * KOD and NAZWA, plus NR and POW derived from its position.
 */
using System;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;

namespace NortaVel.Tests
{
    // Small shapefiles made by the tests
    static class Shapefiles
    {
        public static readonly GeometryFactory G = new GeometryFactory();
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "nv_shp_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Pairs consecutive numbers into coordinates; an odd last number is dropped by the integer
        /// division, e.g. C(1, 2, 3) gives only (1, 2).
        /// </summary>
        public static Coordinate[] C(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new Coordinate(xy[2 * i], xy[2 * i + 1])).ToArray();
        public static LineString Ls(params double[] xy) => G.CreateLineString(C(xy));
        /// <summary>
        /// The optional hole spans 0.4 s to 0.6 s in both directions, so s = 100 leaves 10000 -
        /// 400.
        /// </summary>
        public static Polygon Sq(double x, double y, double s, bool hole = false) => G.CreatePolygon(G.CreateLinearRing(C(x, y, x + s, y, x + s, y + s, x, y + s, x, y)),
            hole ? new[] { G.CreateLinearRing(C(x + s * .4, y + s * .4, x + s * .4, y + s * .6, x + s * .6, y + s * .6, x + s * .6, y + s * .4, x + s * .4, y + s * .4)) } : null);

        // a shapefile with a .prj and the fields KOD, NAZWA (Polish letters), NR (integer), POW (real)
        public static string Shp(string name, ProjectionInfo prj, params (Geometry g, string kod, string nazwa)[] features)
        {
            Directory.CreateDirectory(Dir);
            var fs = new FeatureSet { Projection = prj };
            foreach (var (c, t) in new[] { ("KOD", typeof(string)), ("NAZWA", typeof(string)), ("NR", typeof(int)), ("POW", typeof(double)) }) fs.DataTable.Columns.Add(c, t);
            // The receiver is evaluated before the array, so Rows.Count already includes the new
            // row: the first feature gets NR 1 and POW 1.25, the second 2 and 2.25.
            foreach (var f in features) fs.AddFeature(f.g).DataRow.ItemArray = new object[] { f.kod, f.nazwa, fs.DataTable.Rows.Count, fs.DataTable.Rows.Count + 0.25 };
            string path = Path.Combine(Dir, name + ".shp");
            fs.SaveAs(path, true);
            return path;
        }
    }
}
