/*
 * Edits a Label_options object through its controls. show copies the stored options into the
 * controls. The Options getter reads the controls back into that same stored object and returns
 * it. The Attachements and TextStyles setters refill their lists and call show again, because a
 * list entry can be selected only after it exists. OnLoad repeats show for lists filled later.
 * Values that the controls cannot take, such as an unparsable height, leave the stored value
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using static GIS.Labels_Style;

namespace GIS
{
    // Text options of labels: justification, height, style, wipeout, joining, and the placing along lines
    public class Labeling_options_ctrl : UserControl
    {
        public Label justify_label, _height_label, style_label, position_label;
        public ComboBox justify_list, style_list, label_position_list;
        public TextBox height_edit;
        public CheckBox wipeout_check, _label_append_check, paralellLabel_check, multilabel_check;
        public NumericUpDown multilabel_distance;
        public GroupBox linear_group;

        /// <summary>
        /// This is the object that show displays and that the getter updates in place. The getter
        /// creates it if no options were set.
        /// </summary>
        Label_options _options;

        public Labeling_options_ctrl()
        {
            justify_label = newLabel("justify_label", "&Position:", 8);
            justify_list = newCombo("justify_list", 4, ComboBoxStyle.DropDownList);
            _height_label = newLabel("_height_label", "&Height:", 35);
            height_edit = new TextBox { Name = "height_edit", Location = new Point(120, 31), Size = new Size(80, 20), TabIndex = 3 };
            style_label = newLabel("style_label", "St&yle:", 62);
            style_list = newCombo("style_list", 58, ComboBoxStyle.DropDown);
            wipeout_check = new CheckBox { Name = "wipeout_check", Text = "&Wipeout", Location = new Point(3, 86), AutoSize = true, TabIndex = 6 };
            _label_append_check = new CheckBox { Name = "_label_append_check", Text = "Append &Text", Location = new Point(120, 86), AutoSize = true, TabIndex = 7 };

            linear_group = new GroupBox { Name = "linear_group", Text = "&Linear", Location = new Point(3, 112), Size = new Size(368, 108), TabIndex = 8,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            paralellLabel_check = new CheckBox { Name = "paralellLabel_check", Text = "Paralle&l", Location = new Point(8, 20), AutoSize = true, TabIndex = 0 };
            position_label = new Label { Name = "position_label", Text = "&Label align:", Location = new Point(8, 50), AutoSize = true };
            label_position_list = new ComboBox { Name = "label_position_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(117, 46), Size = new Size(160, 21), TabIndex = 2 };
            multilabel_check = new CheckBox { Name = "multilabel_check", Text = "&Multilabel:", Location = new Point(8, 78), AutoSize = true, TabIndex = 3 };
            multilabel_distance = new NumericUpDown { Name = "multilabel_distance", Location = new Point(117, 76), Size = new Size(80, 20), Minimum = 1, Maximum = 1000000, Value = 100, TabIndex = 4 };
            // The distance is editable only while multilabeling is ticked.
            multilabel_check.CheckedChanged += (s, e) => multilabel_distance.Enabled = multilabel_check.Checked;
            linear_group.Controls.AddRange(new Control[] { paralellLabel_check, position_label, label_position_list, multilabel_check, multilabel_distance });

            Controls.AddRange(new Control[] { justify_label, justify_list, _height_label, height_edit, style_label, style_list, wipeout_check, _label_append_check, linear_group });
            Size = new Size(374, 227);
        }

        Label newLabel(string name, string text, int y)
        {
            return new Label { Name = name, Text = text, Location = new Point(3, y), AutoSize = true };
        }

        ComboBox newCombo(string name, int y, ComboBoxStyle style)
        {
            return new ComboBox { Name = name, DropDownStyle = style, Location = new Point(120, y), Size = new Size(200, 21) };
        }

        public List<string> Attachements
        {
            // The new items replace the old ones, then show selects the stored attachment among
            // them.
            set { justify_list.Items.Clear(); justify_list.Items.AddRange(value.ToArray()); show(); }
        }

        public List<string> TextStyles
        {
            set { style_list.Items.Clear(); style_list.Items.AddRange(value.ToArray()); show(); }
        }

        public Label_options Options
        {
            get
            {
                if (_options == null) _options = new Label_options();
                var o = _options;
                // List index 4 becomes attachment 5 (MiddleCenter). With no selection, the stored
                // attachment is kept.
                if (justify_list.SelectedIndex >= 0) o.Attachment = AttachmentOf(justify_list.SelectedIndex);
                double h;
                // "2,5" is read as 2.5. Text that is unparsable, zero or negative keeps the
                // previous height.
                if (double.TryParse(height_edit.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out h) && h > 0) o.TextHeight = h;
                // An empty style text keeps the previous style name.
                if (style_list.Text.Length > 0) o.StyleName = style_list.Text;
                o.Wipeout = wipeout_check.Checked;
                o.JoinAsMText = _label_append_check.Checked;
                if (o.Linear == null) o.Linear = new Linear_Label_options();
                o.Linear.LabelParalell = paralellLabel_check.Checked;
                // The index is mapped through Labels_Style.Positions. Positions that are not in
                // that array, such as Source, are shown as the third item and so come back as
                // Right.
                if (label_position_list.SelectedIndex >= 0 && label_position_list.SelectedIndex < Positions.Length) o.Linear.Position = Positions[label_position_list.SelectedIndex];
                o.Linear.Multilabeling = multilabel_check.Checked;
                // The distance is stored even when multilabeling is off.
                o.Linear.MultilabelingDistance = (int)multilabel_distance.Value;
                return o;
            }
            set { _options = value; show(); }
        }

        void show()
        {
            var o = _options;
            // With no options set yet, the controls keep whatever they show.
            if (o == null) return;
            int a = AttachmentIndex(o.Attachment);
            // Attachment 5 selects index 4. If the list is still empty, or the value is outside
            // 1..9, the selection is left alone.
            if (a >= 0 && a < justify_list.Items.Count) justify_list.SelectedIndex = a;
            height_edit.Text = o.TextHeight.ToString(CultureInfo.InvariantCulture);
            style_list.Text = o.StyleName ?? "";
            wipeout_check.Checked = o.Wipeout;
            _label_append_check.Checked = o.JoinAsMText;
            var l = o.Linear ?? new Linear_Label_options();
            paralellLabel_check.Checked = l.LabelParalell;
            int p = PositionIndex(l.Position);
            // If the position items are not loaded yet, nothing is selected; the next show after
            // loading selects the item.
            if (p < label_position_list.Items.Count) label_position_list.SelectedIndex = p;
            multilabel_check.Checked = l.Multilabeling;
            // The value is clamped into 1..1000000 because NumericUpDown throws outside its range;
            // a stored 0 shows as 1.
            multilabel_distance.Value = Math.Max(multilabel_distance.Minimum, Math.Min(multilabel_distance.Maximum, l.MultilabelingDistance));
            // Set directly because CheckedChanged does not fire when Checked keeps its value. For
            // example, the distance starts enabled while the box starts unticked.
            multilabel_distance.Enabled = l.Multilabeling;
        }

        // the position items come from the host (ZWLabeling_options_ctrl.InitLabels) after the options may already be shown
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            show();
        }
    }
}
