/*
 * A clipped shape drawer whose outer ring is drawn as a part filled with copies of the segment
 * block. The base Draw then cuts the internal loops and wraps the result.
 */
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.services;

using _BlockTableRecord = ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;

namespace TORSATOR.SHP.Drawers.Components
{
    internal class SHP_ClippedMultiBlockShapeDrawer : SHP_ClippedShapeDrawer
    {
        protected _BlockTableRecord _segment;

        public SHP_ClippedMultiBlockShapeDrawer(DotSpatial.Data.Shape shape, _BlockTableRecord segment, Config cfg, ref _BlockTableRecord Space, ref Transaction tr) : 
            base(shape, cfg, ref Space, ref tr)
        {
            _segment = segment;
        }

        /// <summary>
        /// Called by the base Draw each time, so every Draw creates a fresh outer-ring drawer.
        /// </summary>
        protected override SHP_Drawer createExternalDrawer()
        {
            return new SHP_ClippedMultiBlockPartDrawer(ExternalLoop, config, _segment, ref space, ref tr);
        }
    }
}
