// Stand-in for DotSpatial.Data.FeatureSet: features (NetTopologySuite geometries) with their DataTable rows; ProjNET reprojection, saved through the shapefile writer.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    public class FeatureSet
    {
        public FeatureSet() { }

        public DataTable DataTable { get; set; } = new DataTable();
        public IFeatureList Features { get; } = new FeatureList();
        public FeatureType FeatureType { get; set; }
        public ProjectionInfo Projection { get; set; }
        public string Filename { get; set; }
        public bool AttributesPopulated { get; set; } = true;

        string _name;
        public string Name
        {
            get => _name ?? (Filename == null ? null : Path.GetFileNameWithoutExtension(Filename));
            set => _name = value;
        }

        public int NumRows() => DataTable.Rows.Count;

        public Shape GetShape(int index, bool getAttributes)
        {
            var shape = Features[index].ToShape();
            if (!getAttributes) shape.Attributes = null;
            return shape;
        }

        public List<ShapeRange> ShapeIndices
        {
            get
            {
                var xy = new List<double>();
                var ranges = Features.Select(f => ShapeRange.Build(f.Geometry, FeatureType, xy, null)).ToList();
                var vertices = xy.ToArray();
                foreach (var part in ranges.SelectMany(r => r.Parts)) part.Vertices = vertices;
                return ranges;
            }
        }

        public List<IFeature> SelectByAttribute(string filterExpression)
        {
            var byRow = Features.Where(f => f.DataRow != null).ToDictionary(f => f.DataRow);
            return DataTable.Select(filterExpression).Where(byRow.ContainsKey).Select(r => byRow[r]).ToList();
        }

        public IFeature AddFeature(Geometry geometry)
        {
            if (FeatureType == FeatureType.Unspecified) FeatureType = Feature.TypeOf(geometry);
            var row = DataTable.NewRow();
            DataTable.Rows.Add(row);
            var feature = new Feature(geometry, row);
            Features.Add(feature);
            return feature;
        }

        public void Reproject(ProjectionInfo targetProjection)
        {
            if (Projection == null || targetProjection == null) return;
            if (!Projection.Equals(targetProjection))
                foreach (var f in Features) f.Geometry?.Apply(new ReprojectFilter(Projection, targetProjection));
            Projection = targetProjection;
        }

        public void SaveAs(string filename, bool overwrite) => ShapefileIO.Write(this, filename, overwrite);

        class ReprojectFilter : IEntireCoordinateSequenceFilter
        {
            readonly ProjectionInfo _source, _target;
            public ReprojectFilter(ProjectionInfo source, ProjectionInfo target) { _source = source; _target = target; }
            public bool Done => false;
            public bool GeometryChanged => true;

            public void Filter(CoordinateSequence seq)
            {
                var xy = new double[seq.Count * 2];
                for (int i = 0; i < seq.Count; i++) { xy[2 * i] = seq.GetX(i); xy[2 * i + 1] = seq.GetY(i); }
                Projections.Reproject.ReprojectPoints(xy, null, _source, _target, 0, seq.Count);
                for (int i = 0; i < seq.Count; i++) { seq.SetX(i, xy[2 * i]); seq.SetY(i, xy[2 * i + 1]); }
            }
        }
    }

    public class AttributeTable
    {
        readonly FeatureSet _owner;
        public AttributeTable(FeatureSet owner) { _owner = owner; }
        public DataTable Table => _owner.DataTable;
        public string Filename { get; set; }
    }

    public class Field : DataColumn
    {
        /// <summary>
        /// In DotSpatial a Field also carries a dBase type character, a length and a decimal count;
        /// this stub's Field is only a named DataColumn.
        /// </summary>
        public Field(string columnName) : base(columnName) { }
    }
}
