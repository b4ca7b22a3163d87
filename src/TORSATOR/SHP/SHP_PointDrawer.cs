/*
 * Draws a point part as a single database point at the part's first usable vertex, with database
 * defaults, and adds it to space.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;


namespace TORSATOR.SHP
{
	internal class SHP_PointDrawer : SHP_PositionDrawer
	{
		public SHP_PointDrawer(PartRange part, ref BlockTableRecord space, ref ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
			: base(part, ref space, ref tr)
		{ }

		public override void Draw()
		{
			DBPoint point = new DBPoint();
			point.SetDatabaseDefaults();
			point.Position = Position;
			Drawn = point;
			Add(point);
		}
	}
}
