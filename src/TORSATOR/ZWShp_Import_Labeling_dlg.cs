using GIS;

namespace TORSATOR
{
    /// <summary>
    /// Added for option ctrl, which have no predefined names for components 
    /// </summary>
    class ZWShp_Import_Labeling_dlg : SHP_Import_Labeling_dlg
    {
        public override void initLabels()
        {
            // Replaces the dialog's texts with localized strings, including those of the embedded
            // options control.
            this.Text = TorsaTor_Text.Get("IDS_Labeling_Header"); //"Labeling Options";
            OK_btn.Text = TorsaTor_Text.Get("IDS_Labeling_Options_OK");
            cancel_btn.Text = TorsaTor_Text.Get("IDS_Cancel_Button_Label");
            ZWLabeling_options_ctrl.InitLabels(_labeling_ctrl);
        }
       

    }
}
