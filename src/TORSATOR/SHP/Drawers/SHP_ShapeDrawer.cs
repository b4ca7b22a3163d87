/*
 * Base for drawers of a whole shape. The config is assigned after the base constructor, which
 * takes only the space and transaction.
 */
using DotSpatial.Data;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers
{
    internal abstract class SHP_ShapeDrawer : SHP_Drawer
    {
        protected Shape _shape;

        public SHP_ShapeDrawer(Shape shape, Config cfg, ref BlockTableRecord Space, ref Transaction tr) :
            base(ref Space, ref tr)
        {
            _shape = shape;
            config = cfg;
        }
    }
}
