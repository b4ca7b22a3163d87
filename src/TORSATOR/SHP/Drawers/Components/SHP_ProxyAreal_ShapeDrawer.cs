/*
 * Draws only the outer ring of a shape as a plain polygon, with no holes, block wrapper or axis.
 */
using Library;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Drawers.Components
{
    class SHP_ProxyAreal_ShapeDrawer : SHP_ClippedShapeDrawer
    {
        SHP_Drawer _externalLoopDrawer;

        public SHP_ProxyAreal_ShapeDrawer(DotSpatial.Data.Shape shape, string segment, Config cfg, ref BlockTableRecord Space, 
            ref Transaction tr) : 
            base(shape, cfg, ref Space, ref tr)
        {
        }

        protected override SHP_Drawer createExternalDrawer()
        {
            return new SHP_PolygonDrawer(ExternalLoop, ref space, ref tr);
        }

        public override void Draw()
        {
            _externalLoopDrawer = createExternalDrawer();
            _externalLoopDrawer.Draw();
        }

        /// <summary>
        /// Refers to the drawer created in Draw, so it is null before Draw runs.
        /// </summary>
        public override Entity Drawn => _externalLoopDrawer.Drawn;
    }
}
