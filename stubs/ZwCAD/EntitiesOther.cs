// Part of the ZWCAD stand-in: points, texts, block references, hatches, raster images, tables, mlines, regions, spatial filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public partial class DBPoint : Entity
    {
        internal Point3d position;
        public DBPoint() { }
        public DBPoint(Point3d position) { this.position = position; }
        public Point3d Position { get => position; set => position = value; }
        public double Thickness { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        internal override Extents3d Extents() => new Extents3d(position, position);
        public override void TransformBy(Matrix3d m) => position = m * position;
    }

    /// <summary>
    /// AttachmentPoint declares only TopLeft and MiddleCenter, whereas the platform enum has all
    /// nine positions from TopLeft to BottomRight; MText.Extents still places any cast value from 1
    /// to 9 on the three-by-three grid.
    /// </summary>
    public enum AttachmentPoint { TopLeft = 1, MiddleCenter = 5 }
    /// <summary>
    /// Only left and right horizontal modes exist here, while the platform also has center,
    /// aligned, middle and fit; the vertical modes likewise lack the platform's TextBottom.
    /// </summary>
    public enum TextHorizontalMode { TextLeft = 0, TextRight = 2 }
    public enum TextVerticalMode { TextBase = 0, TextVerticalMid = 2, TextTop = 3 }

    static partial class TextBox
    {
        // Approximate text box: 0.6 x height per character, rotated about the insertion point.
        internal static Extents3d Of(Point3d at, double width, double height, double rotation, double fx, double fy)
        {
            var e = new Extents3d(); var r = Matrix3d.Rotation(rotation, Vector3d.ZAxis, at);
            foreach (var x in new[] { 0.0, 1.0 }) foreach (var y in new[] { 0.0, 1.0 })
                    e.AddPoint((at + new Vector3d((x - fx) * width, (y - fy) * height, 0)).TransformBy(r));
            return e;
        }
        internal static double Angle(Matrix3d m, double rotation) { var d = m * new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0); return Math.Atan2(d.Y, d.X); }
    }

    public partial class DBText : Entity
    {
        internal Point3d position, alignment;
        public Point3d Position { get => position; set => position = value; }
        public Point3d AlignmentPoint { get => alignment; set => alignment = value; }
        public string TextString { get; set; } = "";
        public double Height { get; set; } = 2.5;
        public double Rotation { get; set; }
        public double WidthFactor { get; set; } = 1;
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public bool IsDefaultAlignment => HorizontalMode == TextHorizontalMode.TextLeft && VerticalMode == TextVerticalMode.TextBase;
        internal override Extents3d Extents()
        {
            double w = TextString.Length * Height * 0.6 * WidthFactor;
            double fx = IsDefaultAlignment ? 0 : HorizontalMode == TextHorizontalMode.TextRight ? 1 : HorizontalMode == TextHorizontalMode.TextLeft ? 0 : 0.5;
            double fy = VerticalMode == TextVerticalMode.TextTop ? 1 : VerticalMode == TextVerticalMode.TextVerticalMid ? 0.5 : 0;
            return TextBox.Of(IsDefaultAlignment ? position : alignment, w, Height, Rotation, fx, fy);
        }
        public override void TransformBy(Matrix3d m)
        {
            Rotation = TextBox.Angle(m, Rotation); Height *= (m * Vector3d.YAxis).Length;
            position = m * position; alignment = m * alignment;
        }
    }

    public partial class MText : Entity
    {
        internal Point3d location;
        public MText() { }
        public Point3d Location { get => location; set => location = value; }
        public string Contents { get; set; } = "";
        public string Text => Regex.Replace(Contents ?? "", @"\\[\\{}]|\\P|\\~|\\[A-OQ-Za-z][^;\\{}]*;|[{}]", m => m.Value == "\\P" ? "\n" : m.Value == "\\~" ? " " : m.Value.Length == 2 && "\\{}".Contains(m.Value[1]) ? m.Value.Substring(1) : "");
        public double TextHeight { get; set; } = 2.5;
        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        public ObjectId TextStyleId { get; set; }
        public bool BackgroundFill { get; set; }
        public double LineSpacingFactor { get; set; } = 1;
        string[] Lines => Text.Split('\n');
        /// <summary>
        /// ActualWidth and ActualHeight are estimated from character and line counts with fixed
        /// ratios, not measured from the font as the platform does, so results can differ from the
        /// real program.
        /// </summary>
        public double ActualWidth => Math.Max(Width, Lines.Max(l => l.Length) * TextHeight * 0.6);
        public double ActualHeight => Lines.Length * TextHeight * 1.667 * LineSpacingFactor - TextHeight * 0.667 * LineSpacingFactor;
        internal override Extents3d Extents()
        {
            int a = (int)Attachment; if (a > 9) a = 7;
            return TextBox.Of(location, ActualWidth, ActualHeight, Rotation, ((a - 1) % 3) / 2.0, 1 - ((a - 1) / 3) / 2.0);
        }
        public override void TransformBy(Matrix3d m)
        {
            double s = (m * Vector3d.YAxis).Length;
            Rotation = TextBox.Angle(m, Rotation); TextHeight *= s; Width *= s; Height *= s; location = m * location;
        }
    }

    public partial class DynamicBlockReferenceProperty
    {
        public string PropertyName { get; internal set; } = "";
        public object Value { get; set; }
        public bool ReadOnly { get; internal set; }
        public string Description { get; internal set; } = "";
        /// <summary>
        /// GetAllowedValues always returns an empty array, unlike the platform, which lists the
        /// values the dynamic property accepts.
        /// </summary>
        public object[] GetAllowedValues() => new object[0];
    }

    public partial class DynamicBlockReferencePropertyCollection : System.Collections.ObjectModel.Collection<DynamicBlockReferenceProperty>, IDisposable
    {
        public void Dispose() { }
    }

    public partial class BlockReference : Entity
    {
        internal Point3d position; internal double rotation; internal Scale3d scale = new Scale3d(1); internal ObjectId blockRecord; internal Vector3d normal = Vector3d.ZAxis;
        internal DynamicBlockReferencePropertyCollection dynProps = new DynamicBlockReferencePropertyCollection();
        public BlockReference(Point3d position, ObjectId blockTableRecord) { this.position = position; blockRecord = blockTableRecord; }
        public Point3d Position { get => position; set => position = value; }
        public double Rotation { get => rotation; set => rotation = value; }
        public Scale3d ScaleFactors { get => scale; set => scale = value; }
        public ObjectId BlockTableRecord { get => blockRecord; set => blockRecord = value; }
        public string Name => (blockRecord.Obj as BlockTableRecord)?.Name ?? "";
        /// <summary>
        /// IsDynamicBlock is fixed to false, so a reference to a dynamic block is never reported as
        /// one, unlike the platform.
        /// </summary>
        public bool IsDynamicBlock => false;
        public DynamicBlockReferencePropertyCollection DynamicBlockReferencePropertyCollection => dynProps;
        internal BlockTableRecord Record => blockRecord.Obj as BlockTableRecord;
        public Matrix3d BlockTransform =>
            Matrix3d.Displacement(position.GetAsVector()) * Matrix3d.Rotation(rotation, normal, Point3d.Origin) * Matrix3d.Scaling(scale)
            * Matrix3d.Displacement(-(Record?.Origin ?? Point3d.Origin).GetAsVector());
        internal override Extents3d Extents()
        {
            var e = new Extents3d(); var bt = BlockTransform; var r = Record;
            if (r == null) return e;
            foreach (var ent in r.LiveEntities)
            {
                try { var c = (Entity)ent.Clone(); c.TransformBy(bt); e.AddExtents(c.Extents()); }
                catch (RtException) { try { var x = ent.Extents(); x.TransformBy(bt); e.AddExtents(x); } catch (RtException) { } }
            }
            return e;
        }
        public override void TransformBy(Matrix3d m)
        {
            var t = m * BlockTransform; var o = Record?.Origin ?? Point3d.Origin;
            var x = t * Vector3d.XAxis; var y = t * Vector3d.YAxis; var z = t * Vector3d.ZAxis;
            position = t * o;
            double sx = x.Length, sy = y.Length, sz = z.Length;
            if (x.CrossProduct(y).DotProduct(z) < 0) sx = -sx;
            rotation = Math.Atan2(x.Y, x.X) + (sx < 0 ? Math.PI : 0);
            if (rotation < 0) rotation += 2 * Math.PI;
            scale = new Scale3d(sx, sy, sz);
        }
        public override void Explode(DBObjectCollection entitySet)
        {
            var bt = BlockTransform; var r = Record ?? throw new RtException(ErrorStatus.NullObjectId, "block reference without a block");
            foreach (var ent in r.LiveEntities) { var c = (Entity)ent.Clone(); c.TransformBy(bt); entitySet.Add(c); }
        }
    }

    /// <summary>
    /// HatchLoopTypes declares only Default, External and Outermost; the platform enum also has
    /// Polyline, Derived, Textbox and further flags.
    /// </summary>
    [Flags]
    public enum HatchLoopTypes { Default = 0, External = 1, Outermost = 16 }
    /// <summary>
    /// HatchPatternType lacks the platform's CustomDefined member.
    /// </summary>
    public enum HatchPatternType { UserDefined = 0, PreDefined = 1 }

    public partial class HatchLoop
    {
        public HatchLoop(HatchLoopTypes loopType) { LoopType = loopType; }
        public HatchLoopTypes LoopType { get; set; }
        public Curve2dCollection Curves { get; internal set; } = new Curve2dCollection();
        public bool IsPolyline => false;
        public BulgeVertexCollection Polyline { get; } = new BulgeVertexCollection();   // loops are kept as curves: never a polyline
        internal List<ObjectId> sources = new List<ObjectId>();
        internal HatchLoop TransformedBy(Matrix3d m) => new HatchLoop(LoopType) { Curves = new Curve2dCollection(Curves.Select(c => c.TransformedBy(m)).ToArray()), sources = sources };
        internal IEnumerable<Seg> Segs(double z) => Curves.Select(c => new Seg(new Point3d(c.StartPoint.X, c.StartPoint.Y, z), new Point3d(c.EndPoint.X, c.EndPoint.Y, z), c is CircularArc2d a ? a.Bulge : 0));
    }

    public partial class BulgeVertex { public Point2d Vertex { get; set; } public double Bulge { get; set; } }
    public partial class BulgeVertexCollection : List<BulgeVertex> { }

    // Hatch: loops are kept as 2d curves taken from the boundary objects; Explode gives the pattern lines
    // (continuous lines of a few standard patterns, others drawn as ANSI31; SOLID gives none).
    public partial class Hatch : Entity
    {
        internal List<HatchLoop> loops = new List<HatchLoop>();
        internal string patternName = "SOLID"; internal HatchPatternType patternType = HatchPatternType.PreDefined;
        internal double patternScale = 1, patternAngle, patternSpace = 1, elevation; internal bool patternDouble, associative;
        internal Point2d origin;
        public Hatch() { }
        public string PatternName => patternName;
        public HatchPatternType PatternType => patternType;
        public void SetHatchPattern(HatchPatternType patType, string patName) { patternType = patType; patternName = patName ?? ""; }
        public double PatternScale { get => patternScale; set => patternScale = value; }
        public double PatternAngle { get => patternAngle; set => patternAngle = value; }
        public Point2d Origin { get => origin; set => origin = value; }
        public bool Associative { get => associative; set => associative = value; }
        public bool IsSolidFill => string.Equals(patternName, "SOLID", StringComparison.OrdinalIgnoreCase);
        public int NumberOfLoops => loops.Count;
        public HatchLoop GetLoopAt(int loopIndex) => loopIndex >= 0 && loopIndex < loops.Count ? loops[loopIndex] : throw new RtException(ErrorStatus.InvalidIndex);
        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds)
        {
            var loop = new HatchLoop(loopType);
            foreach (ObjectId id in dbObjIds)
            {
                var c = id.Obj as Curve ?? throw new RtException(ErrorStatus.WrongObjectType, "hatch boundary must be a curve");
                foreach (var s in c.Segs()) loop.Curves.Add(s.IsArc ? new CircularArc2d(new Point2d(s.A.X, s.A.Y), new Point2d(s.B.X, s.B.Y), s.Bulge) : (Curve2d)new LineSegment2d(new Point2d(s.A.X, s.A.Y), new Point2d(s.B.X, s.B.Y)));
                if (loops.Count == 0 && loop.Curves.Count > 0 && loop.sources.Count == 0) elevation = c.Segs()[0].A.Z;
                loop.sources.Add(id);
                if (associative && db != null) c.AddPersistentReactor(ObjectId);
            }
            loops.Add(loop);
        }
        public ObjectIdCollection GetAssociatedObjectIds() => new ObjectIdCollection(associative ? loops.SelectMany(l => l.sources).Where(i => i.IsValid).ToArray() : new ObjectId[0]);
        /// <summary>
        /// EvaluateHatch only checks that a loop exists and ignores underEstimateNumLines, while
        /// the platform computes the hatch pattern here.
        /// </summary>
        public void EvaluateHatch(bool underEstimateNumLines) { if (loops.Count == 0) throw new RtException(ErrorStatus.InvalidInput, "hatch without loops"); }
        internal override Extents3d Extents() { var e = new Extents3d(); foreach (var l in loops) foreach (var s in l.Segs(elevation)) s.AddTo(ref e); return e; }
        public override void TransformBy(Matrix3d m)
        {
            loops = loops.Select(l => l.TransformedBy(m)).ToList();
            var o = m * new Point3d(origin.X, origin.Y, elevation); origin = new Point2d(o.X, o.Y); elevation = o.Z;
            var x = m * Vector3d.XAxis; patternScale *= x.Length; patternAngle += Math.Atan2(x.Y, x.X);
        }
        static readonly Dictionary<string, double[]> patterns = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase)
        { ["ANSI31"] = new[] { 45, 3.175 }, ["LINE"] = new[] { 0, 3.175 }, ["NET"] = new[] { 0, 3.175, 90, 3.175 }, ["ANSI37"] = new[] { 45, 3.175, 135, 3.175 } };
        public override void Explode(DBObjectCollection entitySet)
        {
            if (IsSolidFill) return;
            double[] fam;
            if (patternType == HatchPatternType.UserDefined) fam = patternDouble ? new[] { 0, patternSpace, 90, patternSpace } : new[] { 0, patternSpace };
            else if (!patterns.TryGetValue(patternName, out fam)) fam = patterns["ANSI31"];
            var edges = new List<(Point2d, Point2d)>();
            foreach (var l in loops)
                foreach (var s in l.Segs(0))
                {
                    int k = s.IsArc ? 16 : 1;
                    for (int i = 0; i < k; i++) { var a = s.At((double)i / k); var b = s.At((double)(i + 1) / k); edges.Add((new Point2d(a.X, a.Y), new Point2d(b.X, b.Y))); }
                }
            for (int f = 0; f + 1 < fam.Length; f += 2)
            {
                double ang = fam[f] * Math.PI / 180 + patternAngle, sp = fam[f + 1] * (patternType == HatchPatternType.UserDefined ? 1 : patternScale);
                if (sp <= 0 || edges.Count == 0) continue;
                var d = new Vector2d(Math.Cos(ang), Math.Sin(ang)); var n = new Vector2d(-d.Y, d.X);
                double o = origin.GetAsVector().DotProduct(n);
                double lo = edges.Min(e => Math.Min(e.Item1.GetAsVector().DotProduct(n), e.Item2.GetAsVector().DotProduct(n)));
                double hi = edges.Max(e => Math.Max(e.Item1.GetAsVector().DotProduct(n), e.Item2.GetAsVector().DotProduct(n)));
                if ((hi - lo) / sp > 100000) throw new RtException(ErrorStatus.InvalidInput, "hatch pattern too dense");
                for (double c = o + Math.Ceiling((lo - o) / sp) * sp; c <= hi; c += sp)
                {
                    var ts = new List<double>();
                    foreach (var (a, b) in edges)
                    {
                        double da = a.GetAsVector().DotProduct(n) - c, db2 = b.GetAsVector().DotProduct(n) - c;
                        if ((da < 0) == (db2 < 0)) continue;
                        var p = a + (b - a) * (da / (da - db2)); ts.Add(p.GetAsVector().DotProduct(d));
                    }
                    ts.Sort();
                    for (int i = 0; i + 1 < ts.Count; i += 2)
                    {
                        var basePt = Point2d.Origin + n * c;
                        var p1 = basePt + d * ts[i]; var p2 = basePt + d * ts[i + 1];
                        var line = new Line(new Point3d(p1.X, p1.Y, elevation), new Point3d(p2.X, p2.Y, elevation)); line.SetPropertiesFrom(this);
                        entitySet.Add(line);
                    }
                }
            }
        }
    }

    public enum ClipBoundaryType { Rect = 1, Poly = 2 }

    public partial class RasterImageDef : DBObject
    {
        internal string source = "";
        internal bool loaded; internal Vector2d size = new Vector2d(1, 1);
        public RasterImageDef() { }
        public string SourceFileName { get => source; set { source = value ?? ""; } }
        public string ActiveFileName => source;
        public bool IsLoaded => loaded;
        public Vector2d Size => size;
        public Vector2d ResolutionMMPerPixel { get; set; } = new Vector2d(1, 1);
        public void Load()
        {
            if (!File.Exists(source)) throw new RtException(ErrorStatus.FileNotFound, source);
            size = PixelSize(source); loaded = true;
        }
        /// <summary>
        /// Unload only clears the loaded flag and ignores modifyDatabase, whereas the platform uses
        /// that argument to decide whether the database is marked as changed.
        /// </summary>
        public void Unload(bool modifyDatabase) { loaded = false; }
        public static ObjectId GetImageDictionary(Database database)
        {
            var nod = (DBDictionary)database.NamedObjectsDictionaryId.Obj;
            return nod.Contains("ACAD_IMAGE_DICT") ? nod.GetAt("ACAD_IMAGE_DICT") : ObjectId.Null;
        }
        public static ObjectId CreateImageDictionary(Database database)
        {
            var id = GetImageDictionary(database);
            return id.IsNull ? ((DBDictionary)database.NamedObjectsDictionaryId.Obj).SetAt("ACAD_IMAGE_DICT", new DBDictionary()) : id;
        }
        // Pixel size from the file header (PNG, GIF, BMP, JPEG), else through System.Drawing.
        static Vector2d PixelSize(string path)
        {
            var b = new byte[Math.Min(65536, new FileInfo(path).Length)];
            using (var f = File.OpenRead(path)) f.Read(b, 0, b.Length);
            int BE(int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = v << 8 | b[i + k]; return v; }
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P') return new Vector2d(BE(16, 4), BE(20, 4));
            if (b.Length > 10 && b[0] == 'G' && b[1] == 'I') return new Vector2d(b[6] | b[7] << 8, b[8] | b[9] << 8);
            if (b.Length > 26 && b[0] == 'B' && b[1] == 'M') return new Vector2d(BitConverter.ToInt32(b, 18), Math.Abs(BitConverter.ToInt32(b, 22)));
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
                for (int i = 2; i + 9 < b.Length;)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    int m = b[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return new Vector2d(BE(i + 7, 2), BE(i + 5, 2));
                    i += 2 + BE(i + 2, 2);
                }
            try { using (var img = System.Drawing.Image.FromFile(path)) return new Vector2d(img.Width, img.Height); }
            catch (System.Exception) { return new Vector2d(1, 1); }
        }
    }

    // Raster image: origin + u (whole width) + v (whole height); pixel coordinates run from the upper-left corner, y down.
    public partial class RasterImage : Entity
    {
        internal ObjectId imageDef; internal Point3d origin; internal Vector3d u = Vector3d.XAxis, v = Vector3d.YAxis;
        internal List<Point2d> clip = new List<Point2d>(); internal ClipBoundaryType clipType; internal bool clipped;
        public RasterImage() { }
        public ObjectId ImageDefId { get => imageDef; set => imageDef = value; }
        public void AssociateRasterDef(RasterImageDef imageDef) { this.imageDef = imageDef.ObjectId; if (db != null) imageDef.AddPersistentReactor(ObjectId); }
        public CoordinateSystem3d Orientation
        {
            get => new CoordinateSystem3d(origin, u, v);
            set { origin = value.Origin; u = value.Xaxis; v = value.Yaxis; }
        }
        public bool ShowImage { get; set; } = true;
        internal Vector2d PixelSize => (imageDef.Obj as RasterImageDef)?.Size ?? new Vector2d(1, 1);
        public Matrix3d PixelToModelTransform
        {
            get
            {
                var s = PixelSize; var ux = u / s.X; var vy = -v / s.Y;
                return new Matrix3d(new[] { ux.X, vy.X, u.CrossProduct(v).GetNormal().X, (origin + v).X, ux.Y, vy.Y, u.CrossProduct(v).GetNormal().Y, (origin + v).Y,
                    ux.Z, vy.Z, u.CrossProduct(v).GetNormal().Z, (origin + v).Z, 0, 0, 0, 1 });
            }
        }
        public void SetClipBoundary(ClipBoundaryType type, Point2dCollection clipBoundary)
        {
            if (clipBoundary == null || (type == ClipBoundaryType.Poly && clipBoundary.Count < 3) || (type == ClipBoundaryType.Rect && clipBoundary.Count != 2))
                throw new RtException(ErrorStatus.InvalidInput, "clip boundary");
            clipType = type; clip = clipBoundary.ToList();
            if (type == ClipBoundaryType.Rect) clip = new List<Point2d> { clip[0], new Point2d(clip[1].X, clip[0].Y), clip[1], new Point2d(clip[0].X, clip[1].Y) };
            if (clip.Count > 0 && clip[0] != clip[clip.Count - 1]) clip.Add(clip[0]);
            clipped = true;
        }
        public bool IsClipped { get => clipped && clip.Count > 0; set => clipped = value; }
        public Point3dCollection GetVertices()
        {
            if (IsClipped) { var m = PixelToModelTransform; return new Point3dCollection(clip.Select(p => m * new Point3d(p.X, p.Y, 0)).ToArray()); }
            return new Point3dCollection(new[] { origin, origin + u, origin + u + v, origin + v, origin });
        }
        internal override Extents3d Extents() { var e = new Extents3d(); foreach (Point3d p in GetVertices()) e.AddPoint(p); return e; }
        public override void TransformBy(Matrix3d m) { var o = m * origin; u = m * (origin + u) - o; v = m * (origin + v) - o; origin = o; }
        internal override void OnAdded() { if (imageDef.Obj is RasterImageDef d) d.AddPersistentReactor(ObjectId); }
    }

    public partial class Cell
    {
        public object Value { get; set; }
        public string TextString { get => Value?.ToString() ?? ""; set => Value = value; }
        public double? TextHeight { get; set; }
        public ObjectId TextStyleId { get; set; }
    }

    public partial class CellRange
    {
        readonly Table t;
        internal CellRange(Table table) { t = table; }
        public Cell this[int row, int column] => row >= 0 && row < t.cells.Count && column >= 0 && column < t.cells[row].Count ? t.cells[row][column] : throw new RtException(ErrorStatus.InvalidIndex, $"cell {row},{column}");
    }

    public partial class Row { internal double height; public double Height { get => height; set => height = value; } }
    public partial class Column { internal double width; public double Width { get => width; set => width = value; } }
    public partial class RowsCollection : System.Collections.ObjectModel.ReadOnlyCollection<Row> { internal RowsCollection(IList<Row> l) : base(l) { } }
    public partial class ColumnsCollection : System.Collections.ObjectModel.ReadOnlyCollection<Column> { internal ColumnsCollection(IList<Column> l) : base(l) { } }

    // Table: a grid of cells with row heights and column widths; the block is not drawn, extents come from the grid.
    public partial class Table : BlockReference
    {
        internal List<List<Cell>> cells = new List<List<Cell>> { new List<Cell> { new Cell() } };
        internal List<Row> rows = new List<Row> { new Row { height = 0.9 } };
        internal List<Column> cols = new List<Column> { new Column { width = 6.35 } };
        public Table() : base(Point3d.Origin, ObjectId.Null) { }
        public ObjectId TableStyle { get; set; }
        public CellRange Cells => new CellRange(this);
        public RowsCollection Rows => new RowsCollection(rows);
        public ColumnsCollection Columns => new ColumnsCollection(cols);
        public double Width => cols.Sum(c => c.width);
        public double Height => rows.Sum(r => r.height);
        public void SetSize(int rows, int columns)
        {
            if (rows < 1 || columns < 1) throw new RtException(ErrorStatus.InvalidInput, "table size");
            while (this.rows.Count < rows) { this.rows.Add(new Row { height = this.rows[this.rows.Count - 1].height }); cells.Add(new List<Cell>()); }
            if (this.rows.Count > rows) { this.rows.RemoveRange(rows, this.rows.Count - rows); cells.RemoveRange(rows, cells.Count - rows); }
            while (cols.Count < columns) cols.Add(new Column { width = cols[cols.Count - 1].width });
            if (cols.Count > columns) cols.RemoveRange(columns, cols.Count - columns);
            foreach (var r in cells) { while (r.Count < columns) r.Add(new Cell()); if (r.Count > columns) r.RemoveRange(columns, r.Count - columns); }
        }
        /// <summary>
        /// GenerateLayout has an empty body, unlike the platform, which recomputes the table layout
        /// from its cells and style.
        /// </summary>
        public void GenerateLayout() { }
        internal override Extents3d Extents() => TextBox.Of(position, Width * scale.X, Height * scale.Y, rotation, 0, 1);
        public override void TransformBy(Matrix3d m)
        {
            double s = (m * Vector3d.XAxis).Length;
            foreach (var r in rows) r.height *= s;
            foreach (var c in cols) c.width *= s;
            foreach (var c in cells.SelectMany(r => r)) if (c.TextHeight.HasValue) c.TextHeight *= s;
            rotation = TextBox.Angle(m, rotation); position = m * position;
        }
        internal override void OnSnapshot()
        {
            cells = cells.Select(r => r.Select(c => new Cell { Value = c.Value, TextHeight = c.TextHeight, TextStyleId = c.TextStyleId }).ToList()).ToList();
            rows = rows.Select(r => new Row { height = r.height }).ToList(); cols = cols.Select(c => new Column { width = c.width }).ToList();
        }
    }

    public partial class Mline : Entity
    {
        internal List<Point3d> vertices = new List<Point3d>();
        public Mline() { }
        public int NumberOfVertices => vertices.Count;
        public Point3d VertexAt(int index) => vertices[index];
        public void MoveVertexAt(int index, Point3d newPosition) => vertices[index] = newPosition;
        internal override Extents3d Extents() { var e = new Extents3d(); foreach (var p in vertices) e.AddPoint(p); return e; }
        public override void TransformBy(Matrix3d m) => vertices = vertices.Select(p => m * p).ToList();
    }

    public partial class Region : Entity
    {
        public Region() { }
    }
}

namespace ZwSoft.ZwCAD.DatabaseServices.Filters
{
    public partial class SpatialFilterDefinition
    {
        public SpatialFilterDefinition(Point2dCollection points, Vector3d normal, double elevation, double frontClip, double backClip, bool enabled)
        { Points = new Point2dCollection(points.ToArray()); Normal = normal; Elevation = elevation; FrontClip = frontClip; BackClip = backClip; Enabled = enabled; }
        public Point2dCollection Points { get; }
        public Vector3d Normal { get; }
        public double Elevation { get; }
        public double FrontClip { get; }
        public double BackClip { get; }
        public bool Enabled { get; }
    }

    public partial class Filter : DBObject { }

    // Spatial filter (block clip) kept as data: the boundary, inversion, the block transform at clip time.
    public partial class SpatialFilter : Filter
    {
        internal SpatialFilterDefinition definition;
        public SpatialFilter() { }
        public SpatialFilterDefinition Definition { get => definition; set => definition = value; }
        public bool Inverted { get; set; }
    }
}
