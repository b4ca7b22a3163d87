/*
 * Draws a polygon part as the base drawer's polyline and then closes it so the last vertex joins
 * the first; this relies on Drawn being a Polyline after base.Draw.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.Drawers.Components;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP
{
	internal class SHP_PolygonDrawer : SHP_PolylinePartDrawer
	{
		public SHP_PolygonDrawer(PartRange part, ref BlockTableRecord space, ref ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
			: base(part, ref space, ref tr) { }

		public override void Draw()
		{
			base.Draw();
			Polyline polyline = Drawn as Polyline;
			polyline.Closed = true;
		}
	}
}
