/*
 * Formats one axis polyline by cloning it into the space. The inherited contour logic then formats
 * and offsets that clone using the template block. Drawn is the clone.
 */
using DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Drawers.Components {
	class SHP_Format_Polyline_AsInBlock : SHP_Contours_AsInBlock {

		private Polyline axis;
		private Polyline clone;
		/// <summary>
		/// The short form passes a null config through to the full constructor.
		/// </summary>
		internal SHP_Format_Polyline_AsInBlock
		(Polyline ax, PartRange part, BlockTableRecord format,
		ref BlockTableRecord space, ref Transaction tr) : this(ax, part, format, null,
			ref space, ref tr) { }
		internal SHP_Format_Polyline_AsInBlock
		(Polyline ax, PartRange part, BlockTableRecord format, Library.Config cfg,
		ref BlockTableRecord space, ref Transaction tr) : base(part,format,
			ref space, null, ref tr) {

			axis = ax;
			config = cfg;
		}

		/// <summary>
		/// Cloning keeps the source axis untouched; the base class then formats and offsets the
		/// copy.
		/// </summary>
		protected override Polyline sketch() {

			clone = axis.Clone() as Polyline;
			Add(clone);

			return clone;
		}

		public override Entity Drawn { get =>  clone; }
	}
}
