/*
 * Draws a point part as a reference to the given block definition, inserted at the part's first
 * usable vertex, with database defaults applied before it is added to space.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP
{
	internal class SHP_PointAsBlockDrawer : TORSATOR.SHP.SHP_PositionDrawer
	{
		private ObjectId BlockTemplate; // block definition - reference

		public SHP_PointAsBlockDrawer(PartRange part, ObjectId def, ref BlockTableRecord space, ref ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
			: base(part, ref space, ref tr)
		{
			BlockTemplate = def;
		}

		public override void Draw()
		{
			BlockReference refe = new BlockReference(Position, BlockTemplate);
			refe.SetDatabaseDefaults();
			Drawn = refe;
			Add(refe);
		}
	}
}
