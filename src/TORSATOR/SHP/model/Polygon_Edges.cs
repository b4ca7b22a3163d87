/*
 * Polygon feature for polylines: the geometry comes from a generic entity coordinate reader, while
 * Coordinates and Centroid open the object as a Polyline and read its vertices and extents.
 */
using System.Linq;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using GeoAPI.Geometries;
using TORSATOR.Model.Geometry.services;
using NetTopologySuite.Geometries;

namespace TORSATOR.SHP.model
{
// Multi sides polygons; polylines from BDOT500/CAD; for example #msp8
internal class ShpPolygon : ShpEntity
{
  #region constructors

  public ShpPolygon(ObjectId id, Transaction tr) : base(id, tr) { }

  #endregion

  public override IGeometry feature
  {
    get
      {
      return new AnyEntityCoordinatesReader(_id, Tr).Geometry();
      }
  }

  internal override Point3dCollection Coordinates
    {
    get
      {
      Polyline LWP = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;

      Point3dCollection coordinates = new Point3dCollection();
      // Vertices come in index order with no closing repeat of the first, and bulged segments give
      // only their end vertices.
      for (int i = 0; i < LWP.NumberOfVertices; i++)
        {
        Point3d p_i = LWP.GetPoint3dAt(i);
        coordinates.Add(p_i);
        }
      return coordinates;
      }
    }

  public override Point3d Centroid()
  {
    Polyline LWP = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;

    // get polyline's extents
    ZwSoft.ZwCAD.DatabaseServices.Extents3d extent = LWP.GeometricExtents;

    // This is the midpoint of the bounding box: extents (0,0)-(10,4) give (5,2), which may lie
    // outside a concave outline.
    return extent.MinPoint + (extent.MaxPoint - extent.MinPoint) / 2;
  }

  }
}
