using System;
using System.Linq;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Colors;

using ZWLibrary;
using ZWLibrary.Decorators;

using GeoAPI.Geometries;
using TORSATOR.SHP.Drawers.Components;
using DotSpatial.Data;
using TORSATOR.Model.Geometry.services;
using NetTopologySuite.Geometries;

namespace TORSATOR.SHP.model
{
  /// <summary>
  /// A linear feature drawn as a block reference whose definition contains an axis polyline.
  /// </summary>
  internal class ShpLineAsBlock : ShpLinear
  {
    #region constructors

    public ShpLineAsBlock(ObjectId id, Transaction tr) : base(id, tr) { }

    #endregion

    protected static string AxisMark = "Shp_Linear_Axis";
    protected static string LinearMark = "Shp_Linear";

    private Polyline Axis
      {
      get
        {
        // get block 
        var block = Tr.GetObject(_id, OpenMode.ForRead) as BlockReference;
        if (block == null) return null;

        // get definition table of block
        var blocktable = Tr.GetObject(block.BlockTableRecord,OpenMode.ForRead) as BlockTableRecord;

        // There is one bug in ZwSoft.ZwCAD.API 2022.07 CAD-version lower than 9.9
        // See https://forums.autodesk.com/t5/net/protonotsupportedexception-properties-and-methods-not-yet/td-p/4288390
        // The first element ( index 0) is not in QuickWatch of the BlockTableRecord.
        // The second element ( index 1) is in QuickWatch of the BlockTableRecord indeed.
        // So we have a problem with algorithm that iterate all elements by GetEnumarator()
        // for cad-version lower than 9.9 
        // This version of API has 'first-element' bug
        var id = blocktable.Cast<ObjectId>();

        // support api-2022.07 cvr8.x.
        // possible that CAD-block has only element 
        // -----------------------------------------------------
        // if the block contains only one element -
        // it can be axis. For example for vline block. 
        // we cannot validate it, unless we have complex algorithm,
        // that iterate all elements.
        if (id.Count() == 1)
          {
          // With a single entity, a polyline is taken as the axis without checking its mark, since
          // a block such as vline may hold nothing else.
          Polyline axis1 = Tr.GetObject(id.ElementAt(0), OpenMode.ForRead) as Polyline;
          if (axis1 != null) return axis1;
          }
        // -----------------------------------------------------

        // iterate all elements of block
        BlockTableRecordEnumerator i = blocktable.GetEnumerator();
        var tag = new Tagged(AppName, Tr);
        while (i.MoveNext())
          {
          var current = Tr.GetObject(i.Current, OpenMode.ForRead) as Polyline;
          // Only polylines marked through MarkAxis or recognized as SHP_HiddenAxis count as the
          // axis. The first match wins and other entities are ignored.
          if (tag.IsMarked(current, AxisMark)) return current;

          var axis2d = new SHP_HiddenAxis(current, Tr);
          if (axis2d.IsMarked()) return current;
          }
        return null;
        }
      }

    public static void MarkAxis(Entity ax, Transaction tr)
    {
      var tag = new Tagged(AppName, tr);
      tag.Mark(ax, AxisMark);
    }

    internal override Point3dCollection Coordinates
    {
      get
        {
        Polyline axis = Axis;
        // Returns null when the definition holds no recognizable axis, so callers must handle a
        // missing result.
        if (axis == null) return null;

        BlockReference block = Tr.GetObject(_id, OpenMode.ForRead) as BlockReference;

        // Axis vertices are in block-definition space, and BlockTransform maps them to world
        // space, including the insertion point, scale and rotation of the reference.
        Point3dCollection coordinates = axis.Coordinates3d();

        Matrix3d trnsformVertex = block.BlockTransform;

        Point3dCollection rs = new Point3dCollection();

        foreach (Point3d i in coordinates)
          {
          Point3d point_i = i.TransformBy(trnsformVertex);
          rs.Add(point_i);
          }

        return rs;
        }
    }

  #region marking

  internal static bool IsMarked(BlockReference block, Transaction tr)
    {
    var tag = new Tagged(AppName, tr);
    return tag.IsMarked(block, LinearMark);
    }

  internal static void Mark(BlockReference block, Transaction tr)
    {
    var tag = new Tagged(AppName, tr);

    // mark the block entity itself as ShpLinear
    var rs = tag.Mark(block, LinearMark);
    }

  #endregion
  }

  /// <summary>
  ///  New type of block that supports the feature of dynamic scaling. 
  /// </summary>
  internal class ShpLineAsDynamicBlock : ShpLinear
  {
    BlockReference Reference;

    #region constructors

    public ShpLineAsDynamicBlock(BlockReference Reference, Transaction tr) : base(Reference.ObjectId, tr) 
      {
      this.Reference = Reference;
      }

    #endregion

    /// <summary>
    /// This hides ShpLineAsBlock.LinearMark and is used as the XData application name that stores
    /// the length-parameter name.
    /// </summary>
    protected static string LinearMark = "Shp_Linear_LengthParameter";

    /// <summary>
    /// Get absolute coordinate for linear-feature
    /// </summary>
    internal override Point3dCollection Coordinates
      {
      get
        {
        Point3dCollection rs = new Point3dCollection();

        // absolute coordinates for start point
        rs.Add(Reference.Position); 

        // rotation angle
        double rotation = Reference.Rotation;

        // direction vector with rotation angle
        Vector3d direction = Vector3d.XAxis.RotateBy(rotation, Vector3d.ZAxis);

        // multiplied vector
        Vector3d vector = direction * Lenght;

        // absolute coordinates for endpoint
        Point3d end = Reference.Position + vector;

        rs.Add(end);
        
        // There are always exactly two points, start and end.
        return rs;
        }
    }

    /// <summary>
    /// Input length for linear segment
    /// </summary>
    public double Lenght
      {
      get
        {
        string lparam = ReadLengthParameterName();

        DynamicBlockReferencePropertyCollection rs = Reference.DynamicBlockReferencePropertyCollection;
        foreach (DynamicBlockReferenceProperty i in rs)
          {
          // The name match ignores case. If nothing matches, the length is 0.0.
          if (String.Compare(i.PropertyName, lparam, StringComparison.InvariantCultureIgnoreCase) == 0)
            return (double)i.Value;
          }
        return 0.0;
        }
      }

    /// <summary>
    /// Output length for linear-segment for manipulation by length-parameter that was named by LengthParameter.
    /// </summary>
    /// <param name="length"></param>
    internal void EvaluateLength(double length)
    {
      string lparam = ReadLengthParameterName();
      // Without a stored parameter name, the reference is left unchanged.
      if (String.IsNullOrEmpty(lparam)) return;

      DynamicBlockReferencePropertyCollection rs = Reference.DynamicBlockReferencePropertyCollection;
      foreach (DynamicBlockReferenceProperty i in rs)
      {
        // Every property matching the name is set, not just the first.
        if (String.Compare(i.PropertyName, lparam, StringComparison.InvariantCultureIgnoreCase) == 0)
          i.Value = length;
      }
    }

    /// <summary>
    /// Read from Xdata name of length-parameter for dynamic block 
    /// that describes linear-feature
    /// </summary>
    /// <returns>name of length-paramater in DB for dynamic block to evaluate line-segment</returns>
    private string ReadLengthParameterName()
    {
      ResultBuffer rb = XData.Get(Reference, LinearMark);
      if (rb == null) return "";

      var t = rb.GetEnumerator();
      if (t == null) return "";

      // The first entry is the registered application name written first by
      // SaveLengthParameterName, so it is skipped and the second entry holds the parameter name. A
      // missing entry leaves the result empty.
      t.MoveNext();
      string rs = "";
      if (t.MoveNext()) rs = t.Current.Value.ToString();
      
      rb.Dispose();
      return rs;
    }

    /// <summary>
    /// Save in Xdata name of length-parameter for dynamic block 
    /// that describes linear-feature
    /// </summary>
    internal void SaveLengthParameterName(string lparam)
    {
      ResultBuffer rb = new ResultBuffer();
      // This order is required: ReadLengthParameterName skips the first value and reads the second
      // as the name.
      rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, LinearMark));
      rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, lparam));

      XData.Save(Reference, rb, LinearMark, Tr);
    }
  }
}
