/*
 * Base for drawers of one shape part, storing the PartRange beside the config, space and
 * transaction passed to SHP_Drawer.
 */
using DotSpatial.Data;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers
{
    public abstract class SHP_PartDrawer : SHP_Drawer
    {
        protected PartRange _part;

        public SHP_PartDrawer(PartRange part, Config config, ref BlockTableRecord space, ref Transaction tr) : base(config, ref space, ref tr)
        {
            _part = part;
        }
    }
}
