/*
 * Draws a road feature from a plain, hidden axis polyline, then formats it as lanes with the
 * road's own symbol block as the style sample. A lane count of 1 formats a copy of the axis. Any
 * other count draws two lanes offset by half the configured WIDTH to either side and erases the
 * axis.
 */
using DotSpatial.Data;
using System.Collections.Generic;
using System.Data;
using TORSATOR.SHP.Drawers.Components;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;
namespace TORSATOR.SHP.Drawers.BDOT10k
{
    class SHP_BDOT10k_road_drawer : SHP_BDOT10k_linear_drawer
	{
        string NumLanesAttribute;
		protected List<SHP_FormatedPolyLineDrawer> LaneDrawers = new List<SHP_FormatedPolyLineDrawer>();

        public SHP_BDOT10k_road_drawer(
			PartRange part, Shape shape, string numLanesAttribute, DataTable dataTable, 
			BlockTableRecord def, ref BlockTableRecord space, ref Transaction tr)
            : base(part, shape, dataTable, def, ref space, ref tr)
        {
            NumLanesAttribute = numLanesAttribute;
        }

        protected override void define()
        {
            sketch();
            format();
        }

        private void sketch()
        {
            drawLinear();
        }

		protected override bool needToHideAxis => true;

		protected override void initLinearDrawer()
        {
            _polylineDrawer = new SHP_PolylinePartDrawer(_part, ref drawn, ref tr);
        }

        private void format()
        {
            int num = NumerOfLanes;
			if (num == 1)
			{
				// The clone is formatted as the only lane, and the hidden axis stays in the block.
				Polyline copy = (_polylineDrawer.Drawn.Clone() as Polyline);
				FormatLane(copy);
			}
			else {

				// For example, WIDTH 7 gives lanes 3.5 either side of the axis. A count of 3 or 0
				// also takes this branch.
				double lanesDistance = LanesDistance*0.5;


                // Below 0.01 no lanes are drawn and only the hidden axis remains.
                if (lanesDistance < 0.01) return;
            
                offset(lanesDistance);
                offset(-lanesDistance);
                _polylineDrawer.Drawn.Erase();

			}

        }

        protected virtual void FormatLane(Polyline polyline)
        {
            SHP_Format_Polyline_AsInBlock format = new SHP_Format_Polyline_AsInBlock(polyline, _part, origin, ref drawn, ref tr);
            format.Draw();
            LaneDrawers.Add(format);
        }

        private double LanesDistance => Width();


        private double Width()
        {
            return config.AsDouble("WIDTH",0);
        }

        private void offset(double lanesDistance)
        {
            Polyline axis = _polylineDrawer.Drawn as Polyline;
            // Only the first offset curve is used. When offsetting yields none, that side gets no
            // lane.
            DBObjectCollection offsetPolylines = axis.GetOffsetCurves(lanesDistance);
            if (offsetPolylines.Count == 0) return;

            Polyline lane = offsetPolylines[0] as Polyline;
			Add(lane);
            FormatLane(lane);

            // The raw offset curve is erased after FormatLane has drawn from it.
            lane.Erase();
        }



        private int NumerOfLanes
        {
            get
            {
                // Any failure falls back to one lane, such as a missing column (index -1), a null
                // value or non-integer text.
                try
                {
                    var index = IndexOf(NumLanesAttribute);
                    var val = shape.Attributes[index].ToString();
                    return int.Parse(val);
                }
                catch { return 1; }
            }
        }
    }
}
