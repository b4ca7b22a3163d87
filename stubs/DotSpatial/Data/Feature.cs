// Stand-in for DotSpatial.Data features (IFeature, Feature, IFeatureList): a NetTopologySuite geometry plus its row of the attribute table.
using System.Collections.Generic;
using System.Data;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    public interface IFeature
    {
        Geometry Geometry { get; set; }
        DataRow DataRow { get; set; }
        FeatureType FeatureType { get; }
        Shape ToShape();
    }

    public interface IFeatureList : IList<IFeature> { }

    public class FeatureList : List<IFeature>, IFeatureList { }

    public class Feature : IFeature
    {
        public Feature(Geometry geometry, DataRow dataRow = null)
        {
            Geometry = geometry;
            DataRow = dataRow;
        }

        public Geometry Geometry { get; set; }
        public DataRow DataRow { get; set; }
        public FeatureType FeatureType => TypeOf(Geometry);
        public Shape ToShape() => new Shape(this);

        internal static FeatureType TypeOf(Geometry g)
        {
            if (g is Point) return FeatureType.Point;
            if (g is MultiPoint) return FeatureType.MultiPoint;
            if (g is LineString || g is MultiLineString) return FeatureType.Line;
            if (g is Polygon || g is MultiPolygon) return FeatureType.Polygon;
            return FeatureType.Unspecified;
        }
    }
}
