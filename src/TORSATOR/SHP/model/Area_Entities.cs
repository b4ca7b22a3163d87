/*
 * Export models for area features: blocks tagged as areas, and hatches. A block's geometry comes
 * from a polyline in its definition tagged as a hidden axis when one exists; otherwise coordinates
 * are collected from the whole entity. Hatches use their own reader. Marks are written and tested
 * through Tagged under the shared application name, so IsMarked only returns true for a block
 * after Mark has run on it.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;
using ZWLibrary.Decorators;

using TORSATOR.SHP.Drawers.Components;
using TORSATOR.Model.Geometry.services;

using NetTopologySuite.Geometries;
using DotSpatial.Data;
using GeoAPI.Geometries;

namespace TORSATOR.SHP.model
{
  internal class ShpAreaAsBlock : ShpEntity
  {
    #region constructors

    public ShpAreaAsBlock(ObjectId id, Transaction tr) : base(id, tr) { }

    #endregion

    #region marking

    internal static bool IsMarked(BlockReference block, Transaction tr)
    {
      var tag = new Tagged(AppName, tr);
      return tag.IsMarked(block, AreaMark);
    }

    internal static void Mark(Entity block, Transaction tr)
    {
      var tag = new Tagged(AppName, tr);

      // Mark the block entity itself as ShpArea
      var rs = tag.Mark(block, AreaMark);
    }

    #endregion

    public override Point3d Centroid()
    {
      // The centroid is the center of the block's extents box, not an area-weighted centroid, so
      // for an L-shaped area it can fall outside the shape.
      Entity entity = Tr.GetObject(_id, OpenMode.ForRead) as Entity;
 
      // get block's position
      return entity.GeomExtents.Center();
    }

    protected static string AreaMark = "Shp_Area";

    public override IGeometry feature
      {
      get
        {
        // mark for the hidden axis polyline    
        Polyline axis = SearchForAxis(_id, Tr);

        // has explicit axis ...
        if (axis != null) return new PolylineGeometryReader(axis).Geometry();

        // no; has not explicit axis; go to iterate block coordinates
          else return new AnyEntityCoordinatesReader(_id, Tr).Geometry();
        }
    }

    private Polyline SearchForAxis(ObjectId id, Transaction tr)
    {
      BlockReference block = tr.GetObject(id, OpenMode.ForRead) as BlockReference;
      if (block == null) return null;

      BlockTableRecord blocktable = tr.GetObject(block.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
      if (blocktable == null) return null;

      BlockTableRecordEnumerator i = blocktable.GetEnumerator();
      while (i.MoveNext())
        {
        // The class is checked on the ObjectId so that only polylines are opened. The first
        // polyline whose hidden-axis mark is set wins, and later marked ones are ignored.
        if (!i.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline))))
          continue;

        Polyline p = tr.GetObject(i.Current, OpenMode.ForRead) as Polyline;

        var axis = new SHP_HiddenAxis(p, tr);
        if (axis.IsMarked()) return p; 
        }

      return null;
    }
  }

  class ShpHatch : ShpPolygon
  {
  public ShpHatch(ObjectId id, Transaction tr) : base(id, tr) { }

  public override IGeometry feature { get { return new HatchGeomeryReader(hatch).Geometry(); } }

  /// <summary>
  /// Each access reopens the hatch through the transaction, so the object is valid only while Tr
  /// is.
  /// </summary>
  Hatch hatch { get { return Tr.GetObject(_id, OpenMode.ForRead) as Hatch; } }

  public override Point3d Centroid()
    {
    return ZWLibrary.ExtentsExtender.Center(hatch.GeometricExtents);
    }
  }
}
