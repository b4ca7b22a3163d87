/*
 * Edits a Hatch_Options object. Subclasses supply the pattern list, the colour picker and the way
 * messages are shown. OnLoad copies Options into the controls. onOK checks the scale and pattern
 * and writes the values back into the same Options object, so nothing changes when the dialog is
 * cancelled. The colour is kept only as the colour button's BackColor between picking and OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GIS
{
    // Hatch of imported polygons: pattern, scale, transparency and colour
    public abstract class Hatch_Advanced_dlg : Form
    {
        protected Label pattern_label, scale_label, transparency_label, color_label;
        protected ComboBox pattern_list;
        protected TextBox scale_edit;
        protected NumericUpDown transparency_edit;
        protected Button color_button, OK_button, cancel_button;

        public Hatch_Options Options { get; set; }

        /// <summary>
        /// The selector's Select result decides whether its Color replaces the button colour.
        /// </summary>
        protected abstract ColorSelector newColorSelector();
        protected abstract void Print(string msg);
        protected abstract void initHatchesList();

        protected Hatch_Advanced_dlg()
        {
            pattern_label = newLabel("pattern_label", "&Pattern:", 16);
            pattern_list = new ComboBox { Name = "pattern_list", DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(130, 12), Size = new Size(160, 21), TabIndex = 0 };
            scale_label = newLabel("scale_label", "&Scale:", 46);
            scale_edit = new TextBox { Name = "scale_edit", Location = new Point(130, 42), Size = new Size(80, 20), TabIndex = 1 };
            transparency_label = newLabel("transparency_label", "&Transparency:", 76);
            // The 0..90 range also limits the transparency that onOK can store.
            transparency_edit = new NumericUpDown { Name = "transparency_edit", Location = new Point(130, 72), Size = new Size(80, 20), Minimum = 0, Maximum = 90, TabIndex = 2 };
            color_label = newLabel("color_label", "&Color:", 106);
            color_button = new Button { Name = "color_button", Location = new Point(130, 101), Size = new Size(80, 24), TabIndex = 3 };
            color_button.Click += onColor;
            OK_button = new Button { Name = "OK_button", Text = "OK", Location = new Point(210, 144), Size = new Size(80, 24), TabIndex = 4 };
            OK_button.Click += onOK;
            cancel_button = new Button { Name = "cancel_button", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(12, 144), Size = new Size(80, 24), TabIndex = 5 };
            Controls.AddRange(new Control[] { pattern_label, pattern_list, scale_label, scale_edit, transparency_label, transparency_edit, color_label, color_button, OK_button, cancel_button });
            AcceptButton = OK_button;
            CancelButton = cancel_button;
            ClientSize = new Size(302, 180);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Hatch";
            Name = "Hatch_Advanced_dlg";
        }

        Label newLabel(string name, string text, int y)
        {
            return new Label { Name = name, Text = text, Location = new Point(12, y), AutoSize = true };
        }

        protected virtual void initLabels() { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            initLabels();
            initHatchesList();
            // When the caller gave no Options, the defaults of a new Hatch_Options are shown and
            // then filled on OK.
            if (Options == null) Options = new Hatch_Options();
            pattern_list.Text = Options.Pattern;
            scale_edit.Text = Options.Scale.ToString(CultureInfo.InvariantCulture);
            // The stored value is clamped first, because NumericUpDown throws when Value is
            // outside Minimum..Maximum. For example, 95 is shown as 90.
            transparency_edit.Value = Math.Max(0, Math.Min(90, Options.Transparency));
            color_button.BackColor = Options.color;
        }

        void onColor(object sender, EventArgs e)
        {
            ColorSelector selector = newColorSelector();
            // If the picker is cancelled, the previous colour stays.
            if (selector.Select() != DialogResult.OK) return;
            color_button.BackColor = selector.Color();
        }

        void onOK(object sender, EventArgs e)
        {
            double scale;
            // A comma is accepted as the decimal mark, so "0,5" becomes 0.5. Unparsable text, zero
            // and negative values are rejected before any option is changed.
            if (!double.TryParse(scale_edit.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out scale) || scale <= 0)
            {
                // The message is built from the label text without its access key, for example
                // "Scale: abc ?".
                Print(scale_label.Text.Replace("&", "") + " " + scale_edit.Text + " ?");
                scale_edit.Focus();
                return;
            }
            if (pattern_list.Text.Trim().Length == 0)
            {
                pattern_list.Focus();
                return;
            }
            // The pattern is stored trimmed. It can be any typed text, not only a list item.
            Options.Pattern = pattern_list.Text.Trim();
            Options.Scale = scale;
            Options.Transparency = (int)transparency_edit.Value;
            Options.color = color_button.BackColor;
            DialogResult = DialogResult.OK;
        }
    }
}
