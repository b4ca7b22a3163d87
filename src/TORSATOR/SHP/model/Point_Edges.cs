/*
 * Wraps a drawing point for export: its position becomes a 2D NetTopologySuite point and also
 * serves directly as the centroid.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using GeoAPI.Geometries;
using DotSpatial.Data;
using NetTopologySuite.Geometries;

namespace TORSATOR.SHP.model
{
internal class ShpPoint : ShpEntity
{
  #region constructors

  public ShpPoint(ObjectId id, Transaction tr) : base(id, tr) { }

  #endregion

  public override IGeometry feature
    {
    get
      {
      // get geomtry parameters
      DBPoint p = Tr.GetObject(_id, OpenMode.ForRead) as DBPoint;

      var vtx = new Vertex { X = p.Position.X, Y = p.Position.Y };

      // Z is dropped here, while Centroid still returns the full 3D position.
      return new Point(p.Position.X, p.Position.Y);
      }
    }

  public override Point3d Centroid()
  {
    DBPoint p = Tr.GetObject(_id, OpenMode.ForRead) as DBPoint;
    return p.Position;
  }
  }
}
