// Stand-in for DotSpatial.Data.Shapefile (and Point/Line/PolygonShapefile): reading and writing hand the work on to NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DotSpatial.Projections;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace DotSpatial.Data
{
    public class Shapefile : FeatureSet
    {
        public Shapefile() { Attributes = new AttributeTable(this); }
        public Shapefile(FeatureType featureType) : this() { FeatureType = featureType; }

        public AttributeTable Attributes { get; }

        public static Shapefile OpenFile(string fileName) => ShapefileIO.Read(fileName);
    }

    public class PointShapefile : Shapefile { public PointShapefile() : base(FeatureType.Point) { } }
    public class LineShapefile : Shapefile { public LineShapefile() : base(FeatureType.Line) { } }
    public class PolygonShapefile : Shapefile { public PolygonShapefile() : base(FeatureType.Polygon) { } }

    static class ShapefileIO
    {
        // Polish data: a DBF without a .cpg file and without a language driver byte is read in CP1250.
        static readonly Encoding Polish = Encoding.GetEncoding(1250);

        internal static Shapefile Read(string fileName)
        {
            string shp = Path.ChangeExtension(fileName, ".shp"), dbf = Path.ChangeExtension(fileName, ".dbf");
            var options = new ShapefileReaderOptions();
            if (!File.Exists(Path.ChangeExtension(shp, ".cpg")) && LanguageDriver(dbf) == 0) options.Encoding = Polish;
            using (var reader = EsriShapefile.OpenRead(shp, options))
            {
                var type = reader.ShapeType;
                Shapefile sf = type.IsPoint() ? new PointShapefile() : type.IsPolyLine() ? new LineShapefile()
                    : type.IsPolygon() ? new PolygonShapefile() : new Shapefile(type.IsMultiPoint() ? FeatureType.MultiPoint : FeatureType.Unspecified);
                sf.Filename = shp;
                sf.Attributes.Filename = dbf;
                var table = sf.DataTable;
                table.TableName = sf.Name;
                foreach (var field in reader.Fields) table.Columns.Add(field.Name, ColumnType(field));
                while (reader.Read(out bool deleted))
                {
                    if (deleted) continue;
                    var row = table.NewRow();
                    for (int i = 0; i < reader.Fields.Count; i++) row[i] = reader.Fields[i].Value ?? DBNull.Value;
                    table.Rows.Add(row);
                    sf.Features.Add(new Feature(reader.Geometry, row));
                }
                if (!string.IsNullOrWhiteSpace(reader.Projection)) sf.Projection = ProjectionInfo.FromEsriString(reader.Projection);
                return sf;
            }
        }

        static int LanguageDriver(string dbf)
        {
            if (!File.Exists(dbf)) return 0;
            using (var s = File.OpenRead(dbf)) { s.Position = 29; return s.ReadByte(); }
        }

        static Type ColumnType(DbfField field)
        {
            if (field is DbfCharacterField) return typeof(string);
            if (field is DbfDateField) return typeof(DateTime);
            if (field is DbfLogicalField) return typeof(bool);
            for (var t = field.GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DbfNumericField<>)) return t.GetGenericArguments()[0];
            return typeof(string);
        }

        internal static void Write(FeatureSet fs, string fileName, bool overwrite)
        {
            string shp = Path.ChangeExtension(fileName, ".shp");
            if (File.Exists(shp) && !overwrite) throw new IOException("File exists: " + shp);
            foreach (var ext in new[] { ".shp", ".shx", ".dbf", ".prj", ".cpg" }) File.Delete(Path.ChangeExtension(shp, ext));

            var columns = fs.DataTable.Columns.Cast<DataColumn>().ToList();
            var fields = columns.Select(c => Field(c, fs.DataTable)).ToArray();
            var shapeType = fs.FeatureType == FeatureType.Point ? ShapeType.Point : fs.FeatureType == FeatureType.MultiPoint ? ShapeType.MultiPoint
                : fs.FeatureType == FeatureType.Line ? ShapeType.PolyLine : ShapeType.Polygon;
            var options = new ShapefileWriterOptions(shapeType, fields) { Encoding = Polish, Projection = fs.Projection?.ToEsriString() };
            using (var writer = EsriShapefile.OpenWrite(shp, options))
            {
                foreach (var feature in fs.Features)
                {
                    for (int i = 0; i < columns.Count; i++)
                        writer.Fields[i].Value = Value(feature.DataRow?[columns[i]], columns[i].DataType);
                    // an area in a line file (DotSpatial's LineShapefile takes any feature): its rings as lines
                    writer.Geometry = shapeType == ShapeType.PolyLine && feature.Geometry is NetTopologySuite.Geometries.IPolygonal ? feature.Geometry.Boundary : feature.Geometry;
                    writer.Write();
                }
            }
            fs.Filename = shp;
        }

        static DbfField Field(DataColumn c, DataTable table)
        {
            string name = c.ColumnName.Length > 10 ? c.ColumnName.Substring(0, 10) : c.ColumnName;
            switch (Type.GetTypeCode(c.DataType))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: return new DbfNumericInt32Field(name);
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: return new DbfNumericInt64Field(name);
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return new DbfNumericDoubleField(name);
                case TypeCode.Boolean: return new List<DbfField>().AddLogicalField(name);
                case TypeCode.DateTime: return new List<DbfField>().AddDateField(name);
            }
            int length = table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[c], CultureInfo.InvariantCulture).Length).DefaultIfEmpty(1).Max();
            return new DbfCharacterField(name, Math.Min(254, Math.Max(1, length)));
        }

        static object Value(object value, Type type)
        {
            if (value == null || value is DBNull) return null;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: return Convert.ToInt32(value);
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: return Convert.ToInt64(value);
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return Convert.ToDouble(value);
                case TypeCode.Boolean: case TypeCode.DateTime: return value;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
