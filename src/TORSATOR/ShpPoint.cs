/*
 * Wraps a point entity read through the held transaction. It exposes the point as a
 * NetTopologySuite point for shapefile output and reports its position as the centroid.
 */
namespace TORSATOR
{
    using Db = ZwSoft.ZwCAD.DatabaseServices;
    using Geo = ZwSoft.ZwCAD.Geometry;

    internal class ShpPoint : ShpEntity
    {
        public ShpPoint(Db.ObjectId id, Db.Transaction tr) : base(id, tr)
        {
        }

        public override IGeometry feature
        {
            get
            {
                Db.DBPoint pt = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.DBPoint;
                // Only X and Y reach the exported geometry, while Centroid keeps the full 3D
                // position.
                return new NetTopologySuite.Geometries.Point(pt.Position.X, pt.Position.Y);
            }

        }

        public override Geo.Point3d Centroid()
        {
            return (Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.DBPoint).Position;

        }
    }
}
