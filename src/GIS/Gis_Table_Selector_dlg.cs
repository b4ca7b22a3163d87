/*
 * Asks the user to pick one name from a list. The caller fills Tables, and may set SelectedTable,
 * before showing the form, because both are read only in OnLoad. On OK the chosen name is written
 * back to SelectedTable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GIS
{
    // Choose one of the attribute tables
    public class Gis_Table_Selector_dlg : Form
    {
        protected Label table_label;
        protected ComboBox tables_list;
        protected Button OK_button, cancel_btn;

        public List<string> Tables { get; set; } = new List<string>();
        public string SelectedTable { get; set; }

        public Gis_Table_Selector_dlg()
        {
            table_label = new Label { Name = "table_label", Text = "Table:", Location = new Point(12, 16), AutoSize = true };
            tables_list = new ComboBox { Name = "tables_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 12), Size = new Size(260, 21) };
            OK_button = new Button { Name = "OK_button", Text = "OK", Location = new Point(272, 48), Size = new Size(88, 24) };
            cancel_btn = new Button { Name = "cancel_btn", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(12, 48), Size = new Size(88, 24) };
            OK_button.Click += (s, e) =>
            {
                // When nothing is chosen, OK keeps the dialog open and moves focus to the list.
                // DialogResult is not set, so the dialog stays up.
                if (tables_list.SelectedItem == null) { tables_list.Focus(); return; }
                SelectedTable = tables_list.SelectedItem.ToString();
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { table_label, tables_list, OK_button, cancel_btn });
            AcceptButton = OK_button;
            CancelButton = cancel_btn;
            ClientSize = new Size(372, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "Gis_Table_Selector_dlg";
            Text = "Table";
        }

        protected virtual void initLabels() { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subclasses can override initLabels to set the control texts. It runs before the list
            // is filled.
            initLabels();
            foreach (var t in Tables) tables_list.Items.Add(t);
            // A preset SelectedTable is chosen only if it is one of the listed names. Otherwise
            // the first entry is chosen, and an empty list leaves nothing selected.
            if (SelectedTable != null && tables_list.Items.Contains(SelectedTable)) tables_list.SelectedItem = SelectedTable;
            else if (tables_list.Items.Count > 0) tables_list.SelectedIndex = 0;
        }
    }
}
