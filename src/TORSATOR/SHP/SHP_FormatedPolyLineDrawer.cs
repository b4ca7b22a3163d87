/*
 * Draws a polyline part and copies display properties onto it from the first polyline found in a
 * template block definition, then records the drawn id in AllDrawns. With no template, or no
 * polyline in it, the polyline keeps its default properties.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers.Components;
using ZWLibrary.Decorators;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
namespace TORSATOR.SHP
{
	internal class SHP_FormatedPolyLineDrawer : SHP_PolylinePartDrawer
	{
		protected BlockTableRecord shpformat;
		public ObjectIdCollection AllDrawns;
		public SHP_FormatedPolyLineDrawer(PartRange part, BlockTableRecord format, ref BlockTableRecord space, ref Transaction tr)
			: base(part, ref space, ref tr)
		{
			shpformat = format;
			AllDrawns = new ObjectIdCollection();
		}

		public override void Draw()
		{
			base.Draw();
			format(Drawn as Polyline);
			AllDrawns.Add(Drawn.ObjectId);
		}
		private void format(Polyline polyline)
		{
			if (shpformat == null) return;
			if (polyline == null) return;
			Format(polyline, origin);
		}
		protected virtual void Format(Polyline polyline, Polyline org)
		{
			if (org == null)
				return;
			PropertiesClone.Format(polyline, org);
		}
		private Polyline origin
		{
			get
			{
				// Walks the template in stored order and opens the first Polyline-derived entity
				// for read; returns null when there is none.
				var refE = shpformat.GetEnumerator();
				while (refE.MoveNext())
				{
					if (refE.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline))))
						return tr.GetObject(refE.Current, OpenMode.ForRead) as Polyline;
				}
				return null;
			}
		}
	}
}
