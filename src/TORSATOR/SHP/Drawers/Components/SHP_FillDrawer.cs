using DotSpatial.Data;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Base class for drawers filling a contour
    /// </summary>
    abstract class SHP_FillDrawer : SHP_PartDrawer
    {
        //Contour to be filled
        public Entity Contour;

        /// <summary>
        /// Contour must be set before Draw; the cluster drawers pass a null part.
        /// </summary>
        public SHP_FillDrawer(Config config, PartRange part, ref BlockTableRecord space, ref Transaction tr) : base(part, config, ref space, ref tr)
        {
        }
    }
}
