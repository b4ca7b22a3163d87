/*
 * Modal list dialog for picking one projection. It lists the items by their names from the given
 * Projections and preselects the entry matching the current choice. After OK, Selected maps the
 * list index back into the same items list, so the list and items stay in step only because both
 * are filled in one loop.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Projections;
using Library;
using Point = System.Drawing.Point;

namespace GIS.CRC
{
    public class CRC_Select_dlg : Form
    {
        private List<ProjectionInfo> _items;
        private ListBox list;

        public CRC_Select_dlg(ITextProvider txts, string header, string message, string label, List<ProjectionInfo> items, Projections names, ProjectionInfo selected)
        {
            _items = items;
            Text = header;
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;

            // An empty message collapses its label to zero height and the list grows by the same
            // 40 pixels, e.g. 210 tall with a message and 250 without one.
            Label message_lbl = new Label { Text = message, Location = new Point(12, 9), Size = new Size(336, string.IsNullOrEmpty(message) ? 0 : 40) };
            Label list_lbl = new Label { Text = label, Location = new Point(12, message_lbl.Bottom + 4), AutoSize = true };
            list = new ListBox { Name = "crc_list", Location = new Point(12, list_lbl.Bottom + 4), Size = new Size(336, 250 - message_lbl.Height) };
            foreach (ProjectionInfo p in items)
                list.Items.Add(names.NameOf(p));
            // -1 leaves nothing selected when no item matches by Projections.Same.
            list.SelectedIndex = items.FindIndex(p => Projections.Same(p, selected));
            // Double-clicking an entry closes the dialog with OK, like the OK button.
            list.DoubleClick += (s, e) => { if (list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };

            Button ok_btn = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 287), Size = new Size(75, 23) };
            Button cancel_btn = new Button { Text = txts.get("IDS_Button_Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(273, 287), Size = new Size(75, 23) };
            AcceptButton = ok_btn;
            CancelButton = cancel_btn;
            Controls.AddRange(new Control[] { message_lbl, list_lbl, list, ok_btn, cancel_btn });
        }

        /// <summary>
        /// Null when nothing is selected, so callers check it even after OK.
        /// </summary>
        public ProjectionInfo Selected => list.SelectedIndex >= 0 ? _items[list.SelectedIndex] : null;
    }
}
