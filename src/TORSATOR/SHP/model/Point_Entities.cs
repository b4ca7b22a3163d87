/*
 * Exports a block reference as a point feature at its insertion point, which also serves as the
 * centroid; block contents, scale and rotation play no part.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;
using ZWLibrary.Decorators;

using GeoAPI.Geometries;
using DotSpatial.Data;
using NetTopologySuite.Geometries;

namespace TORSATOR.SHP.model
{
public class ShpPointAsBlock : ShpEntity
{
  #region constructors

  public ShpPointAsBlock(ObjectId id, Transaction tr) : base(id, tr) { }

  #endregion

  public override IGeometry feature
    {
    get
      {
      // get geomtry parameters
      BlockReference bld = Tr.GetObject(_id, OpenMode.ForRead) as BlockReference;

      var p = new Vertex { X = bld.Position.X, Y = bld.Position.Y };

      // Only X and Y go into the feature, so the insertion point's elevation is lost.
      return new Point(bld.Position.X, bld.Position.Y);
      }
    }

  public override Point3d Centroid()
  {
    BlockReference bld = Tr.GetObject(_id, OpenMode.ForRead) as BlockReference;

    return bld.Position;
  }
}
}
