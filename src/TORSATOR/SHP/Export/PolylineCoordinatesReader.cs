/*
 * Lists a polyline's vertices in index order as 3D GeoAPI coordinates, keeping Z, without
 * repeating the first vertex at the end.
 */
using ZwSoft.ZwCAD.DatabaseServices;

using GeoAPI.Geometries;

using System.Collections.Generic;

namespace TORSATOR.SHP.Export
{
  class PolylineCoordinatesReader : ICoordinatesReader
  {
  Polyline polyline;

  public PolylineCoordinatesReader(Polyline pline)
    {
    polyline = pline;
    }

  #region ICoordinatesReader implementation

  public List<Coordinate> Coordinates()
    {
      List<Coordinate> rs = new List<Coordinate>();

      for (int i = 0; i < polyline.NumberOfVertices; i++) 
        {
        var v = polyline.GetPoint3dAt(i);
        // Arc segments give only their end vertices; the curve between them is not sampled.
        rs.Add(new CoordinateZ(v.X, v.Y, v.Z));
        }

      return rs;
    }

  #endregion
  }
}
