// Part of the ZWCAD stand-in: curve entities (Line, Arc, Circle, Ellipse, Spline, Polyline, Polyline2d/3d and their vertices).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public partial class Line : Curve
    {
        /// <summary>
        /// Implements each curve type by building the segment list that the base curve class
        /// measures. Lines, arcs and circles are built exactly, ellipses and control-point splines
        /// as polygons of straight pieces, and polylines from their vertices and bulges. Old-style
        /// polylines keep their vertices as separate database objects and leave erased vertices out
        /// of the segment list.
        /// </summary>
        internal Point3d start, end;
        public Line(Point3d pointer1, Point3d pointer2) { start = pointer1; end = pointer2; }
        public override Point3d StartPoint { get => start; set => start = value; }
        public override Point3d EndPoint { get => end; set => end = value; }
        public double Length => start.DistanceTo(end);
        internal override List<Seg> Segs() => new List<Seg> { new Seg(start, end, 0) };
        internal override double P2S(double p) => Length == 0 ? 0 : p / Length;
        internal override double S2P(double s) => s * Length;
        internal override int Ext(bool extend, int i, int n) => extend ? 3 : 0;
        public override void TransformBy(Matrix3d m) { start = m * start; end = m * end; }
        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var s = OffsetChain(Segs(), false, offsetDist)[0];
            var l = new Line(s.A, s.B); l.SetPropertiesFrom(this);
            return new DBObjectCollection { l };
        }
    }

    public partial class Arc : Curve
    {
        internal Point3d center; internal double radius, startAngle, endAngle;
        public Arc(Point3d center, double radius, double startAngle, double endAngle) { this.center = center; this.radius = radius; this.startAngle = startAngle; this.endAngle = endAngle; }
        public Point3d Center { get => center; set => center = value; }
        public double Radius { get => radius; set => radius = value; }
        public double StartAngle { get => startAngle; set => startAngle = value; }
        public double EndAngle { get => endAngle; set => endAngle = value; }
        public double TotalAngle { get { double s = (endAngle - startAngle) % (2 * Math.PI); return s <= 1e-12 ? s + 2 * Math.PI : s; } }
        int Pieces => TotalAngle > Math.PI + 1e-9 ? 2 : 1;
        internal Point3d At(double a) => new Point3d(center.X + radius * Math.Cos(a), center.Y + radius * Math.Sin(a), center.Z);
        internal override List<Seg> Segs()
        {
            int k = Pieces; double sw = TotalAngle / k; var r = new List<Seg>();
            for (int i = 0; i < k; i++) r.Add(new Seg(At(startAngle + i * sw), At(startAngle + (i + 1) * sw), Math.Tan(sw / 4)));
            return r;
        }
        internal override double P2S(double p) => (p - startAngle) / TotalAngle * Pieces;
        internal override double S2P(double s) => startAngle + s / Pieces * TotalAngle;
        internal override int Ext(bool extend, int i, int n) => extend ? 4 : 0;
        public override void TransformBy(Matrix3d m)
        {
            var s = m * At(startAngle); var e = m * At(endAngle); var c = m * center;
            double scale = (m * Vector3d.XAxis).Length; var x = m * Vector3d.XAxis; var y = m * Vector3d.YAxis;
            if (x.X * y.Y - x.Y * y.X < 0) (s, e) = (e, s);
            center = c; radius *= scale; startAngle = Math.Atan2(s.Y - c.Y, s.X - c.X); endAngle = Math.Atan2(e.Y - c.Y, e.X - c.X);
            if (startAngle < 0) startAngle += 2 * Math.PI;
            if (endAngle < 0) endAngle += 2 * Math.PI;
        }
        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            if (radius + offsetDist <= 0) throw new RtException(ErrorStatus.InvalidInput, "offset collapses the arc");
            var a = new Arc(center, radius + offsetDist, startAngle, endAngle); a.SetPropertiesFrom(this);
            return new DBObjectCollection { a };
        }
    }

    public partial class Circle : Curve
    {
        internal Point3d center; internal double radius;
        /// <summary>
        /// The normal argument is ignored, so the circle always lies parallel to the XY plane at
        /// the centre's Z, whereas ZWCAD places the circle in the plane of the given normal.
        /// </summary>
        public Circle(Point3d center, Vector3d normal, double radius) { this.center = center; this.radius = radius; }
        public Point3d Center { get => center; set => center = value; }
        public double Radius { get => radius; set => radius = value; }
        public override bool Closed => true;
        internal override List<Seg> Segs()
        {
            var a = new Point3d(center.X + radius, center.Y, center.Z); var b = new Point3d(center.X - radius, center.Y, center.Z);
            return new List<Seg> { new Seg(a, b, 1), new Seg(b, a, 1) };
        }
        internal override double P2S(double p) => p / Math.PI;
        internal override double S2P(double s) => s * Math.PI;
        public override void TransformBy(Matrix3d m) { radius *= (m * Vector3d.XAxis).Length; center = m * center; }
        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            if (radius + offsetDist <= 0) throw new RtException(ErrorStatus.InvalidInput, "offset collapses the circle");
            var c = new Circle(center, Vector3d.ZAxis, radius + offsetDist); c.SetPropertiesFrom(this);
            return new DBObjectCollection { c };
        }
    }

    // Ellipse: kept exactly, measured on a 96-piece polygon.
    public partial class Ellipse : Curve
    {
        internal Point3d center; internal Vector3d majorAxis = Vector3d.XAxis, normal = Vector3d.ZAxis; internal double ratio = 1, startAngle, endAngle = 2 * Math.PI;
        const int N = 96;
        public Point3d Center { get => center; set => center = value; }
        public Vector3d MajorAxis => majorAxis;
        public Vector3d MinorAxis => normal.CrossProduct(majorAxis).GetNormal() * (majorAxis.Length * ratio);
        public override Vector3d Normal { get => normal; set => normal = value; }
        double Sweep { get { double s = (endAngle - startAngle) % (2 * Math.PI); return s <= 1e-12 ? s + 2 * Math.PI : s; } }
        public override bool Closed => Math.Abs(Sweep - 2 * Math.PI) < 1e-9;
        Point3d At(double t) => center + majorAxis * Math.Cos(t) + MinorAxis * Math.Sin(t);
        /// <summary>
        /// Because of the polygon, Length, distances, closest points and intersections differ
        /// slightly from ZWCAD, which works on the true ellipse.
        /// </summary>
        internal override List<Seg> Segs() => Enumerable.Range(0, N).Select(i => new Seg(At(startAngle + Sweep * i / N), At(startAngle + Sweep * (i + 1) / N), 0)).ToList();
        internal override double P2S(double p) => (p - startAngle) / Sweep * N;
        internal override double S2P(double s) => startAngle + s / N * Sweep;
        public override void TransformBy(Matrix3d m) { center = m * center; majorAxis = m * majorAxis; normal = (m * normal).GetNormal(); }
    }

    // Spline: fit and control points are kept; its shape is the polygon through the fit points, or a clamped
    // uniform B-spline of the control points.
    public partial class Spline : Curve
    {
        internal List<Point3d> fit = new List<Point3d>(), ctrl = new List<Point3d>();
        internal int degree = 3; internal bool closed;
        public int NumFitPoints => fit.Count;
        public int NumControlPoints => ctrl.Count;
        public Point3d GetFitPointAt(int index) => fit[index];
        public void SetFitPointAt(int index, Point3d point) => fit[index] = point;
        public Point3d GetControlPointAt(int index) => ctrl[index];
        public void SetControlPointAt(int index, Point3d point) => ctrl[index] = point;
        public override bool Closed { get => closed; set => closed = value; }
        public override Point3d StartPoint { get => base.StartPoint; set { if (fit.Count > 0) fit[0] = value; if (ctrl.Count > 0) ctrl[0] = value; } }
        public override Point3d EndPoint { get => base.EndPoint; set { if (fit.Count > 0) fit[fit.Count - 1] = value; if (ctrl.Count > 0) ctrl[ctrl.Count - 1] = value; } }
        internal override List<Seg> Segs()
        {
            // With two or more fit points the shape is made of straight pieces between them,
            // whereas ZWCAD passes a smooth spline through the fit points.
            var pts = fit.Count >= 2 ? fit : Sample();
            var r = new List<Seg>();
            for (int i = 0; i + 1 < pts.Count; i++) r.Add(new Seg(pts[i], pts[i + 1], 0));
            return r;
        }
        List<Point3d> Sample()
        {
            int n = ctrl.Count, p = Math.Min(degree, n - 1);
            if (n < 2) return ctrl.ToList();
            var knots = new List<double>();
            for (int i = 0; i <= n + p; i++) knots.Add(i <= p ? 0 : i >= n ? 1 : (double)(i - p) / (n - p));
            var r = new List<Point3d>(); int samples = 8 * n;
            for (int s = 0; s <= samples; s++)
            {
                double u = (double)s / samples; int k = p;
                while (k < n - 1 && u >= knots[k + 1]) k++;
                var d = Enumerable.Range(0, p + 1).Select(j => ctrl[j + k - p]).ToArray();
                for (int rr = 1; rr <= p; rr++)
                    for (int j = p; j >= rr; j--)
                    {
                        double den = knots[j + 1 + k - rr] - knots[j + k - p], a = den == 0 ? 0 : (u - knots[j + k - p]) / den;
                        d[j] = d[j - 1] + (d[j] - d[j - 1]) * a;
                    }
                r.Add(d[p]);
            }
            return r;
        }
        public override void TransformBy(Matrix3d m) { fit = fit.Select(x => m * x).ToList(); ctrl = ctrl.Select(x => m * x).ToList(); }
    }

    public partial class Polyline : Curve
    {
        internal partial struct PV { public Point2d P; public double B, SW, EW; }
        internal List<PV> v = new List<PV>();
        internal bool closed; internal double elevation; internal Vector3d normal = Vector3d.ZAxis;
        public Polyline() { }
        public int NumberOfVertices => v.Count;
        public override bool Closed { get => closed; set => closed = value; }
        public double Elevation { get => elevation; set => elevation = value; }
        public override Vector3d Normal { get => normal; set => normal = value.GetNormal(); }
        public double Length => Segs().Sum(s => s.Length);
        public double ConstantWidth
        {
            get => v.Count == 0 ? 0 : v[0].SW;
            set { for (int i = 0; i < v.Count; i++) { var x = v[i]; x.SW = x.EW = value; v[i] = x; } }
        }
        PV At(int i) => i >= 0 && i < v.Count ? v[i] : throw new RtException(ErrorStatus.InvalidIndex, "vertex index " + i);
        Point3d W(Point2d p) { var q = new Point3d(p.X, p.Y, elevation); return normal.IsEqualTo(Vector3d.ZAxis) ? q : Matrix3d.PlaneToWorld(normal) * q; }
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            if (index < 0 || index > v.Count) throw new RtException(ErrorStatus.InvalidIndex, "vertex index " + index);
            v.Insert(index, new PV { P = pt, B = bulge, SW = startWidth, EW = endWidth });
        }
        public Point2d GetPoint2dAt(int index) => At(index).P;
        public Point3d GetPoint3dAt(int index) => W(At(index).P);
        public void SetPointAt(int index, Point2d pt) { var x = At(index); x.P = pt; v[index] = x; }
        public double GetBulgeAt(int index) => At(index).B;
        internal override Point3d? Single => v.Count == 1 ? W(v[0].P) : (Point3d?)null;
        internal override List<Seg> Segs()
        {
            var r = new List<Seg>(); int n = v.Count;
            for (int i = 0; i + 1 < n; i++) r.Add(new Seg(W(v[i].P), W(v[i + 1].P), v[i].B));
            if (closed && n > 1) r.Add(new Seg(W(v[n - 1].P), W(v[0].P), v[n - 1].B));
            return r;
        }
        public override Point3d StartPoint { get => base.StartPoint; set => SetPointAt(0, new Point2d(value.X, value.Y)); }
        public override Point3d EndPoint { get => base.EndPoint; set => SetPointAt(closed ? 0 : v.Count - 1, new Point2d(value.X, value.Y)); }
        public override void TransformBy(Matrix3d m)
        {
            var pts = v.Select(x => m * W(x.P)).ToList();
            var x0 = m * Vector3d.XAxis; var y0 = m * Vector3d.YAxis; double scale = x0.Length;
            bool mirror = (x0.X * y0.Y - x0.Y * y0.X) < 0;
            normal = (m * normal).GetNormal(); if (normal.Z < 0 && mirror) { normal = -normal; }
            var toPlane = normal.IsEqualTo(Vector3d.ZAxis) ? Matrix3d.Identity : Matrix3d.WorldToPlane(normal);
            for (int i = 0; i < v.Count; i++)
            {
                var q = toPlane * pts[i]; var x = v[i];
                x.P = new Point2d(q.X, q.Y); x.B = mirror ? -x.B : x.B; x.SW *= scale; x.EW *= scale; v[i] = x;
                if (i == 0) elevation = q.Z;
            }
        }
        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var p = PolylineFrom(OffsetChain(Segs(), closed, offsetDist), closed);
            p.SetPropertiesFrom(this);
            return new DBObjectCollection { p };
        }
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var s in Segs()) { var e = SegEntity(s); e.SetPropertiesFrom(this); entitySet.Add(e); }
        }
        internal static Curve SegEntity(Seg s)
        {
            if (!s.IsArc) return new Line(s.A, s.B);
            var c = s.C; double a1 = Math.Atan2(s.A.Y - c.Y, s.A.X - c.X), a2 = Math.Atan2(s.B.Y - c.Y, s.B.X - c.X);
            return s.Bulge > 0 ? new Arc(c, s.R, a1, a2) : new Arc(c, s.R, a2, a1);
        }
        public void ConvertFrom(Entity entity, bool transferId)
        {
            if (!(entity is Polyline2d p2)) throw new RtException(ErrorStatus.NotApplicable, "ConvertFrom takes a Polyline2d");
            v.Clear();
            foreach (var x in p2.Live) v.Add(new PV { P = new Point2d(x.Position.X, x.Position.Y), B = x.Bulge, SW = x.StartWidth, EW = x.EndWidth });
            closed = p2.Closed; elevation = p2.Elevation; normal = p2.Normal; SetPropertiesFrom(p2);
            xdata = p2.xdata.ToList();
            if (transferId && p2.db != null) p2.db.Swap(p2, this);
        }
    }

    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }

    public partial class Vertex2d : Entity
    {
        public Vertex2d() { }
        public Point3d Position { get; set; }
        public double Bulge { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
        internal override Extents3d Extents() => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d m) => Position = m * Position;
    }

    public partial class PolylineVertex2d : Vertex2d { }

    public partial class PolylineVertex3d : Entity
    {
        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d point) { Position = point; }
        public Point3d Position { get; set; }
        internal override Extents3d Extents() => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d m) => Position = m * Position;
    }

    // Old-style polylines own their vertices as database objects; enumerating gives the vertex ids.
    public abstract partial class VertexOwningCurve<TV> : Curve, IEnumerable, IOwner where TV : Entity
    {
        internal List<TV> verts = new List<TV>();
        internal bool closed;
        public override bool Closed { get => closed; set => closed = value; }
        internal IEnumerable<TV> Live => verts.Where(x => !x.IsErased);
        public IEnumerator GetEnumerator() => Live.Select(x => x.ObjectId).ToList().GetEnumerator();
        public double Length => Segs().Sum(s => s.Length);
        internal ObjectId AppendV(TV vertex) { verts.Add(vertex); return db == null ? ObjectId.Null : db.AddObject(vertex, this); }
        internal override void OnAdded() { foreach (var x in verts) if (x.db == null) db.AddObject(x, this); }
        internal override void OnCloned(DBObject source) { verts = verts.Select(x => (TV)x.Clone()).ToList(); }
        void IOwner.RemoveChild(long h) => verts.RemoveAll(x => x.handle == h);
        public override void TransformBy(Matrix3d m) { foreach (var x in verts) x.TransformBy(m); }
        public override void Explode(DBObjectCollection entitySet) { foreach (var s in Segs()) { var e = Polyline.SegEntity(s); e.SetPropertiesFrom(this); entitySet.Add(e); } }
        internal override Point3d? Single => Live.Count() == 1 ? Live.Select(x => x.GeometricExtents.MinPoint).First() : (Point3d?)null;
    }

    public partial class Polyline2d : VertexOwningCurve<Vertex2d>
    {
        /// <summary>
        /// PolyType is only stored. Segments stay as straight pieces and bulge arcs for every type,
        /// while ZWCAD draws the fit-curve and spline types as smoothed curves.
        /// </summary>
        public Poly2dType PolyType { get; set; }
        public double Elevation { get; set; }
        public ObjectId AppendVertex(Vertex2d vertexToAppend) => AppendV(vertexToAppend);
        internal override List<Seg> Segs()
        {
            var l = Live.ToList(); var r = new List<Seg>();
            for (int i = 0; i + 1 < l.Count; i++) r.Add(new Seg(l[i].Position, l[i + 1].Position, l[i].Bulge));
            if (closed && l.Count > 1) r.Add(new Seg(l[l.Count - 1].Position, l[0].Position, l[l.Count - 1].Bulge));
            return r;
        }
    }

    public partial class Polyline3d : VertexOwningCurve<PolylineVertex3d>
    {
        /// <summary>
        /// PolyType is only stored and the segments stay straight for every type, while ZWCAD draws
        /// the spline types as smoothed curves.
        /// </summary>
        public Poly3dType PolyType { get; set; }
        public ObjectId AppendVertex(PolylineVertex3d vertexToAppend) => AppendV(vertexToAppend);
        public override Point3d StartPoint { get => base.StartPoint; set { var l = Live.ToList(); if (l.Count > 0) l[0].Position = value; } }
        public override Point3d EndPoint { get => base.EndPoint; set { var l = Live.ToList(); if (l.Count > 0) l[closed ? 0 : l.Count - 1].Position = value; } }
        internal override List<Seg> Segs()
        {
            var l = Live.ToList(); var r = new List<Seg>();
            for (int i = 0; i + 1 < l.Count; i++) r.Add(new Seg(l[i].Position, l[i + 1].Position, 0));
            if (closed && l.Count > 1) r.Add(new Seg(l[l.Count - 1].Position, l[0].Position, 0));
            return r;
        }
    }
}
