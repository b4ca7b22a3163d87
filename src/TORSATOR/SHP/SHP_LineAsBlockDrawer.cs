/*
 * Abstract base for drawers that represent a line shape through a block: it keeps the template
 * block definition and the source shape for subclasses, and marks each entity it adds as a
 * line-as-block reference.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.model;
using ZwSoft.ZwCAD.DatabaseServices;
namespace TORSATOR.SHP
{
	internal abstract class SHP_LineAsBlockDrawer : SHP_PartDrawer
	{
		protected BlockTableRecord drawn;
		protected BlockTableRecord origin;
		protected DotSpatial.Data.Shape shape;
		public SHP_LineAsBlockDrawer(PartRange part, DotSpatial.Data.Shape shape, BlockTableRecord def, ref BlockTableRecord space, ref Transaction tr)
			 : base(part, null, ref space, ref tr)
		{
			origin = def;
			this.shape = shape;
		}

		protected override void Add(Entity entity)
		{
			base.Add(entity);
			ShpLineAsBlock.Mark(entity as BlockReference, tr);
		}
	}
}
