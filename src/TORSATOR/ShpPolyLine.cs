/*
 * Wraps a curve entity and exposes it as a NetTopologySuite line string for shapefile export,
 * along with its start, end, midpoint, tangent angle and centroid. Coordinates supplies the vertex
 * list that feature converts. Every member reopens the object read-only through the held
 * transaction on each access, so the transaction must stay open while any of them is used.
 */
namespace TORSATOR
{
    using Db = ZwSoft.ZwCAD.DatabaseServices;
    using Geo = ZwSoft.ZwCAD.Geometry;
    using GeoAPI.Geometries;
    using NTS = NetTopologySuite.Geometries;

    internal class ShpPolyLine : ShpEntity
    {
        public ShpPolyLine(Db.ObjectId id, Db.Transaction tr) : base(id, tr)
        {
        }

        public override IGeometry feature
        {
            get
            {
                Geo.Point3dCollection _coordinates = Coordinates;
                Coordinate[] coordinates = new Coordinate[_coordinates.Count];
                for (int i = 0; i < _coordinates.Count; i++)
                {
                    Geo.Point3d pt = _coordinates[i];
                    // Each vertex keeps its Z value in the line string.
                    coordinates[i] = new CoordinateZ(pt.X, pt.Y, pt.Z);
                }            

                return new NTS.LineString(coordinates);
            }
        }

        public virtual Geo.Point3d Start {
            get
            {
                return (Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Curve).StartPoint;
            }
        }

        public virtual Geo.Point3d End
        {
            get
            {
                return (Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Curve).EndPoint;
            }
        }

        public virtual Geo.Point3d MidPoint {
            get
            {
                // This is halfway in parameter space, not in length: a polyline with three
                // vertices has parameters 0 to 2, so it returns the second vertex even when the
                // segments differ in length.
                Db.Curve curve = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Curve;
                double start = curve.StartParam;
                double end = curve.EndParam;
                double param = start + ((end - start) * 0.5);
                return curve.GetPointAtParameter(param);
            }
        }

        public virtual double TangentAngleAt(Geo.Point3d px)
        {
            Db.Curve curve = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Curve;
            // The derivative at px gives the tangent direction, and its angle to the X axis is
            // measured about the Z axis in radians.
            return curve.GetFirstDerivative(px).GetAngleTo(Geo.Vector3d.XAxis, Geo.Vector3d.ZAxis);
        }

        public override Geo.Point3d Centroid()
        {
            Db.Curve curve = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Curve;
            Geo.Point3d _end = curve.EndPoint;
            // The distance at the end point is the full curve length, so a curve 10 units long
            // yields the point 5 units along it.
            double dist = curve.GetDistAtPoint(_end) * 0.5;
            return curve.GetPointAtDist(dist);
        }

        internal override Geo.Point3dCollection Coordinates
        {
            get
            {
                Geo.Point3dCollection _coordinates = new Geo.Point3dCollection();
                Db.Curve curve = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Curve;
                // Objects that are not curves give no coordinates.
                if (curve == null) 
                    return null;               

                if(curve is Db.Polyline)
                {
                    Db.Polyline polyline = curve as Db.Polyline;
                    for (int i = 0; i < polyline.NumberOfVertices; i++)
                    {
                        Geo.Point3d pt = polyline.GetPoint3dAt(i);
                        _coordinates.Add(pt);
                    }                    
                }
                else
                {
                    // Other curves, such as lines or arcs, contribute only their two end points,
                    // so an arc becomes a straight chord.
                    _coordinates.Add(curve.StartPoint);
                    _coordinates.Add(curve.EndPoint);
                }

                return _coordinates;
            }
        }
    }
}
