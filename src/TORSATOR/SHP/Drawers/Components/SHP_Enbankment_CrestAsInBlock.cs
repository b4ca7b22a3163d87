using TORSATOR.SHP.model;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    //When rendering SHP_Part as dynamic block
    //crest and rim not renders as anonymous block
    //so each drawn element is inserted as a line of block format
    //and recorded as a part of golbal anonymous block

    class SHP_Enbankment_CrestAsInBlock : SHP_Format_Polyline_AsInBlock
    {
        double CrestWidth;

        internal SHP_Enbankment_CrestAsInBlock(Polyline ax, DotSpatial.Data.PartRange part, BlockTableRecord format, double crestWidth, ref BlockTableRecord space, ref Transaction tr) : base(ax, part, format, ref space, ref tr)
        {
            CrestWidth = crestWidth;
        }

        protected override double OffsetDistance(Polyline px)
        {
            // Each crest edge lies half the width from the axis, e.g. width 6 gives 3; widths up
            // to 0.002 use the format polyline's offset.
            double up = CrestWidth * 0.5;
            if (up > 0.001)
                return up;
            else
                return base.OffsetDistance(px);
        }
    }
}
