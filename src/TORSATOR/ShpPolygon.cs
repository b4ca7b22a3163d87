/*
 * Wraps a lightweight polyline opened through the held transaction and exposes it as a
 * NetTopologySuite polygon with a single outer ring for shapefile export. Coordinates returns the
 * raw vertices without a closing point. The centroid is the centre of the bounding box, not of the
 * area.
 */
namespace TORSATOR
{
    using Db = ZwSoft.ZwCAD.DatabaseServices;
    using Geo = ZwSoft.ZwCAD.Geometry;
    using GeoAPI.Geometries;
    using NTS = NetTopologySuite.Geometries;
    using System.Linq;
    using System.Collections.Generic;

    internal class ShpPolygon : ShpEntity
    {  
        public ShpPolygon(Db.ObjectId id, Db.Transaction tr) : base(id, tr)
        {
        }

        public override IGeometry feature
        {
            get
            {
                Db.Polyline polyline = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Polyline;
                List<Coordinate> _coordinates = new List<Coordinate>();
                for (int i = 0; i < polyline.NumberOfVertices; i++)
                {
                    Geo.Point3d pt = polyline.GetPoint3dAt(i);
                    _coordinates.Add(new CoordinateZ(pt.X, pt.Y, pt.Z));
                }
                // A linear ring needs its first and last coordinates to be equal. A closed
                // polyline does not store that repeated point, so a copy of the first vertex is
                // appended unless the two ends already lie within 0.0001 of each other.
                if (polyline.Closed && _coordinates[0].Distance(_coordinates.Last()) > 0.0001)
                {
                    _coordinates.Add(new Coordinate(_coordinates[0]));
                }
                return new NTS.Polygon(new NTS.LinearRing(_coordinates.ToArray()));
            }
        }

        internal override Geo.Point3dCollection Coordinates
        {
            get
            {
                Db.Polyline polyline = Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Polyline;
                Geo.Point3dCollection _coordinates = new Geo.Point3dCollection();
                for (int i = 0; i < polyline.NumberOfVertices; i++)
                {
                    Geo.Point3d pt = polyline.GetPoint3dAt(i);
                    _coordinates.Add(pt);
                }              
                return _coordinates;
            }
        }

        public override Geo.Point3d Centroid()
        {
            Db.Extents3d extents = (Tr.GetObject(_id, Db.OpenMode.ForRead) as Db.Polyline).GeometricExtents;
            // This is the midpoint of the extents: for example, min (0,0) and max (10,4) give
            // (5,2). For an L-shaped outline this point can fall outside the area.
            return extents.MinPoint + ((extents.MaxPoint - extents.MinPoint) / 2.0);
        }
    }
}
