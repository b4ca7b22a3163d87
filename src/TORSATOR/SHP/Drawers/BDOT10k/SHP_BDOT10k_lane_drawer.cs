/*
 * Draws road lanes whose symbol width comes from the "WIDTH" setting. For each lane polyline it
 * creates a flexible-lane formatter that uses the origin block as its template, then draws the
 * lane and records it in LaneDrawers. The width provider resolves "WIDTH" in a fixed order: a
 * number, then an attribute column, then a multiplication expression.
 */
using System;

using DotSpatial.Data;

using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

using TORSATOR.SHP.Drawers.Components;

using ZWLibrary;
using ZWLibrary.Decorators;
using ZWLibrary.services;
using System.Data;

namespace TORSATOR.SHP.Drawers.BDOT10k {
	class SHP_BDOT10k_lane_drawer:SHP_BDOT10k_road_drawer {

		public SHP_BDOT10k_lane_drawer(PartRange part,
		Shape shape, string numLanesAttribute, DataTable dataTable,
		 BlockTableRecord def, ref BlockTableRecord space,
		ref Transaction tr) : base(part,
			shape, numLanesAttribute, dataTable, def,
			ref space, ref tr) {
		}

		/// <summary>
		/// The config is assigned after construction but before Draw, because the formatter reads
		/// its contour width from the config while it formats.
		/// </summary>
		protected override void FormatLane(Polyline polyline) {
			SHP_Format_Polyline_AsInBlock d = new SHP_Format_Polyline_FlexibleLane(polyline, this.createWidthProvider(),
				this._part, this.origin,
				ref drawn, ref tr);

			d.config = this.config;
			
			d.Draw();

			LaneDrawers.Add(d);

		}


		/// <summary>
		/// "3.5" gives a fixed 3.5. A column name whose value parses gives that value. Text
		/// containing "*" gives an expression over the attributes. Anything else gives 0. The order
		/// matters, because a numeric literal is never looked up as a column.
		/// </summary>
		private SHP_BDOT10k_SymbolWidthProvider createWidthProvider()  {

			var cfgwidth = this.config.AsString("WIDTH");
			double width = 0.0;

			if (double.TryParse(cfgwidth, out width)) return new FixedSymbolWidth(width);

			int index = this.IndexOf(cfgwidth);
			if(index>=0) {
				string adata = this.shape.Attributes[index].ToString();
				if (double.TryParse(adata, out width)) return new FixedSymbolWidth(width);
			}

			if (cfgwidth.Contains("*")) return new ExpresionSymbolWidth(cfgwidth,this.shape.Attributes, this.DataTable.Columns);

			return new FixedSymbolWidth(0.0);

		}


	}
}
