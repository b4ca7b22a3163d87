/*
 * Base for linear features: subclasses supply Coordinates, and the feature getter turns them, Z
 * included, into a NetTopologySuite LineString.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using GeoAPI.Geometries;
using NetTopologySuite.Geometries;


namespace TORSATOR.SHP.model
{
  internal abstract class ShpLinear : ShpEntity
  {
  public ShpLinear(ObjectId id, Transaction tr) : base(id, tr) { }

  public override IGeometry feature 
  {
    get 
      {
      // create line sting
      Point3dCollection c = Coordinates;
      // A null coordinate set, such as a block with no axis, yields a null feature rather than a
      // geometry.
      if (c == null) return null;
      Coordinate[] seq = new Coordinate[c.Count];

      for (int i = 0; i < c.Count; i++)
      {
        Point3d pi = c[i];
        seq[i] = new CoordinateZ(pi.X, pi.Y, pi.Z);
      }

      return new LineString(seq);
      }
  }
  }
}
