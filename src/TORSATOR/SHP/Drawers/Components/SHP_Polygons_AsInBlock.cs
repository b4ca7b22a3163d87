using DotSpatial.Data;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Draw SHP_Part as format block reference by offseting outline of format
    /// to as polylines as format contains and set them to block
    /// 
    /// Each drawn polyline is closed
    /// </summary>
    class SHP_Polygons_AsInBlock : SHP_Contours_AsInBlock
    {
        public SHP_Polygons_AsInBlock(PartRange part, BlockTableRecord format, ref BlockTableRecord space,  BlockReference drawnReference,ref Transaction tr) : base(part, format, ref space, drawnReference, ref tr)
        {
        }

        public override void Draw()
        {
            base.Draw();
            // The main drawn polyline is closed here. Each clone is closed in createClone.
            if (Drawn is Polyline p) p.Closed = true;
        }

        protected override Polyline createClone(Polyline px)
        {
           
            var clone = base.createClone(px);
            clone.Closed = true;
            return clone;
        }
    }
}
