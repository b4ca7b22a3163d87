/*
 * Fills the captions of a labeling options control with localized texts. It also appends the three
 * label position entries in the order middle, start, end.
 */
using GIS;
using ZWLibrary;
using static GIS.Labels_Style;

namespace TORSATOR
{
    public static class ZWLabeling_options_ctrl
    {
        /// <summary>
        /// This is an extension method, so it can be called as ctrl.InitLabels() or statically, as
        /// the labeling dialog does.
        /// </summary>
        public static void InitLabels(this Labeling_options_ctrl ctrl)
        {
            ctrl.justify_label.Text = TorsaTor_Text.Get("IDS_TextJustify_Label");  //"&Position";
            ctrl._height_label.Text = TorsaTor_Text.Get("IDS_Labeling_TextHeight_Label");    //"&Height:";
            ctrl.style_label.Text = TorsaTor_Text.Get("IDS_Labeling_Styles_Label");     //"St&yle:";
            ctrl.linear_group.Text = TorsaTor_Text.Get("IDS_Linear_Group");       //"&Linear";
            ctrl.paralellLabel_check.Text = TorsaTor_Text.Get("IDS_Linear_Parallel_Label"); //"Paralle&l";
            ctrl._label_append_check.Text = TorsaTor_Text.Get("IDS_Labeling_AppendText_Label");    //"Append&Text";
            ctrl.position_label.Text = TorsaTor_Text.Get("IDS_Linear_Position_Label");  //"&Label align:";
            ctrl.multilabel_check.Text = TorsaTor_Text.Get("IDS_Linear_Multilabel_Label");   //"&Multilabel:";
            ctrl.wipeout_check.Text = TorsaTor_Text.Get("IDS_Labeling_Wipeout_Label");
            // Items.Add appends, so each call adds three more entries and list index 0 means
            // middle. Call this once per control.
            ctrl.label_position_list.Items.Add(TorsaTor_Text.Get("IDS_Labeling_Position_Middle")); //"Middle"
            ctrl.label_position_list.Items.Add(TorsaTor_Text.Get("IDS_Labeling_Position_Start")); //"Start"
            ctrl.label_position_list.Items.Add(TorsaTor_Text.Get("IDS_Labeling_Position_End")); //"End"
        }

    }
}
