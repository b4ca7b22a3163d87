/*
 * Fits the hatch options dialog to ZWCAD. It supplies a ZWCAD color selector, prints through
 * ZWPrinter, localizes its captions with TorsaTor_Text after the base labels are set, and fills
 * the pattern list from ZWCAD hatch pattern names.
 */
namespace TORSATOR;

using GIS;
                                              
internal class ZWHatch_Advanced_dlg : Hatch_Advanced_dlg {

  protected override ColorSelector newColorSelector() {
    return new ZWColorSelector();
  }

  protected override void Print(string msg) {
    ZWLibrary.ZWPrinter.Print(msg);
  }
  protected override void initLabels() {
    base.initLabels();

    // Runs after base.initLabels, so these texts replace any set there.
    Text = TorsaTor_Text.Get("IDS_Hatch_Advanced");
    pattern_label.Text = TorsaTor_Text.Get("IDS_Hatch_Pattern_Label");
    scale_label.Text = TorsaTor_Text.Get("IDS_Hatch_Scale_Label");
    transparency_label.Text = TorsaTor_Text.Get("IDS_Hatch_Transparency_Label");
    color_label.Text = TorsaTor_Text.Get("IDS_Hatch_Color_Label");
    OK_button.Text = TorsaTor_Text.Get("IDS_Hatch_OK_Button");
    cancel_button.Text = TorsaTor_Text.Get("IDS_Hatch_Cancel_Button");
  }
  protected override void initHatchesList() {
    var patterns = ZWLibrary.Hatches.Names;
    foreach (var pattern in patterns) { pattern_list.Items.Add(pattern); }
  }
}
