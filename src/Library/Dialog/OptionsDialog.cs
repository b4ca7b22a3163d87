/*
 * Lets the user pick one string from a list: the first option is preselected, and after OK the
 * choice is read from Selected. Double-clicking an item also closes the dialog with OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Library.Dialog
{
    // asks the user to choose one of the given options
    public class OptionsDialog : Form
    {
        private Label prompt_label;
        private ListBox options_list;
        private Button ok_btn;
        private Button cancel_btn;

        public OptionsDialog(List<string> options, ITextProvider texts, string prompt)
        {
            InitializeComponent();
            prompt_label.Text = prompt;
            // Only the Cancel caption comes from the text provider; OK keeps its fixed text.
            cancel_btn.Text = texts.get("IDS_Button_Cancel");
            options_list.Items.AddRange(options.ToArray());
            if (options_list.Items.Count > 0) options_list.SelectedIndex = 0;
            // With no options, OK is disabled.
            ok_btn.Enabled = options_list.Items.Count > 0;
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string Selected => options_list.SelectedItem as string;

        private void InitializeComponent()
        {
            this.prompt_label = new Label();
            this.options_list = new ListBox();
            this.ok_btn = new Button();
            this.cancel_btn = new Button();
            this.SuspendLayout();
            this.prompt_label.AutoSize = false;
            this.prompt_label.Location = new System.Drawing.Point(12, 9);
            this.prompt_label.Size = new Size(260, 30);
            this.options_list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.options_list.Location = new System.Drawing.Point(12, 42);
            this.options_list.Size = new Size(260, 160);
            this.options_list.DoubleClick += (s, e) => { if (Selected != null) { DialogResult = DialogResult.OK; Close(); } };
            this.ok_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ok_btn.DialogResult = DialogResult.OK;
            this.ok_btn.Location = new System.Drawing.Point(116, 212);
            this.ok_btn.Size = new Size(75, 23);
            this.ok_btn.Text = "OK";
            this.cancel_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancel_btn.DialogResult = DialogResult.Cancel;
            this.cancel_btn.Location = new System.Drawing.Point(197, 212);
            this.cancel_btn.Size = new Size(75, 23);
            this.AcceptButton = this.ok_btn;
            this.CancelButton = this.cancel_btn;
            this.ClientSize = new Size(284, 247);
            this.Controls.Add(this.prompt_label);
            this.Controls.Add(this.options_list);
            this.Controls.Add(this.ok_btn);
            this.Controls.Add(this.cancel_btn);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "OptionsDialog";
            this.ResumeLayout(false);
        }
    }
}
