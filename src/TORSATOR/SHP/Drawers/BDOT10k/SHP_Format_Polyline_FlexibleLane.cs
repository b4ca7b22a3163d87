/*
 * Formats a lane from template polylines so that the lines fit a symbol width supplied at run
 * time. Offset lines are placed so their outer edges meet the symbol edge. The centre template
 * line is widened to fill the space between the contour lines.
 */
using System;

using DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;

using TORSATOR.SHP.Drawers.Components;

using ZWLibrary;
using ZWLibrary.Decorators;
using ZWLibrary.services;

namespace TORSATOR.SHP.Drawers.BDOT10k {
	class SHP_Format_Polyline_FlexibleLane : SHP_Format_Polyline_AsInBlock {

		/// <summary>
		/// This is queried each time the width is needed, so expression-based widths are evaluated
		/// on each use.
		/// </summary>
		SHP_BDOT10k_SymbolWidthProvider symbolWidth;
		internal SHP_Format_Polyline_FlexibleLane(Polyline ax, SHP_BDOT10k_SymbolWidthProvider width, PartRange part, BlockTableRecord format,

		ref BlockTableRecord space, ref Transaction tr) : base(ax,part,format,
			ref space, ref tr) {
			this.symbolWidth = width;
		}
		/// <summary>
		/// A base distance near zero means a centre line, and it stays unshifted. Otherwise, a
		/// width of 6 and a template width of 0.5 give an offset of 3 − 0.25 = 2.75.
		/// </summary>
		protected override double OffsetDistance(Polyline px) {
			var distance = base.OffsetDistance(px);
			if (distance < 0.0001) return distance;
			return SymbolWidth * 0.5 - px.ConstantWidth * 0.5;

		}

		protected override void Format(Polyline polyline, Polyline org) {
			base.Format(polyline, org);
			// Only a template lying on y≈0 is widened. For example, a width of 6 and a contour
			// width of 0.5 give 5.
			if (Math.Abs(org.StartPoint.Y) < 0.0001) polyline.ConstantWidth = this.SymbolWidth - 2.0 * this.ContourWidth;
		}
		private double ContourWidth {
			get {
				// Without a config, the contour width counts as zero and the centre line spans the
				// full symbol width.
				if (config == null) return 0.0;
				return this.config.AsDouble("ContourWidth");
			}
		}

		private double SymbolWidth { get {
				return this.symbolWidth.Get();
			} }


	}
}
