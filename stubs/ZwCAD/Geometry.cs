// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.Geometry (points, vectors, matrices, planes, 2d curves) with real maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ZwSoft.ZwCAD.Geometry
{
    public partial class Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        public static Tolerance Global { get; set; } = new Tolerance(1e-12, 1e-10);
    }

    [Serializable]
    public partial struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public double GetDistanceTo(Point2d p) => (p - this).Length;
        public Vector2d GetAsVector() => new Vector2d(X, Y);
        public bool IsEqualTo(Point2d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point2d p, Tolerance t) => GetDistanceTo(p) <= t.EqualPoint;
        public static Point2d operator +(Point2d p, Vector2d v) => new Point2d(p.X + v.X, p.Y + v.Y);
        public static Point2d operator -(Point2d p, Vector2d v) => new Point2d(p.X - v.X, p.Y - v.Y);
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point2d a, Point2d b) => a.IsEqualTo(b);
        public static bool operator !=(Point2d a, Point2d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Point2d p && p.X == X && p.Y == Y;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397);
        public override string ToString() => "(" + G.S(X) + "," + G.S(Y) + ")";
    }

    [Serializable]
    public partial struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double DistanceTo(Point3d p) => (p - this).Length;
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d TransformBy(Matrix3d m) => m.Apply(this);
        public Point3d RotateBy(double angle, Vector3d axis, Point3d center) => TransformBy(Matrix3d.Rotation(angle, axis, center));
        public Point2d Convert2d(Plane plane) { var v = this - plane.Origin; return new Point2d(v.DotProduct(plane.XAxis), v.DotProduct(plane.YAxis)); }
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Matrix3d m, Point3d p) => m.Apply(p);
        public static bool operator ==(Point3d a, Point3d b) => a.IsEqualTo(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Point3d p && p.X == X && p.Y == Y && p.Z == Z;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => "(" + G.S(X) + "," + G.S(Y) + "," + G.S(Z) + ")";
    }

    [Serializable]
    public partial struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        public double Angle { get { double a = Math.Atan2(Y, X); return a < 0 ? a + 2 * Math.PI : a; } }
        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;
        public Vector2d MultiplyBy(double s) => new Vector2d(X * s, Y * s);
        public Vector2d DivideBy(double s) => new Vector2d(X / s, Y / s);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator *(Vector2d a, double s) => a.MultiplyBy(s);
        public static Vector2d operator /(Vector2d a, double s) => a.DivideBy(s);
        public static bool operator ==(Vector2d a, Vector2d b) => (a - b).Length <= Tolerance.Global.EqualVector;
        public static bool operator !=(Vector2d a, Vector2d b) => !(a == b);
        public override bool Equals(object o) => o is Vector2d v && v.X == X && v.Y == Y;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397);
        public override string ToString() => "(" + G.S(X) + "," + G.S(Y) + ")";
    }

    [Serializable]
    public partial struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double LengthSqrd => X * X + Y * Y + Z * Z;
        public Vector3d GetNormal() { double l = Length; return l == 0 ? this : this / l; }
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public double GetAngleTo(Vector3d v)
        {
            double l = Length * v.Length;
            return l == 0 ? 0 : Math.Atan2(CrossProduct(v).Length, DotProduct(v));
        }
        public double GetAngleTo(Vector3d v, Vector3d reference)
        {
            double a = GetAngleTo(v);
            return CrossProduct(v).DotProduct(reference) < 0 ? 2 * Math.PI - a : a;
        }
        public Vector3d RotateBy(double angle, Vector3d axis) => TransformBy(Matrix3d.Rotation(angle, axis, Point3d.Origin));
        public Vector3d TransformBy(Matrix3d m) => m.Apply(this);
        public Vector3d GetPerpendicularVector()
        {
            var n = GetNormal();
            return (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? YAxis.CrossProduct(n) : ZAxis.CrossProduct(n)).GetNormal();
        }
        public Vector3d Negate() => new Vector3d(-X, -Y, -Z);
        public Vector3d MultiplyBy(double s) => new Vector3d(X * s, Y * s, Z * s);
        public Vector3d DivideBy(double s) => new Vector3d(X / s, Y / s, Z / s);
        public bool IsEqualTo(Vector3d v) => (this - v).Length <= Tolerance.Global.EqualVector;
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => a.Negate();
        public static Vector3d operator *(Vector3d a, double s) => a.MultiplyBy(s);
        public static Vector3d operator *(Matrix3d m, Vector3d v) => m.Apply(v);
        public static Vector3d operator /(Vector3d a, double s) => a.DivideBy(s);
        public override bool Equals(object o) => o is Vector3d v && v.X == X && v.Y == Y && v.Z == Z;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => "(" + G.S(X) + "," + G.S(Y) + "," + G.S(Z) + ")";
    }

    [Serializable]
    public partial struct Scale3d
    {
        public Scale3d(double factor) : this(factor, factor, factor) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => "(" + G.S(X) + "," + G.S(Y) + "," + G.S(Z) + ")";
    }

    public partial struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis) { Origin = origin; Xaxis = xAxis; Yaxis = yAxis; Zaxis = xAxis.CrossProduct(yAxis); }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis { get; }
    }

    // 4x4 row-major matrix acting on column vectors; the default value is the identity.
    [Serializable]
    public partial struct Matrix3d
    {
        readonly double[] m;
        public Matrix3d(double[] value) { m = (double[])value.Clone(); }
        double A(int r, int c) => m == null ? (r == c ? 1 : 0) : m[r * 4 + c];
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        internal Point3d Apply(Point3d p)
        {
            double w = A(3, 0) * p.X + A(3, 1) * p.Y + A(3, 2) * p.Z + A(3, 3);
            return new Point3d((A(0, 0) * p.X + A(0, 1) * p.Y + A(0, 2) * p.Z + A(0, 3)) / w,
                (A(1, 0) * p.X + A(1, 1) * p.Y + A(1, 2) * p.Z + A(1, 3)) / w, (A(2, 0) * p.X + A(2, 1) * p.Y + A(2, 2) * p.Z + A(2, 3)) / w);
        }
        internal Vector3d Apply(Vector3d v) => new Vector3d(A(0, 0) * v.X + A(0, 1) * v.Y + A(0, 2) * v.Z,
            A(1, 0) * v.X + A(1, 1) * v.Y + A(1, 2) * v.Z, A(2, 0) * v.X + A(2, 1) * v.Y + A(2, 2) * v.Z);
        static Matrix3d FromAxes(Vector3d x, Vector3d y, Vector3d z, Point3d o) => new Matrix3d(new double[] {
            x.X, y.X, z.X, o.X, x.Y, y.Y, z.Y, o.Y, x.Z, y.Z, z.Z, o.Z, 0, 0, 0, 1 });
        public static Matrix3d Displacement(Vector3d v) => FromAxes(Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, Point3d.Origin + v);
        public static Matrix3d Scaling(double s, Point3d center) =>
            Displacement(center.GetAsVector()) * FromAxes(Vector3d.XAxis * s, Vector3d.YAxis * s, Vector3d.ZAxis * s, Point3d.Origin) * Displacement(-center.GetAsVector());
        internal static Matrix3d Scaling(Scale3d s) => FromAxes(Vector3d.XAxis * s.X, Vector3d.YAxis * s.Y, Vector3d.ZAxis * s.Z, Point3d.Origin);
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            var u = axis.GetNormal(); double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Matrix3d(new double[] {
                t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y, 0,
                t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X, 0,
                t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c, 0, 0, 0, 0, 1 });
            return Displacement(center.GetAsVector()) * r * Displacement(-center.GetAsVector());
        }
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(Point3d.Origin, normal));
        public static Matrix3d PlaneToWorld(Plane plane) => FromAxes(plane.XAxis, plane.YAxis, plane.Normal, plane.Origin);
        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();
        public double Determinant => A(0, 0) * (A(1, 1) * A(2, 2) - A(1, 2) * A(2, 1)) - A(0, 1) * (A(1, 0) * A(2, 2) - A(1, 2) * A(2, 0)) + A(0, 2) * (A(1, 0) * A(2, 1) - A(1, 1) * A(2, 0));
        public double[] ToArray() { var r = new double[16]; for (int i = 0; i < 16; i++) r[i] = A(i / 4, i % 4); return r; }
        public Matrix3d Inverse()
        {
            var a = ToArray(); var inv = Identity.ToArray();
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                if (Math.Abs(a[p * 4 + c]) < 1e-300) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "singular matrix");
                for (int k = 0; k < 4; k++) { (a[c * 4 + k], a[p * 4 + k]) = (a[p * 4 + k], a[c * 4 + k]); (inv[c * 4 + k], inv[p * 4 + k]) = (inv[p * 4 + k], inv[c * 4 + k]); }
                double d = a[c * 4 + c];
                for (int k = 0; k < 4; k++) { a[c * 4 + k] /= d; inv[c * 4 + k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r * 4 + c];
                    for (int k = 0; k < 4; k++) { a[r * 4 + k] -= f * a[c * 4 + k]; inv[r * 4 + k] -= f * inv[c * 4 + k]; }
                }
            }
            return new Matrix3d(inv);
        }
        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var r = new double[16];
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { double s = 0; for (int k = 0; k < 4; k++) s += a.A(i, k) * b.A(k, j); r[i * 4 + j] = s; }
            return new Matrix3d(r);
        }
        public bool IsEqualTo(Matrix3d o) { for (int i = 0; i < 16; i++) if (Math.Abs(A(i / 4, i % 4) - o.A(i / 4, i % 4)) > 1e-10) return false; return true; }
        public override bool Equals(object o) => o is Matrix3d m && IsEqualTo(m);
        public override int GetHashCode() => A(0, 3).GetHashCode() ^ A(1, 3).GetHashCode();
        public override string ToString() { var s = new List<string>(); for (int i = 0; i < 4; i++) s.Add("(" + G.S(A(i, 0)) + "," + G.S(A(i, 1)) + "," + G.S(A(i, 2)) + "," + G.S(A(i, 3)) + ")"); return "(" + string.Join(",", s) + ")"; }
    }

    public partial class Plane
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin; Normal = normal.GetNormal();
            XAxis = (Math.Abs(Normal.X) < 1.0 / 64 && Math.Abs(Normal.Y) < 1.0 / 64 ? Vector3d.YAxis.CrossProduct(Normal) : Vector3d.ZAxis.CrossProduct(Normal)).GetNormal();
            YAxis = Normal.CrossProduct(XAxis).GetNormal();
        }
        public Point3d Origin { get; private set; }
        public Vector3d Normal { get; private set; }
        internal Vector3d XAxis { get; private set; }
        internal Vector3d YAxis { get; private set; }
    }

    public abstract partial class Curve2d
    {
        public abstract Point2d StartPoint { get; }
        public abstract Point2d EndPoint { get; }
        public abstract Curve2d TransformedBy(Matrix3d m);
    }

    public partial class LineSegment2d : Curve2d
    {
        public LineSegment2d(Point2d start, Point2d end) { start_ = start; end_ = end; }
        readonly Point2d start_, end_;
        public override Point2d StartPoint => start_;
        public override Point2d EndPoint => end_;
        public override Curve2d TransformedBy(Matrix3d m) => new LineSegment2d(G.T(start_, m), G.T(end_, m));
    }

    // An arc from StartPoint to EndPoint with a bulge (tan of a quarter of the signed sweep), as hatch loop edges keep it.
    public partial class CircularArc2d : Curve2d
    {
        public CircularArc2d(Point2d start, Point2d end, double bulge) { start_ = start; end_ = end; Bulge = bulge; }
        readonly Point2d start_, end_;
        public double Bulge { get; }
        public override Point2d StartPoint => start_;
        public override Point2d EndPoint => end_;
        public override Curve2d TransformedBy(Matrix3d m) => new CircularArc2d(G.T(start_, m), G.T(end_, m), m.Determinant < 0 ? -Bulge : Bulge);
    }

    public partial class Curve2dCollection : Collection<Curve2d>, IDisposable
    {
        public Curve2dCollection() { }
        public Curve2dCollection(Curve2d[] items) { foreach (var c in items) Add(c); }
        public new IEnumerator GetEnumerator() => ((IEnumerable)this).GetEnumerator();
        /// <summary>
        /// Dispose does nothing in this stub, since no native object stands behind the collection.
        /// </summary>
        public void Dispose() { }
    }

    public partial class Point2dCollection : Collection<Point2d>, IDisposable
    {
        public Point2dCollection() { }
        /// <summary>
        /// The capacity argument is ignored in this stub; the collection starts empty and grows on
        /// Add either way.
        /// </summary>
        public Point2dCollection(int capacity) { }
        public Point2dCollection(Point2d[] items) { foreach (var p in items) Add(p); }
        public new Point2dCollectionEnumerator GetEnumerator() => new Point2dCollectionEnumerator(this);
        public Point2d[] ToArray() { var a = new Point2d[Count]; CopyTo(a, 0); return a; }
        public void Dispose() { }
    }

    public sealed partial class Point2dCollectionEnumerator : IEnumerator<Point2d>
    {
        readonly IList<Point2d> l; int i = -1;
        internal Point2dCollectionEnumerator(IList<Point2d> list) { l = list; }
        public Point2d Current => l[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < l.Count;
        public void Reset() { i = -1; }
        public void Dispose() { }
    }

    public partial class Point3dCollection : Collection<Point3d>, IDisposable
    {
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] items) { foreach (var p in items) Add(p); }
        public new Point3dCollectionEnumerator GetEnumerator() => new Point3dCollectionEnumerator(this);
        public void Dispose() { }
    }

    public sealed partial class Point3dCollectionEnumerator : IEnumerator<Point3d>
    {
        readonly IList<Point3d> l; int i = -1;
        internal Point3dCollectionEnumerator(IList<Point3d> list) { l = list; }
        public Point3d Current => l[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < l.Count;
        public void Reset() { i = -1; }
        public void Dispose() { }
    }

    static partial class G
    {
        internal static string S(double d) => d.ToString("0.##########", CultureInfo.InvariantCulture);
        internal static Point2d T(Point2d p, Matrix3d m) { var q = new Point3d(p.X, p.Y, 0).TransformBy(m); return new Point2d(q.X, q.Y); }
    }
}
