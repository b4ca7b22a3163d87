/*
 * Builds one closed polyline for each template polyline. Each template's start Y gives the offset
 * size and side of its copy. Every kept copy's id goes into Items, and Drawn opens the first one.
 * Subclasses change how a copy is sketched, or the offset distance and direction.
 */
using System;
using System.Collections.Generic;

using DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Drawers.Components {
	class SHP_Polygons_AsSelectedPolylines : SHP_FormatedPolyLineDrawer  {

		/// <summary>
		/// These are the template polylines. Their start Y encodes the offset, and their properties
		/// are copied onto each result.
		/// </summary>
		private List<Polyline> formats;
		private ObjectIdCollection _items = new ObjectIdCollection();

		public SHP_Polygons_AsSelectedPolylines(
		PartRange part, List<Polyline> polylines,
		ref BlockTableRecord space, ref Transaction tr) : base(part, null, ref space, ref tr) {

			formats = polylines;

		}
		/// <summary>
		/// A null copy is skipped. Each kept copy is forced closed after its id is recorded.
		/// </summary>
		public override void Draw() {

			foreach (var org in this.formats) {

				Polyline clone = this.createClone(org);

				if (clone == null) continue;

				this.AllDrawns.Add(clone.ObjectId);

				clone.Closed = true;

			}

		}

		/// <summary>
		/// For a start Y of −1.5, the offset is 1.5 in direction −1. Offsets under 0.01 keep the
		/// sketch as it is. If offsetting yields no curves, the sketch is also kept. Otherwise the
		/// sketch is erased and only the first offset curve is added.
		/// </summary>
		protected virtual Polyline createClone(Polyline px) {
			Polyline sk = sketch();
			this.Format(sk, px);

			double offset = this.OffsetDistance(px);

			if(offset<0.01) {
				_items.Add(sk.ObjectId);
				return sk;
			}

			try {
				
				var curves = sk.GetOffsetCurves(offset * this.offsetDirectrion(px));

				if(curves.Count==0) {
					_items.Add(sk.ObjectId);
					return sk;
				}

				sk.Erase();

				Polyline ply = curves[0] as Polyline;
				
				this.Add(ply);
				this._items.Add(ply.ObjectId);

				return ply;
			}
			catch (System.Exception ex){
				// If offsetting throws after the sketch was erased, the sketch is unerased and
				// kept, so each template still yields one polyline.
				if (sk.IsErased) sk.Erase(false);
				_items.Add(sk.ObjectId);
				return sk;
			}
		}

		public override ObjectIdCollection Items { get => _items; }
		public override Entity Drawn {
			get {
				return tr.GetObject(this._items[0], OpenMode.ForRead) as Entity;
			}
		}

		/// <summary>
		/// The offset size is the absolute start Y of the template.
		/// </summary>
		protected virtual double OffsetDistance(Polyline px) {

			return Math.Abs(px.StartPoint.Y);
		}

		/// <summary>
		/// A positive Y offsets in the +1 direction. Zero or negative Y gives −1, though Y=0 never
		/// reaches this point.
		/// </summary>
		protected virtual double offsetDirectrion(Polyline px) {

			return (px.StartPoint.Y > 0) ? +1 : -1;
		}



	}
}
