/*
 * A clipped shape drawer whose outer ring is drawn by a raster part drawer built from the segment
 * string. The base Draw handles the holes and the wrapping.
 */
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using _BlockTableRecord = ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;

namespace TORSATOR.SHP.Drawers.Components
{
    class SHP_ClippedMultiRasterShapeDrawer : SHP_ClippedShapeDrawer
    {
        protected string _segment;

        public SHP_ClippedMultiRasterShapeDrawer(DotSpatial.Data.Shape shape, string segment, Config cfg, ref _BlockTableRecord Space, ref Transaction tr) :
            base(shape, cfg, ref Space, ref tr)
        {
            _segment = segment;
        }

        protected override SHP_Drawer createExternalDrawer()
        {
            return new SHP_ClippedRasterPartDrawer(ExternalLoop, config, _segment, ref space, ref tr);
        }
    }
}
