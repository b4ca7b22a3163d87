/*
 * Turns a shapefile part into a lightweight polyline. The vertices keep their order, and every
 * vertex has zero bulge and zero width. The polyline is added to the space and becomes both the
 * stored polyline and Drawn. It is left open.
 */
using System.Linq;

using DotSpatial.Data;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Drawers.Components {
	class SHP_PolylinePartDrawer : SHP_PartDrawer {

		protected Polyline polyline;

		public SHP_PolylinePartDrawer(PartRange part,
		ref BlockTableRecord space, ref Transaction tr) : base(part,null, ref space, ref tr) {


		}

		public override void Draw() {

			polyline = sketch();
			this.Drawn = polyline;
		}

		/// <summary>
		/// Only X and Y are used, so Z values from the shapefile are dropped.
		/// </summary>
		protected virtual Polyline sketch() {
			Polyline sk = new Polyline();

			for (int vi = 0; vi < this._part.NumVertices; vi++) {
				Vertex vx = _part.ElementAt(vi);
				sk.AddVertexAt(vi, new Point2d(vx.X, vx.Y), 0.0, 0.0, 0.0);
			}

			Add(sk);
			return sk;
		}
	}
}
