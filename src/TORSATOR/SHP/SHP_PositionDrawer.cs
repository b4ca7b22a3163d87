/*
 * Base for drawers that place one object at a single position taken from a shape part, with no
 * template passed to the part drawer.
 */
using System.Linq;
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP
{
	internal abstract class SHP_PositionDrawer : SHP_PartDrawer
	{
		public SHP_PositionDrawer(PartRange part, ref BlockTableRecord space, ref ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
			: base(part, null, ref space, ref tr)
		{ }

		protected Point3d Position
		{
			get
			{
				// Scans the vertices in order and returns the first one whose X is not infinite,
				// flattened to Z = 0; a part with no such vertex yields the origin.
				int i = 0;
				while (i < _part.NumVertices)
				{
					Vertex point = _part.ElementAt(i);
					if (double.IsInfinity(point.X)
						|| double.IsInfinity(point.X)) { }
					else
						return new Point3d(point.X, point.Y, 0.0);
					++i;
				}
				return Point3d.Origin;
			}
		}
	}
}
