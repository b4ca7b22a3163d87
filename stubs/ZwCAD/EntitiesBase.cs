// Part of the ZWCAD stand-in: Entity and Curve base classes and the segment maths (lines and bulge arcs in the XY plane) they share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    /// <summary>
    /// Gives entities their shared properties and lets every curve answer its geometry queries from
    /// one list of straight and bulge-arc segments: parameters, lengths, extents, closest points,
    /// areas, intersections and offsets are all computed from that list. ZWCAD instead computes
    /// these from each entity's own 3D geometry.
    /// </summary>
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }
    public enum LineWeight { ByLayer = -1 }

    public partial class HyperLink
    {
        public HyperLink() { }
        public string Name { get; set; } = "";
        public string SubLocation { get; set; } = "";
    }

    public partial class HyperLinkCollection : System.Collections.ObjectModel.Collection<HyperLink>, IDisposable
    {
        public void Dispose() { }
    }

    public abstract partial class Entity : DBObject
    {
        internal string layer = "0", linetype = "ByLayer";
        internal Color color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        internal double linetypeScale = 1;
        internal LineWeight lineWeight = LineWeight.ByLayer;
        internal bool visible = true;
        internal Transparency transparency;
        internal HyperLinkCollection hyperlinks = new HyperLinkCollection();

        internal static Color Copy(Color c) => c == null ? null : c.IsByColor ? Color.FromRgb(c.Red, c.Green, c.Blue) : Color.FromColorIndex(c.ColorMethod, c.ColorIndex);
        Database Db => db ?? HostApplicationServices.WorkingDatabase;
        static SymbolTable Table(Database d, ObjectId id) => d == null ? null : id.Obj as SymbolTable;

        public string Layer
        {
            get => layer;
            set
            {
                var t = Db == null ? null : Table(Db, Db.LayerTableId);
                if (t != null && !t.Has(value)) throw new RtException(ErrorStatus.KeyNotFound, "layer " + value);
                layer = t == null ? value : ((SymbolTableRecord)t[value].Obj).Name;
            }
        }
        public string Linetype { get => linetype; set => linetype = value; }
        public double LinetypeScale { get => linetypeScale; set => linetypeScale = value; }
        public LineWeight LineWeight { get => lineWeight; set => lineWeight = value; }
        public Color Color { get => Copy(color); set => color = Copy(value); }
        public int ColorIndex { get => color.ColorIndex; set => color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
        public bool Visible { get => visible; set => visible = value; }
        public Transparency Transparency { get => transparency; set => transparency = value; }
        public HyperLinkCollection Hyperlinks => hyperlinks;

        public void SetDatabaseDefaults() => SetDatabaseDefaults(Db);
        public void SetDatabaseDefaults(Database database)
        {
            if (database == null) return;
            layer = (database.Clayer.Obj as SymbolTableRecord)?.Name ?? "0";
            color = Copy(database.Cecolor);
            linetype = "ByLayer"; linetypeScale = 1; lineWeight = LineWeight.ByLayer; transparency = default(Transparency);
        }
        public void SetPropertiesFrom(Entity entity)
        {
            layer = entity.layer; color = Copy(entity.color); linetype = entity.linetype; linetypeScale = entity.linetypeScale;
            lineWeight = entity.lineWeight; visible = entity.visible; transparency = entity.transparency;
        }

        internal virtual Extents3d Extents() => throw new RtException(ErrorStatus.NullExtents);
        public Extents3d GeometricExtents { get { var e = Extents(); if (e.IsEmpty) throw new RtException(ErrorStatus.NullExtents); return e; } }
        public Extents3d GeomExtents => GeometricExtents;
        /// <summary>
        /// Any entity type that does not override this throws NotImplementedYet, whereas ZWCAD can
        /// transform every entity.
        /// </summary>
        public virtual void TransformBy(Matrix3d transform) => throw new RtException(ErrorStatus.NotImplementedYet, GetType().Name + ".TransformBy");
        public virtual void Explode(DBObjectCollection entitySet) => throw new RtException(ErrorStatus.NotApplicable, GetType().Name + " cannot be exploded");

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => IntersectWith(entityPointer, intersectType, null, points, thisGraphicSystemMarker, otherGraphicSystemMarker);
        /// <summary>
        /// Here projectionPlane is ignored, and only curve against curve is handled; any other
        /// entity throws NotImplementedYet, whereas ZWCAD also intersects entities that are not
        /// curves. Points are found in the XY plane, so curves at different heights still meet
        /// here, while ZWCAD without a projection plane only returns points where the curves
        /// actually meet in 3D.
        /// </summary>
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Plane projectionPlane, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            if (!(this is Curve a) || !(entityPointer is Curve b)) throw new RtException(ErrorStatus.NotImplementedYet, "IntersectWith between " + GetType().Name + " and " + entityPointer?.GetType().Name);
            bool ea = intersectType == Intersect.ExtendThis || intersectType == Intersect.ExtendBoth;
            bool eb = intersectType == Intersect.ExtendArgument || intersectType == Intersect.ExtendBoth;
            var sa = a.Segs(); var sb = b.Segs();
            for (int i = 0; i < sa.Count; i++)
                for (int j = 0; j < sb.Count; j++)
                    foreach (var p in Seg.Intersect(sa[i], a.Ext(ea, i, sa.Count), sb[j], b.Ext(eb, j, sb.Count)))
                        if (!points.Cast<Point3d>().Any(q => Math.Abs(q.X - p.X) < 1e-9 && Math.Abs(q.Y - p.Y) < 1e-9)) points.Add(p);
        }
    }

    // Curves are kept as, or approximated by, segments: straight ones and circular arcs given by a bulge (XY plane).
    public abstract partial class Curve : Entity
    {
        internal abstract List<Seg> Segs();
        internal virtual double P2S(double param) => param;
        internal virtual double S2P(double segParam) => segParam;
        internal virtual Point3d? Single => null;
        // extension (for IntersectWith / GetClosestPointTo): 0 none, 1 before start, 2 after end, 3 both, 4 whole circle
        internal virtual int Ext(bool extend, int i, int n) => !extend || Closed ? 0 : (n == 1 ? 3 : i == 0 ? 1 : i == n - 1 ? 2 : 0);

        internal override Extents3d Extents()
        {
            var e = new Extents3d(); var s = Segs();
            foreach (var g in s) g.AddTo(ref e);
            if (s.Count == 0 && Single.HasValue) e.AddPoint(Single.Value);
            return e;
        }
        public virtual Point3d StartPoint { get { var s = Segs(); return s.Count > 0 ? s[0].A : Single ?? throw new RtException(ErrorStatus.InvalidInput, "empty curve"); } set => throw new RtException(ErrorStatus.NotApplicable); }
        public virtual Point3d EndPoint { get { var s = Segs(); return s.Count > 0 ? s[s.Count - 1].B : Single ?? throw new RtException(ErrorStatus.InvalidInput, "empty curve"); } set => throw new RtException(ErrorStatus.NotApplicable); }
        public double StartParam => S2P(0);
        public double EndParam => S2P(Segs().Count);
        public virtual bool Closed { get => false; set => throw new RtException(ErrorStatus.NotApplicable); }
        public bool IsPeriodic => Closed;
        public virtual Vector3d Normal { get => Vector3d.ZAxis; set { } }

        void Locate(double param, out List<Seg> s, out int i, out double t)
        {
            s = Segs(); double sp = P2S(param);
            if (s.Count == 0 || sp < -1e-9 || sp > s.Count + 1e-9) throw new RtException(ErrorStatus.InvalidInput, "parameter out of range");
            i = Math.Max(0, Math.Min(s.Count - 1, (int)Math.Floor(sp))); t = sp - i;
        }
        public Point3d GetPointAtParameter(double value) { if (Segs().Count == 0 && Single.HasValue) return Single.Value; Locate(value, out var s, out var i, out var t); return s[i].At(t); }
        public Vector3d GetFirstDerivative(double value) { Locate(value, out var s, out var i, out var t); return s[i].D(t) * (P2S(1) - P2S(0)); }
        public Vector3d GetFirstDerivative(Point3d point) => GetFirstDerivative(GetParameterAtPoint(point));
        public double GetDistanceAtParameter(double value)
        {
            Locate(value, out var s, out var i, out var t);
            double d = 0; for (int k = 0; k < i; k++) d += s[k].Length;
            return d + s[i].Length * t;
        }
        public double GetParameterAtDistance(double dist)
        {
            var s = Segs(); double d = dist;
            if (dist < -1e-9) throw new RtException(ErrorStatus.InvalidInput, "distance out of range");
            for (int k = 0; k < s.Count; k++)
            {
                double l = s[k].Length;
                if (d <= l + 1e-9 || k == s.Count - 1) { if (d > l + 1e-7 * Math.Max(1, l)) break; return S2P(k + (l == 0 ? 0 : Math.Min(1, d / l))); }
                d -= l;
            }
            throw new RtException(ErrorStatus.InvalidInput, "distance out of range");
        }
        public Point3d GetPointAtDist(double value) => GetPointAtParameter(GetParameterAtDistance(value));
        internal double ClosestSegParam(Point3d p, bool extend, out Point3d q)
        {
            var s = Segs(); q = Single ?? Point3d.Origin; double best = double.MaxValue, res = 0;
            for (int k = 0; k < s.Count; k++)
            {
                double t = s[k].Closest(p, Ext(extend, k, s.Count), out var c), d = c.DistanceTo(p);
                if (d < best) { best = d; res = k + t; q = c; }
            }
            return res;
        }
        public Point3d GetClosestPointTo(Point3d givenPoint, bool extend) { ClosestSegParam(givenPoint, extend, out var q); return q; }
        /// <summary>
        /// The direction is ignored and the result is the same as the overload above, whereas ZWCAD
        /// projects the curve along that direction before it looks for the closest point.
        /// </summary>
        public Point3d GetClosestPointTo(Point3d givenPoint, Vector3d direction, bool extend) => GetClosestPointTo(givenPoint, extend);
        public double GetParameterAtPoint(Point3d point)
        {
            double sp = ClosestSegParam(point, false, out var q);
            if (q.DistanceTo(point) > 1e-6 + 1e-9 * Math.Abs(point.X + point.Y)) throw new RtException(ErrorStatus.InvalidInput, "point is not on the curve");
            return S2P(sp);
        }
        public double GetDistAtPoint(Point3d point) => GetDistanceAtParameter(GetParameterAtPoint(point));
        public virtual double Area
        {
            get
            {
                var s = Segs(); double a = 0;
                foreach (var g in s) a += (g.A.X * g.B.Y - g.B.X * g.A.Y) / 2 + g.SegmentArea;
                if (s.Count > 0) { var f = s[0].A; var l = s[s.Count - 1].B; a += (l.X * f.Y - f.X * l.Y) / 2; }
                return Math.Abs(a);
            }
        }
        public virtual DBObjectCollection GetOffsetCurves(double offsetDist) => throw new RtException(ErrorStatus.NotImplementedYet, GetType().Name + ".GetOffsetCurves");

        internal static Polyline PolylineFrom(List<Seg> segs, bool closed)
        {
            var p = new Polyline();
            for (int i = 0; i < segs.Count; i++) p.AddVertexAt(i, new Point2d(segs[i].A.X, segs[i].A.Y), segs[i].Bulge, 0, 0);
            if (segs.Count > 0 && !closed) p.AddVertexAt(segs.Count, new Point2d(segs[segs.Count - 1].B.X, segs[segs.Count - 1].B.Y), 0, 0, 0);
            if (segs.Count > 0) p.Elevation = segs[0].A.Z;
            p.Closed = closed;
            return p;
        }
        // Offset of a chain of segments: positive to the right of the direction of travel; straight joins are mitred,
        // joins at arcs are bridged with a straight piece (an approximation of the CAD's trimming).
        internal static List<Seg> OffsetChain(List<Seg> segs, bool closed, double d)
        {
            var off = segs.Select(s => s.Offset(d)).Where(s => s.HasValue).Select(s => s.Value).ToList();
            int n = off.Count; var r = new List<Seg>();
            if (n == 0) throw new RtException(ErrorStatus.InvalidInput, "offset collapses the curve");
            var starts = new Point3d[n];
            for (int i = 0; i < n; i++)
            {
                starts[i] = off[i].A;
                if (i == 0 && !closed) continue;
                var p = off[(i - 1 + n) % n];
                if (!p.IsArc && !off[i].IsArc && Seg.LineX(p, off[i], out var x)) starts[i] = x;
            }
            for (int i = 0; i < n; i++)
            {
                if (i == n - 1 && !closed) { r.Add(new Seg(starts[i], off[i].B, off[i].Bulge)); break; }
                var next = starts[(i + 1) % n];
                if (off[i].IsArc || off[(i + 1) % n].IsArc)
                {
                    r.Add(new Seg(starts[i], off[i].B, off[i].Bulge));
                    if (off[i].B.DistanceTo(next) > 1e-9) r.Add(new Seg(off[i].B, next, 0));
                }
                else r.Add(new Seg(starts[i], next, 0));
            }
            return r;
        }
    }

    internal partial struct Seg
    {
        public Point3d A, B; public double Bulge;
        public Seg(Point3d a, Point3d b, double bulge) { A = a; B = b; Bulge = bulge; }
        public bool IsArc => Math.Abs(Bulge) > 1e-12 && Math.Abs(A.X - B.X) + Math.Abs(A.Y - B.Y) > 1e-12;
        public static Point3d Center(Point3d a, Point3d b, double bulge)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, f = (1 - bulge * bulge) / (4 * bulge);
            return new Point3d((a.X + b.X) / 2 - dy * f, (a.Y + b.Y) / 2 + dx * f, (a.Z + b.Z) / 2);
        }
        public Point3d C => Center(A, B, Bulge);
        public double R { get { var c = C; return Math.Sqrt((A.X - c.X) * (A.X - c.X) + (A.Y - c.Y) * (A.Y - c.Y)); } }
        public double Sweep => 4 * Math.Atan(Bulge);
        double A0 { get { var c = C; return Math.Atan2(A.Y - c.Y, A.X - c.X); } }
        public double Length => IsArc ? R * Math.Abs(Sweep) : A.DistanceTo(B);
        public Point3d At(double t)
        {
            if (!IsArc) return A + (B - A) * t;
            var c = C; double r = R, a = A0 + t * Sweep;
            return new Point3d(c.X + r * Math.Cos(a), c.Y + r * Math.Sin(a), A.Z + t * (B.Z - A.Z));
        }
        public Vector3d D(double t)
        {
            if (!IsArc) return B - A;
            double r = R, sw = Sweep, a = A0 + t * sw;
            return new Vector3d(-r * sw * Math.Sin(a), r * sw * Math.Cos(a), B.Z - A.Z);
        }
        public double SegmentArea { get { if (!IsArc) return 0; double r = R, th = Sweep; return r * r / 2 * (th - Math.Sin(th)); } }
        // angle position of p on the arc as a fraction of the sweep, in [0, 2pi/|sweep|)
        double Frac(Point3d p)
        {
            var c = C; double d = (Math.Atan2(p.Y - c.Y, p.X - c.X) - A0) * Math.Sign(Sweep);
            d %= 2 * Math.PI; if (d < 0) d += 2 * Math.PI;
            if (d > 2 * Math.PI - 1e-12) d = 0;
            return d / Math.Abs(Sweep);
        }
        bool OnArc(Point3d p, int ext) { if (ext == 4) return true; double f = Frac(p); return f <= 1 + 1e-9 || (2 * Math.PI / Math.Abs(Sweep) - f) < 1e-9; }
        static bool InRange(double t, int ext) => (t >= -1e-9 || (ext & 1) != 0) && (t <= 1 + 1e-9 || (ext & 2) != 0);
        public double Closest(Point3d p, int ext, out Point3d q)
        {
            if (!IsArc)
            {
                var v = B - A; double l2 = v.LengthSqrd;
                double t = l2 == 0 ? 0 : (p - A).DotProduct(v) / l2;
                if ((ext & 1) == 0 && t < 0) t = 0;
                if ((ext & 2) == 0 && t > 1) t = 1;
                q = A + v * t; return t;
            }
            double f = Frac(p);
            if (f <= 1 || ext == 4) { q = At(f); return f; }
            var full = 2 * Math.PI / Math.Abs(Sweep);
            if (full - f < f - 1) { q = A; return 0; }
            q = B; return 1;
        }
        public void AddTo(ref Extents3d e)
        {
            e.AddPoint(A); e.AddPoint(B);
            if (!IsArc) return;
            var c = C; double r = R;
            for (int k = 0; k < 4; k++)
            {
                var p = new Point3d(c.X + r * Math.Cos(k * Math.PI / 2), c.Y + r * Math.Sin(k * Math.PI / 2), c.Z);
                if (Frac(p) <= 1) e.AddPoint(p);
            }
        }
        public Seg? Offset(double d)
        {
            if (!IsArc)
            {
                var v = B - A; double l = Math.Sqrt(v.X * v.X + v.Y * v.Y);
                if (l == 0) return null;
                var n = new Vector3d(v.Y / l, -v.X / l, 0) * d;
                return new Seg(A + n, B + n, 0);
            }
            var c = C; double r = R, r2 = Bulge > 0 ? r + d : r - d;
            if (r2 <= 1e-12) return null;
            return new Seg(c + (A - c) * (r2 / r), c + (B - c) * (r2 / r), Bulge);
        }
        public static bool LineX(Seg a, Seg b, out Point3d x)
        {
            double d1x = a.B.X - a.A.X, d1y = a.B.Y - a.A.Y, d2x = b.B.X - b.A.X, d2y = b.B.Y - b.A.Y, den = d1x * d2y - d1y * d2x;
            x = a.B;
            if (Math.Abs(den) < 1e-12 * Math.Sqrt((d1x * d1x + d1y * d1y) * (d2x * d2x + d2y * d2y))) return false;
            double t = ((b.A.X - a.A.X) * d2y - (b.A.Y - a.A.Y) * d2x) / den;
            x = a.A + (a.B - a.A) * t; return true;
        }
        static List<double> LineCircle(Seg l, Point3d c, double r)
        {
            var d = l.B - l.A; var f = l.A - c;
            double a = d.X * d.X + d.Y * d.Y, b = 2 * (f.X * d.X + f.Y * d.Y), cc = f.X * f.X + f.Y * f.Y - r * r, disc = b * b - 4 * a * cc;
            var res = new List<double>();
            if (a == 0 || disc < -1e-12 * a * r * r) return res;
            disc = Math.Sqrt(Math.Max(0, disc));
            res.Add((-b - disc) / (2 * a)); if (disc > 0) res.Add((-b + disc) / (2 * a));
            return res;
        }
        public static IEnumerable<Point3d> Intersect(Seg a, int ea, Seg b, int eb)
        {
            if (!a.IsArc && !b.IsArc)
            {
                if (!LineX(a, b, out var x)) yield break;
                double ta = a.Closest(x, 3, out _), tb = b.Closest(x, 3, out _);
                if (InRange(ta, ea) && InRange(tb, eb)) yield return x;
                yield break;
            }
            if (a.IsArc && !b.IsArc) { foreach (var p in Intersect(b, eb, a, ea)) yield return p; yield break; }
            if (!a.IsArc)
            {
                foreach (var t in LineCircle(a, b.C, b.R))
                {
                    var p = a.A + (a.B - a.A) * t;
                    if (InRange(t, ea) && b.OnArc(p, eb)) yield return p;
                }
                yield break;
            }
            Point3d c1 = a.C, c2 = b.C; double r1 = a.R, r2 = b.R, dd = Math.Sqrt((c2.X - c1.X) * (c2.X - c1.X) + (c2.Y - c1.Y) * (c2.Y - c1.Y));
            if (dd == 0 || dd > r1 + r2 + 1e-9 || dd < Math.Abs(r1 - r2) - 1e-9) yield break;
            double k = (r1 * r1 - r2 * r2 + dd * dd) / (2 * dd), h = Math.Sqrt(Math.Max(0, r1 * r1 - k * k));
            double ux = (c2.X - c1.X) / dd, uy = (c2.Y - c1.Y) / dd;
            foreach (var s in h > 0 ? new[] { 1, -1 } : new[] { 1 })
            {
                var p = new Point3d(c1.X + ux * k - uy * h * s, c1.Y + uy * k + ux * h * s, a.A.Z);
                if (a.OnArc(p, ea) && b.OnArc(p, eb)) yield return p;
            }
        }
    }
}
