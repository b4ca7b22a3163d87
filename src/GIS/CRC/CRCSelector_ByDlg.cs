/*
 * A CRS selector that shows the current choice as read-only text next to a button opening
 * CRC_Select_dlg; a confirmed non-null pick is written to CRC, which refreshes the text and raises
 * CRCChanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DotSpatial.Projections;
using Library;

namespace GIS.CRC
{
    public class CRCSelector_ByDlg : CRCSelector
    {
        private TextBox selected;
        private Button select_btn;

        public CRCSelector_ByDlg(ITextProvider txts, Projections projections, ProjectionInfo fixedProjection, string buttonLabel)
            : base(txts, projections, fixedProjection)
        {
            selected = new TextBox { ReadOnly = true, Left = 8, Top = 18, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            select_btn = new Button { Text = buttonLabel, Top = 17, Width = 75, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            select_btn.Click += (s, e) => selectByDlg();
            group.Controls.Add(selected);
            group.Controls.Add(select_btn);
            // Keeps the button at the right edge and the text box filling the rest, e.g. width 300
            // puts the button at 217 and makes the box 203 wide.
            Resize += (s, e) => { select_btn.Left = Width - 8 - select_btn.Width; selected.Width = select_btn.Left - 14; };
            ShowSelected();
        }

        protected override void ShowSelected()
        {
            selected.Text = NameOf(CRC);
        }

        private void selectByDlg()
        {
            // Without an available list from Display, the dialog offers every named projection.
            List<ProjectionInfo> items = _available.Count > 0 ? _available : _projections;
            using (CRC_Select_dlg dlg = new CRC_Select_dlg(_txts, _txts.get("IDS_CRC_Select_Header"), "", group.Text, items, _projections, CRC))
            {
                // Cancel, or OK with nothing selected, leaves CRC unchanged.
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Selected != null)
                    CRC = dlg.Selected;
            }
        }
    }
}
