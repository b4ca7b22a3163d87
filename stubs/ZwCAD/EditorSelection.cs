// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.EditorInput selection (selection sets, filters, pickfirst, window/polygon selection on real geometry).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZwCADHost;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    public partial class SelectedObject
    {
        public SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public partial class SelectionSet : IEnumerable
    {
        readonly ObjectId[] ids;
        internal SelectionSet(IEnumerable<ObjectId> ids) { this.ids = ids.ToArray(); }
        public int Count => ids.Length;
        public SelectedObject this[int index] => new SelectedObject(ids[index]);
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
        public IEnumerator GetEnumerator() => ids.Select(i => new SelectedObject(i)).GetEnumerator();
    }

    public partial class SelectionFilter
    {
        readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] value) { values = value ?? new TypedValue[0]; }

        internal bool Matches(Entity e)
        {
            int i = 0;
            return Eval(e, ref i, false);
        }

        // A list of conditions up to the closing operator; -4 "<AND" "<OR" "<NOT" open groups.
        bool Eval(Entity e, ref int i, bool or)
        {
            bool result = !or;
            while (i < values.Length)
            {
                var tv = values[i++];
                bool m;
                if (tv.TypeCode == -4)
                {
                    var op = Convert.ToString(tv.Value).Trim().ToUpperInvariant();
                    if (!op.StartsWith("<")) return result;
                    if (op == "<OR") m = Eval(e, ref i, true);
                    else if (op == "<NOT") m = !Eval(e, ref i, false);
                    else m = Eval(e, ref i, false);
                }
                else m = Test(tv, e);
                result = or ? result || m : result && m;
            }
            return result;
        }

        static bool Test(TypedValue tv, Entity e)
        {
            var s = Convert.ToString(tv.Value, CultureInfo.InvariantCulture);
            switch ((int)tv.TypeCode)
            {
                case 0: return Wild(s, SelectionGeometry.DxfName(e));
                case 8: return Wild(s, e.Layer);
                case 2: return e is BlockReference br && Wild(s, BlockName(br));
                case 62: return e.ColorIndex == Convert.ToInt32(tv.Value);
                // Every entity counts as lying in "Model" here, so a 410 filter for "Model"
                // matches all entities and one for a layout name matches none. In ZWCAD, the code
                // compares against the entity's actual layout.
                case 410: return Wild(s, "Model");
                case 1001: return SelectionGeometry.XDataApps(e).Any(a => Wild(s, a));
                // Only the codes 0, 8, 2, 62, 410 and 1001 are understood, and any other code
                // throws. ZWCAD filters also accept further DXF group codes, such as 10 or 40.
                default: throw new NotSupportedException("Selection filter code " + tv.TypeCode + " is not supported by the ZWCAD stand-in.");
            }
        }

        static string BlockName(BlockReference br)
        {
            using (var tr = br.Database.TransactionManager.StartTransaction())
            {
                var n = ((BlockTableRecord)tr.GetObject(br.BlockTableRecord, OpenMode.ForRead)).Name;
                tr.Commit();
                return n;
            }
        }

        // CAD wildcards: "," alternatives, "~" negation, "*", "?", "#" digit, "@" letter, "." non-alphanumeric, "`" escape.
        internal static bool Wild(string pattern, string value)
        {
            value = value ?? "";
            foreach (var alt in pattern.Split(','))
            {
                var p = alt.Trim();
                bool neg = p.StartsWith("~");
                if (neg) p = p.Substring(1);
                var rx = new System.Text.StringBuilder("^");
                for (int k = 0; k < p.Length; k++)
                {
                    char c = p[k];
                    if (c == '`' && k + 1 < p.Length) rx.Append(Regex.Escape(p[++k].ToString()));
                    else if (c == '*') rx.Append(".*");
                    else if (c == '?') rx.Append('.');
                    else if (c == '#') rx.Append("[0-9]");
                    else if (c == '@') rx.Append("[A-Za-z]");
                    else if (c == '.') rx.Append("[^A-Za-z0-9]");
                    else rx.Append(Regex.Escape(c.ToString()));
                }
                if (Regex.IsMatch(value, rx.Append('$').ToString(), RegexOptions.IgnoreCase) != neg) return true;
            }
            return false;
        }
    }

    public partial class Editor
    {
        public PromptSelectionResult SelectImplied()
            => implied.Length > 0 ? new PromptSelectionResult(PromptStatus.OK, new SelectionSet(implied)) : new PromptSelectionResult(PromptStatus.Error);

        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            var ids = selectedObjects ?? new ObjectId[0];
            if (ids.Length == 0 && implied.Length == 0) return;
            implied = (ObjectId[])ids.Clone();
            Document.OnImpliedSelectionChanged();
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);

        // The next line: handles separated by spaces, or ALL, or "C x1,y1 x2,y2" (crossing window),
        // "W x1,y1 x2,y2" (window), "CP x,y x,y x,y ..." (crossing polygon); objects that fail the filter are left out.
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            var line = Input(PromptText(options.MessageForAdding, null, null));
            if (line == null) return new PromptSelectionResult(PromptStatus.Cancel);
            var tok = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<ObjectId> ids;
            var key = tok.Length > 0 ? tok[0].ToUpperInvariant() : "";
            var pts = tok.Skip(1).Select(t => TryPoint(t, lastPoint, out var p) ? (Point3d?)p : null).ToList();
            if (key == "ALL") ids = Collect(filter, null, false);
            else if ((key == "C" || key == "W") && pts.Count == 2 && pts.All(p => p != null)) ids = Collect(filter, Rect(pts[0].Value, pts[1].Value), key == "W");
            else if ((key == "CP" || key == "WP") && pts.Count >= 3 && pts.All(p => p != null)) ids = Collect(filter, pts.Select(p => p.Value).ToList(), key == "WP");
            else
            {
                var list = new List<ObjectId>();
                foreach (var t in tok)
                {
                    var id = FindHandle(t);
                    var e = id.IsNull ? null : Open(id) as Entity;
                    if (e == null) Host.WriteLine("No entity with handle " + t + ".");
                    else if (filter != null && !filter.Matches(e)) Host.WriteLine(t + " was filtered out.");
                    else if (!list.Contains(id)) list.Add(id);
                }
                ids = list;
            }
            var sel = ids.ToList();
            Host.WriteLine(sel.Count + " found");
            return sel.Count == 0 ? new PromptSelectionResult(PromptStatus.Error) : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(sel));
        }

        /// <summary>
        /// This stub collects from the current space only. ZWCAD's SelectAll covers model space and
        /// every layout, which is why callers there add a 410 filter.
        /// </summary>
        public PromptSelectionResult SelectAll() => Result(Collect(null, null, false));
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Result(Collect(filter, null, false));
        /// <summary>
        /// Each entity's stored geometry is tested in the XY plane, whatever the view shows.
        /// ZWCAD's window and polygon selections find only objects visible on screen.
        /// </summary>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Result(Collect(filter, Rect(pt1, pt2), false));
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon) => SelectCrossingPolygon(polygon, null);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter) => Result(Collect(filter, polygon.Cast<Point3d>().ToList(), false));

        static PromptSelectionResult Result(List<ObjectId> ids)
            => ids.Count == 0 ? new PromptSelectionResult(PromptStatus.Error) : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids));

        static List<Point3d> Rect(Point3d a, Point3d b)
            => new List<Point3d> { new Point3d(a.X, a.Y, 0), new Point3d(b.X, a.Y, 0), new Point3d(b.X, b.Y, 0), new Point3d(a.X, b.Y, 0) };

        // Entities of the current space passing the filter and, if a polygon is given, crossing it (or inside it for a window).
        List<ObjectId> Collect(SelectionFilter filter, List<Point3d> polygon, bool inside)
        {
            var result = new List<ObjectId>();
            if (polygon != null && polygon.Count < 3) return result;   // no area: CAD answers Error
            var db = Document.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                foreach (ObjectId id in space)
                {
                    if (!(tr.GetObject(id, OpenMode.ForRead, false) is Entity e) || e.IsErased) continue;
                    if (filter != null && !filter.Matches(e)) continue;
                    if (polygon != null && !SelectionGeometry.Hits(e, polygon, inside)) continue;
                    result.Add(id);
                }
                tr.Commit();
            }
            return result;
        }
    }

    internal static class SelectionGeometry
    {
        static readonly Dictionary<string, string> dxf = new Dictionary<string, string>
        {
            ["Polyline"] = "LWPOLYLINE", ["Polyline2d"] = "POLYLINE", ["Polyline3d"] = "POLYLINE", ["DBPoint"] = "POINT", ["BlockReference"] = "INSERT",
            ["DBText"] = "TEXT", ["RasterImage"] = "IMAGE", ["Table"] = "ACAD_TABLE", ["Face"] = "3DFACE", ["Vertex2d"] = "VERTEX", ["PolylineVertex3d"] = "VERTEX",
        };

        internal static string DxfName(DBObject o) => dxf.TryGetValue(o.GetType().Name, out var n) ? n : o.GetType().Name.ToUpperInvariant();

        internal static IEnumerable<string> XDataApps(DBObject o)
        {
            var rb = o.XData;
            if (rb == null) yield break;
            foreach (TypedValue tv in rb)
                if (tv.TypeCode == 1001) yield return Convert.ToString(tv.Value);
        }

        // The entity as paths of points in the XY plane; "area" when the inside of the (closed) path counts too.
        internal static List<List<Point3d>> Paths(Entity e, out bool area)
        {
            area = false;
            var paths = new List<List<Point3d>>();
            switch (e)
            {
                case Line l: paths.Add(new List<Point3d> { l.StartPoint, l.EndPoint }); break;
                case DBPoint p: paths.Add(new List<Point3d> { p.Position }); break;
                case Polyline pl:
                {
                    var pts = new List<Point3d>();
                    int n = pl.NumberOfVertices, segs = pl.Closed ? n : n - 1;
                    for (int i = 0; i < n; i++)
                    {
                        var a = pl.GetPoint3dAt(i);
                        pts.Add(a);
                        if (i < segs) pts.AddRange(Bulge(a, pl.GetPoint3dAt((i + 1) % n), pl.GetBulgeAt(i)));
                    }
                    if (pl.Closed && n > 1) pts.Add(pts[0]);
                    paths.Add(pts);
                    break;
                }
                case Circle c: paths.Add(ArcPoints(c.Center, c.Radius, 0, 2 * Math.PI)); break;
                case Arc a: paths.Add(ArcPoints(a.Center, a.Radius, a.StartAngle, a.EndAngle > a.StartAngle ? a.EndAngle : a.EndAngle + 2 * Math.PI)); break;
                case Curve cv when !(cv is Polyline):
                    try
                    {
                        var pts = new List<Point3d>();
                        double s = cv.StartParam, t = cv.EndParam;
                        for (int i = 0; i <= 64; i++) pts.Add(cv.GetPointAtParameter(s + (t - s) * i / 64));
                        paths.Add(pts);
                    }
                    catch (System.Exception) { return ExtentsPath(e, out area); }
                    break;
                default: return ExtentsPath(e, out area);
            }
            return paths;
        }

        static List<List<Point3d>> ExtentsPath(Entity e, out bool area)
        {
            area = true;
            var paths = new List<List<Point3d>>();
            try
            {
                var ext = e.GeometricExtents;
                Point3d a = ext.MinPoint, b = ext.MaxPoint;
                paths.Add(new List<Point3d> { a, new Point3d(b.X, a.Y, 0), b, new Point3d(a.X, b.Y, 0), a });
            }
            catch (System.Exception) { }
            return paths;
        }

        static IEnumerable<Point3d> Bulge(Point3d a, Point3d b, double bulge)
        {
            if (Math.Abs(bulge) < 1e-12) yield break;
            double theta = 4 * Math.Atan(bulge), dx = b.X - a.X, dy = b.Y - a.Y, len = Math.Sqrt(dx * dx + dy * dy);
            if (len < 1e-12) yield break;
            double h = len / 2 / Math.Tan(theta / 2), cx = (a.X + b.X) / 2 - dy / len * h, cy = (a.Y + b.Y) / 2 + dx / len * h;
            double r = Math.Sqrt((a.X - cx) * (a.X - cx) + (a.Y - cy) * (a.Y - cy)), a0 = Math.Atan2(a.Y - cy, a.X - cx);
            for (int i = 1; i < 16; i++) yield return new Point3d(cx + r * Math.Cos(a0 + theta * i / 16), cy + r * Math.Sin(a0 + theta * i / 16), a.Z);
        }

        static List<Point3d> ArcPoints(Point3d c, double r, double from, double to)
        {
            var pts = new List<Point3d>();
            for (int i = 0; i <= 64; i++) pts.Add(new Point3d(c.X + r * Math.Cos(from + (to - from) * i / 64), c.Y + r * Math.Sin(from + (to - from) * i / 64), c.Z));
            return pts;
        }

        // Crossing: a point of the entity inside the polygon, an edge crossing it, or (areas) the polygon inside the entity.
        // Window (inside): every point inside and no edge crossing.
        internal static bool Hits(Entity e, List<Point3d> polygon, bool inside)
        {
            var paths = Paths(e, out bool area);
            if (paths.Count == 0 || paths.All(p => p.Count == 0)) return false;
            var poly = new List<Point3d>(polygon) { polygon[0] };
            bool anyIn = false, allIn = true, cross = false;
            foreach (var path in paths)
            {
                foreach (var p in path) { if (Inside(p, polygon)) anyIn = true; else allIn = false; }
                for (int i = 0; i + 1 < path.Count && !cross; i++)
                    for (int j = 0; j + 1 < poly.Count && !cross; j++)
                        cross = Intersect(path[i], path[i + 1], poly[j], poly[j + 1]);
            }
            if (inside) return allIn && !cross;
            return anyIn || cross || (area && paths.Any(p => p.Count > 2 && Inside(polygon[0], p)));
        }

        static bool Inside(Point3d p, List<Point3d> poly)
        {
            bool c = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X) c = !c;
            return c;
        }

        static double Cross(Point3d o, Point3d a, Point3d b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

        static bool Intersect(Point3d a, Point3d b, Point3d c, Point3d d)
        {
            double d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            return (d1 == 0 && On(c, d, a)) || (d2 == 0 && On(c, d, b)) || (d3 == 0 && On(a, b, c)) || (d4 == 0 && On(a, b, d));
        }

        static bool On(Point3d a, Point3d b, Point3d p)
            => Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);

        // Where a pick without a point lands: the start of a curve, a block's insertion point, else the middle of the extents.
        internal static Point3d PickPoint(Entity e)
        {
            switch (e)
            {
                case Curve c: try { return c.StartPoint; } catch (System.Exception) { break; }
                case BlockReference br: return br.Position;
                case DBPoint p: return p.Position;
            }
            try { var x = e.GeometricExtents; return new Point3d((x.MinPoint.X + x.MaxPoint.X) / 2, (x.MinPoint.Y + x.MaxPoint.Y) / 2, (x.MinPoint.Z + x.MaxPoint.Z) / 2); }
            catch (System.Exception) { return Point3d.Origin; }
        }
    }
}
