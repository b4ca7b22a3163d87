/*
 * Edits the labeling options of an import: which attribute to show and the text settings. The
 * caller sets Options, Attachements and TextStyles before showing the form. OnLoad fills the
 * attribute list from Options.Attributes and passes the lists and then the options to the embedded
 * Labeling_options_ctrl. On OK, the options are read back from that control and the chosen
 * attribute is added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GIS
{
    // Labeling options of the SHP import: the attribute to show and the text options
    public class SHP_Import_Labeling_dlg : Form
    {
        protected Button OK_btn, cancel_btn;
        protected Label attribute_label;
        protected ComboBox attributes_list;
        protected Labeling_options_ctrl _labeling_ctrl;

        public Label_options Options { get; set; }
        public List<string> Attachements { get; set; }
        public List<string> TextStyles { get; set; }

        public SHP_Import_Labeling_dlg()
        {
            attribute_label = new Label { Name = "attribute_label", Text = "&Attribute:", Location = new Point(12, 16), AutoSize = true };
            attributes_list = new ComboBox { Name = "attributes_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(132, 12), Size = new Size(254, 21),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, TabIndex = 0 };
            _labeling_ctrl = new Labeling_options_ctrl { Name = "_labeling_ctrl", Location = new Point(12, 44), Size = new Size(374, 227), TabIndex = 1,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            OK_btn = new Button { Name = "OK_btn", Text = "OK", Location = new Point(298, 283), Size = new Size(88, 24), TabIndex = 2,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            cancel_btn = new Button { Name = "cancel_btn", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(12, 283), Size = new Size(88, 24), TabIndex = 3,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            OK_btn.Click += onOK;
            Controls.AddRange(new Control[] { attribute_label, attributes_list, _labeling_ctrl, OK_btn, cancel_btn });
            AcceptButton = OK_btn;
            CancelButton = cancel_btn;
            ClientSize = new Size(398, 319);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Labeling Options";
            Name = "SHP_Import_Labeling_dlg";
        }

        /// <summary>
        /// Subclasses can override this to set the control texts. It runs before any value is
        /// shown.
        /// </summary>
        public virtual void initLabels() { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            initLabels();
            // With no options, a new Label_options is used, so the attribute list stays empty.
            if (Options == null) Options = new Label_options();
            foreach (string a in Options.Attributes ?? new List<string>()) attributes_list.Items.Add(a);
            // A stored attribute is chosen only if it is listed. Otherwise the first attribute is
            // chosen.
            if (Options.SelectedAttribute != null && attributes_list.Items.Contains(Options.SelectedAttribute)) attributes_list.SelectedItem = Options.SelectedAttribute;
            else if (attributes_list.Items.Count > 0) attributes_list.SelectedIndex = 0;
            // The lists are set before Options, so the control's show can select the stored
            // attachment among entries that already exist.
            if (Attachements != null) _labeling_ctrl.Attachements = Attachements;
            if (TextStyles != null) _labeling_ctrl.TextStyles = TextStyles;
            _labeling_ctrl.Options = Options;
        }

        void onOK(object sender, EventArgs e)
        {
            // When attributes exist but none is chosen, the dialog stays open and the attribute
            // label turns red. With no attributes at all, OK goes ahead.
            if (attributes_list.Items.Count > 0 && attributes_list.SelectedItem == null)
            {
                attribute_label.BackColor = Color.IndianRed;
                return;
            }
            // The control updates and returns the object it was given in OnLoad, so the caller's
            // Label_options is changed in place.
            Options = _labeling_ctrl.Options;
            // With no attribute chosen, SelectedAttribute keeps its previous value.
            if (attributes_list.SelectedItem != null) Options.SelectedAttribute = attributes_list.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
        }
    }
}
