using ZWLibrary;
using ZWLibrary.Decorators;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Hidden axis, not visible, tagged with application and mark
    /// </summary>
    class SHP_HiddenAxis 
    {
        //Polyline itself
        Entity edge;
        /// <summary>
        /// Changing these names stops IsMarked from recognising axes tagged earlier.
        /// </summary>
        public static string MARKNAME = "TORSATOR_SHP";
        public static string MARK = "SHP_PART_AXIS";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="edge">Polyline</param>
        /// <param name="tr">Transaction</param>
        public SHP_HiddenAxis(Entity edge, Transaction tr)
        {
            this.edge = edge;
            this.tr = tr;
        }

        /// <summary>
        /// Makes entity hidden, not printable
        /// </summary>
        internal void Format()
        {
            edge.ColorIndex = 3; //green
            // Hidden after coloring so it never shows or prints.
            edge.Visible = false;

            Tagged mark = new Tagged(MARKNAME, tr);
            // The result of marking is discarded.
            var _ = mark.Mark(edge, MARK);
        }

        Transaction tr;

        /// <summary>
        /// Check tag
        /// </summary>
        /// <returns></returns>
        public bool IsMarked()
        {
            // Must use the same names as Format, or tagged axes are not found.
            Tagged mark = new Tagged(MARKNAME, tr);
            return mark.IsMarked(edge, MARK);
        }
    }
}
