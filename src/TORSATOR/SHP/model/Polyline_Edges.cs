/*
 * Linear feature for curves, reopening the curve through the transaction on each access.
 * Coordinates lists a polyline's vertices, or only the ends of any other curve, and ShpLinear
 * turns that list into the exported line.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.model
{
class ShpPolyLine : ShpLinear
{
  #region constructors

  public ShpPolyLine(ObjectId id, Transaction tr) : base(id, tr) { }

  #endregion

  public virtual Point3d Start
    {
    get
      {
      var Curve = Tr.GetObject(_id, OpenMode.ForRead) as Curve;
      return Curve.StartPoint;
      }
    }

  public virtual Point3d End
    {
    get
      {
      var Curve = Tr.GetObject(_id, OpenMode.ForRead) as Curve;
      return Curve.EndPoint;
      }
    }

  public virtual Point3d MidPoint
    {
    get
      {
      var Curve = Tr.GetObject(_id, OpenMode.ForRead) as Curve;
      double start_param = Curve.StartParam;
      double end_param = Curve.EndParam;

      // This is halfway in parameter space, not in length. On a polyline the parameter counts
      // vertices, so params 0..2 give vertex 1, whatever the segment lengths.
      double tparam = start_param + (end_param - start_param) * 0.5;

      return Curve.GetPointAtParameter(tparam);
      }
    }

  public virtual double TangentAngleAt(Point3d px)
    {
    var Curve = Tr.GetObject(_id, OpenMode.ForRead) as Curve;
    // The angle is measured from the tangent to the X axis, counterclockwise about Z; px must lie
    // on the curve.
    return Curve.GetFirstDerivative(px).GetAngleTo(Vector3d.XAxis, Vector3d.ZAxis);
    }

  public override Point3d Centroid()
    {
    var Curve = Tr.GetObject(_id, OpenMode.ForRead) as Curve;

    Point3d end = Curve.EndPoint;
    // Half the full length gives the point that splits the curve into equal lengths, unlike
    // MidPoint.
    double distance = Curve.GetDistAtPoint(end) * 0.5;
    return Curve.GetPointAtDist(distance);
    }

  internal override Point3dCollection Coordinates
    {
    get
      {
      // result collection
      Point3dCollection rs = new Point3dCollection();

      // get reference of series for коодинат
      Curve c = Tr.GetObject(_id, OpenMode.ForRead) as Curve;
      if (c == null) return null;

      // segmented lines
      if (c is Polyline)
        {
        Polyline polyline = c as Polyline;
        for (int i = 0; i < polyline.NumberOfVertices; i++)
          {
          Point3d p_i = polyline.GetPoint3dAt(i);
          rs.Add(p_i);
          }
        }

      // line
      else
        {
        // Lines, arcs and other curves reduce to their two endpoints, so an arc exports as its
        // chord.
        rs.Add(c.StartPoint);
        rs.Add(c.EndPoint);
        }

      return rs;
      }
    }
  }
}
