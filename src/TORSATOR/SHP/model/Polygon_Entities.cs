/*
 * Approximates a circle as a polygon: Coordinates samples points at equal arc lengths, and the
 * feature getter closes them into a ring. Centroid uses the exact circle center.
 */
using System.Collections.Generic;
using System.Linq;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using TORSATOR.Model.Geometry.services;

using GeoAPI.Geometries;
using NetTopologySuite.Geometries;

using DotSpatial.Data;

namespace TORSATOR.SHP.model
{
class ShpCircle : ShpPolygon
{
  /// <summary>
  /// Number of samples around the circumference; every ring vertex lies on the circle, so the
  /// polygon is inscribed.
  /// </summary>
  int PRECISION = 36;

  public ShpCircle(ObjectId id, Transaction tr) : base(id, tr) {}

  public override IGeometry feature
  {
    get 
     {
        // get coordinates om polygon
        List<Coordinate> coordinates = new List<Coordinate>();
        Point3dCollection c = Coordinates;

        foreach (Point3d i in c)
        {
          coordinates.Add(new CoordinateZ(i.X, i.Y, i.Z));
        }

        // add closed point - first point
        coordinates.Add(new CoordinateZ(c[0].X, c[0].Y, c[0].Z));

        return new Polygon(new LinearRing(coordinates.ToArray()));
     }
  }

  private Circle circle { get { return Tr.GetObject(_id, OpenMode.ForRead) as Circle; } }

  internal override Point3dCollection Coordinates
    {
    get
      {
      Circle p = circle;

      double start_param = 0.0;
      double end_param = p.GetDistanceAtParameter(p.EndParam);

      double step = end_param / PRECISION;

      Point3dCollection rs = new Point3dCollection();
      // The half-step margin stops float drift from adding a final sample that repeats the start.
      // A circumference of 36 gives step 1 and distances 0 to 35; 36 fails 36 < 35.5, giving 36
      // points.
      while (start_param < end_param - step / 2)
        {
        Point3d point_i = p.GetPointAtDist(start_param);
        rs.Add(point_i);
        start_param += step;
        }
      return rs;

      }
    }

  public override Point3d Centroid()
  {
    return circle.Center;
  }
}

}
