/*
 * Draws an embankment in three stages. First it draws the base linear axis. Next it formats a
 * crest along that axis using a template block. Last it adds perpendicular slope lines in the
 * style chosen by the "PerpLines" setting. The overridden drawLinear stores the crest formatter in
 * formataxis, and most perpendicular-line styles need that formatter's drawn lines, so define must
 * run drawLinear before it picks a style. The same setting also decides whether the plain axis is
 * hidden.
 */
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
	class SHP_BDOT10k_Embankment_drawer : SHP_BDOT10k_linear_drawer {



		/// <summary>
		/// This strategy is built in define and stays null when "PerpLines" is empty or matches no
		/// known style.
		/// </summary>
		private ISHP_Embankment_perpLines perpLinesDrawer;
		/// <summary>
		/// The crest formatter set by drawLinear. Its AllDrawns gives the crest edges to the
		/// perpendicular-line strategies.
		/// </summary>
		private SHP_Format_Polyline_AsInBlock formataxis;
		/// <summary>
		/// The block named after the origin block plus "_perp" that supplies the formatting for the
		/// perpendicular lines.
		/// </summary>
		private BlockTableRecord formatPerpLines;

		public SHP_BDOT10k_Embankment_drawer(PartRange part,
		Shape shape, DataTable dataTable, BlockTableRecord def,
		ref BlockTableRecord space, ref Transaction tr) : base(part,shape, dataTable, def,
			ref space, ref tr) {



		}


		/// <summary>
		/// Draws the axis and crest first so that both the polyline drawer's result and formataxis
		/// exist before any strategy reads them.
		/// </summary>
		protected override void define() {

			drawLinear();

			formatPerpLines = findBlock(this.perpLinesTemplateName);

			string type = config.AsString("PerpLines");
			// An empty style means no perpendicular lines at all; the axis and crest are still
			// drawn.
			if (string.IsNullOrEmpty(type)) return;

			// The match is exact and case-sensitive, so config values must be spelled as written
			// here, including "OneSiede". An unmatched value leaves the strategy unset, and the
			// null-conditional call below then draws nothing. Only the two FlexLength variants at
			// the end take widths, and they take no config. The BothSides styles do not use the
			// crest edges.
			if (string.Compare(type, "BothSides") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_BothSides((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "BothExternals") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_BothExternals((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "BothInternals") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_BothInternals((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "OneSiedeExternal") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_OneSideExternal((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "OneSiedeInternal") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_OneSideInternal((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "OneSiedeInternalFlexLength") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_OneSideInternalFlexLength((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "OneSiedeExternalFlexLength") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_OneSideExternalFlexLength((this._polylineDrawer.Drawn as Polyline),
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn, this.config);
			else if (string.Compare(type, "BothExternalsFlexLength") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_BothExternalFlexLength((this._polylineDrawer.Drawn as Polyline),
					CrestWidth, BaseWidth,
					this.formatPerpLines, this.formataxis.AllDrawns, this.tr, this.drawn);
			else if (string.Compare(type, "BothSidesFlexLength") == 0)
				this.perpLinesDrawer = new SHP_Embankment_perpLines_BothSidesFlexLength((this._polylineDrawer.Drawn as Polyline),
					BaseWidth,
					this.formatPerpLines, this.tr, this.drawn);


			this.perpLinesDrawer?.Draw();




		}


		/// <summary>
		/// The "CrestWidth" setting is read again on every access and turned into a number by
		/// AttributeAsDouble.
		/// </summary>
		private double CrestWidth {
			get {
				string w = config.AsString("CrestWidth");
				return AttributeAsDouble(w);

			}
		}

		/// <summary>
		/// The "BaseWidth" setting is read the same way. Only the FlexLength strategies use it.
		/// </summary>
		private double BaseWidth {
			get {
				string w = config.AsString("BaseWidth");
				return AttributeAsDouble(w);
			}
		}

		/// <summary>
		/// The base draws the axis. The crest is then formatted from the axis template block, using
		/// the configured crest width, and is drawn straight away.
		/// </summary>
		protected override void drawLinear() {

			base.drawLinear();

			BlockTableRecord format = findBlock(this.axisTemplateName);

			this.formataxis = new SHP_Enbankment_CrestAsInBlock(axis, this._part, format,this.CrestWidth, ref this.drawn, ref tr);
			this.formataxis.Draw();

		}

		protected override void initLinearDrawer() {
			base.initLinearDrawer();
		}

		/// <summary>
		/// Any non-empty style other than exactly "BothSides" counts as offset, including unknown
		/// values. For example, "BothSidesFlexLength" returns true.
		/// </summary>
		private bool hasOffset() {
			string type = config.AsString("PerpLines");
			if (string.IsNullOrEmpty(type)) return false;
			if (string.Compare(type, "BothSides") == 0) return false;
			return true;
		}

		/// <summary>
		/// The axis is hidden whenever the perpendicular lines are drawn offset from it.
		/// </summary>
		protected override bool needToHideAxis { get =>this.hasOffset() ; }
		/// <summary>
		/// For example, an origin block named "E" gives "E_perp".
		/// </summary>
		private string perpLinesTemplateName { get => this.origin.Name + "_perp"; }


	}
}
