/*
 * Adapts the shared GIS export wizard to ZWCAD. It fills button and option labels from
 * TorsaTor_Text and supplies the drawing's layer names. It gathers entities into Selected, either
 * by interactive pick or by layer, and nothingSelected then checks that set.
 */
using System.Collections.Generic;
using System.Drawing;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using GIS;

namespace TORSATOR
{
	public class TorsaTor_Export_dlg : Gis_Export_dlg
	{
		public ObjectIdCollection Selected;

		public TorsaTor_Export_dlg (Gis_Export_options opts, Projections projections, Icon icon) : base (opts, projections, new TorsaTor_Text(), icon)
		{
		}


		/// <summary>
		/// Passes null options, projections and icon to the base.
		/// </summary>
		public TorsaTor_Export_dlg () : base (null, null, new TorsaTor_Text(), null) {}


    protected override void initLabels ()
		{
			base.initLabels();

			exportWizard.HelpButtonText = _texts.get("IDS_Export_Help_Button");
			exportWizard.CancelButtonText = _texts.get("IDS_Export_Cancel_Button");
			exportWizard.BackButtonText = _texts.get("IDS_Export_Back_Button");
			exportWizard.NextButtonText = _texts.get("IDS_Export_Next_Button");
			exportWizard.FinishButtonText = _texts.get("IDS_Export_Finish_Button");

			selectEntites_btn.Text = _texts.get("IDS_Export_SelectEntities_Button");
			selectAdvanced_btn.Text = _texts.get("IDS_Export_Advanced_Button");

			selectAll.Text = _texts.get("IDS_Export_SelectAll_Option");
			selectOnLayer.Text    = _texts.get("IDS_Export_Layer_Option");
			selectChoose.Text     = _texts.get("IDS_Export_Chose_Option");
			selectAdvanced.Text   = _texts.get("IDS_Export_Advanced_Option");

			export_type_label.Text = _texts.get("IDS_Export_Format_Label");
		}
				

    protected override List<string> Layers {get {return ZWLibrary.Layers.AllNames;}}


		public override void askForEntities ()
		{
			// The dialog is hidden so the user can pick entities in the drawing, then shown again.
			this.Hide();

			Selected = SSGet.Select (TorsaTor_Text.Get("IDS_Export_SelEntities_Prompt"));

			this.Show();
		}


		protected override void selectByLayer (string layer)
		{
			// Replaces any earlier selection rather than adding to it.
			Selected = SSGet.ByLayer (layer);
		}


		protected override bool nothingSelected ()
		{
			// Selected is null until a selection is made, and both null and an empty set count as
			// nothing selected.
			if (Selected == null)
				return true;
			if (Selected.Count == 0)
				return true;

			return false;
		}
  }
}
