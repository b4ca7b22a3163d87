// Stand-in for DotSpatial.Data shapes (Shape, ShapeRange, PartRange, Vertex, Extent): vertex ranges built from NetTopologySuite geometries.
using System.Collections;
using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    public enum FeatureType { Unspecified, Point, Line, Polygon, MultiPoint }

    public struct Vertex
    {
        public double X { get; set; }
        public double Y { get; set; }
        public Vertex(double x, double y) { X = x; Y = y; }
        public override string ToString() => "(" + X + ", " + Y + ")";
    }

    public class Extent
    {
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }
        public Envelope ToEnvelope() => new Envelope(MinX, MaxX, MinY, MaxY);
    }

    public class PartRange : IEnumerable<Vertex>
    {
        public PartRange(double[] vertices, int shapeOffset, int partOffset, FeatureType featureType)
        {
            Vertices = vertices; ShapeOffset = shapeOffset; PartOffset = partOffset; FeatureType = featureType;
        }

        public double[] Vertices { get; set; }
        public int ShapeOffset { get; set; }
        public int PartOffset { get; set; }
        public int NumVertices { get; set; }
        public FeatureType FeatureType { get; set; }
        public int StartIndex => ShapeOffset + PartOffset;
        public int EndIndex => StartIndex + NumVertices - 1;

        public Extent CalculateExtent()
        {
            var env = new Envelope();
            foreach (var v in this) env.ExpandToInclude(v.X, v.Y);
            return new Extent { MinX = env.MinX, MinY = env.MinY, MaxX = env.MaxX, MaxY = env.MaxY };
        }

        public IEnumerator<Vertex> GetEnumerator()
        {
            for (int i = StartIndex; i <= EndIndex; i++) yield return new Vertex(Vertices[2 * i], Vertices[2 * i + 1]);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ShapeRange
    {
        public ShapeRange(FeatureType featureType) { FeatureType = featureType; }
        public FeatureType FeatureType { get; set; }
        public int StartIndex { get; set; }
        public List<PartRange> Parts { get; } = new List<PartRange>();
        public int NumParts => Parts.Count;
        public int NumPoints { get; set; }

        // Appends the geometry's parts (polygon: shell, then holes; multi-part: each member) to the shared x,y list.
        internal static ShapeRange Build(Geometry geometry, FeatureType featureType, List<double> xy, List<double> z)
        {
            int start = xy.Count / 2;
            var range = new ShapeRange(featureType) { StartIndex = start };
            foreach (var ring in Rings(geometry, featureType))
            {
                range.Parts.Add(new PartRange(null, start, xy.Count / 2 - start, featureType) { NumVertices = ring.Length });
                foreach (var c in ring) { xy.Add(c.X); xy.Add(c.Y); z?.Add(double.IsNaN(c.Z) ? 0 : c.Z); }
            }
            range.NumPoints = xy.Count / 2 - start;
            return range;
        }

        static IEnumerable<Coordinate[]> Rings(Geometry g, FeatureType featureType)
        {
            if (g == null || g.IsEmpty) yield break;
            if (g is Polygon p)
            {
                yield return p.ExteriorRing.Coordinates;
                foreach (var hole in p.InteriorRings) yield return hole.Coordinates;
            }
            else if (g is LineString || g is Point || (g is MultiPoint && featureType == FeatureType.MultiPoint)) yield return g.Coordinates;
            else for (int i = 0; i < g.NumGeometries; i++)
                foreach (var r in Rings(g.GetGeometryN(i), featureType)) yield return r;
        }
    }

    public class Shape
    {
        public Shape(IFeature feature) : this(feature.Geometry, feature.FeatureType)
        {
            Attributes = feature.DataRow?.ItemArray;
        }

        public Shape(Geometry geometry, FeatureType featureType)
        {
            var xy = new List<double>();
            var z = new List<double>();
            Range = ShapeRange.Build(geometry, featureType, xy, z);
            Vertices = xy.ToArray();
            Z = z.ToArray();
            foreach (var part in Range.Parts) part.Vertices = Vertices;
        }

        public ShapeRange Range { get; set; }
        public double[] Vertices { get; set; }
        public double[] Z { get; set; }
        public object[] Attributes { get; set; }
    }
}
