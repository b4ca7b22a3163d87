/*
 * Modal dialog that edits a Label_options object, which the caller sets in Options before showing
 * it. OnLoad fills the attribute list, the attachment names and the text styles, then hands
 * Options to the embedded labeling control. On an OK close the chosen attribute is copied back
 * into Options, along with the control's style, height, attachment and MText setting. An OK close
 * with no attribute selected is refused, and the attribute label turns red.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GIS;
using ZWLibrary;

namespace TORSATOR
{
	public class Shp_Label_options_dlg : Form
	{
		/// <summary>
		/// Disposes the designer container when disposing explicitly, then the base form.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}


		/// <summary>
		/// Designer layout. The underscore-prefixed texts set here are replaced by localized ones
		/// in initLabels when the form loads.
		/// </summary>
		private void InitializeComponent ()
		{
			this.draw_btn             = new Button ();
			this.cancel_btn           = new Button ();
			this.attributes_list      = new ComboBox ();
			this._attribute_label     = new Label ();
			this._labeling_ctrl       = new Labeling_options_ctrl ();
			this.SuspendLayout ();
			//
			//draw_btn
			//
			this.draw_btn.Anchor       = AnchorStyles.Bottom | AnchorStyles.Right;
			// Because this is also the AcceptButton, Enter closes the form with OK, and OnClosing
			// then runs validation.
			this.draw_btn.DialogResult = DialogResult.OK;
			this.draw_btn.Location     = new System.Drawing.Point (298, 281);
			this.draw_btn.Name         = "draw_btn";
			this.draw_btn.Size         = new System.Drawing.Size (88, 24);
			this.draw_btn.TabIndex     = 4;
			this.draw_btn.Text         = "_rysuj";
			this.draw_btn.UseVisualStyleBackColor = true;
			//
			//cancel_btn
			//
			this.cancel_btn.Anchor       = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cancel_btn.DialogResult = DialogResult.Cancel;
			this.cancel_btn.Location     = new System.Drawing.Point (12, 283);
			this.cancel_btn.Name         = "cancel_btn";
			this.cancel_btn.Size         = new System.Drawing.Size (88, 24);
			this.cancel_btn.TabIndex     = 5;
			this.cancel_btn.Text         = "_anuluj";
			this.cancel_btn.UseVisualStyleBackColor = true;
			//
			//attributes_list
			//
			this.attributes_list.Anchor        = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.attributes_list.DropDownStyle = ComboBoxStyle.DropDownList;
			this.attributes_list.FormattingEnabled = true;
			this.attributes_list.Location      = new System.Drawing.Point (197, 12);
			this.attributes_list.Name          = "attributes_list";
			this.attributes_list.Size          = new System.Drawing.Size (189, 21);
			this.attributes_list.TabIndex      = 8;
			//
			//_attribute_label
			//
			this._attribute_label.AutoSize = true;
			this._attribute_label.Location = new System.Drawing.Point (12, 20);
			this._attribute_label.Name     = "_attribute_label";
			this._attribute_label.Size     = new System.Drawing.Size (45, 13);
			this._attribute_label.TabIndex = 7;
			this._attribute_label.Text     = "_atrybut";
			//
			//_labeling_ctrl
			//
			this._labeling_ctrl.Anchor        = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._labeling_ctrl.Location      = new System.Drawing.Point (12, 50);
			this._labeling_ctrl.Name          = "_labeling_ctrl";
			this._labeling_ctrl.Size          = new System.Drawing.Size (374, 227);
			this._labeling_ctrl.TabIndex      = 9;
			//
			//Label_options_dlg
			//
			this.AcceptButton       = this.draw_btn;
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			this.AutoScaleMode      = AutoScaleMode.Font;
			this.ClientSize         = new System.Drawing.Size (398, 319);
			this.Controls.Add (this._labeling_ctrl);
			this.Controls.Add (this.attributes_list);
			this.Controls.Add (this._attribute_label);
			this.Controls.Add (this.cancel_btn);
			this.Controls.Add (this.draw_btn);
			this.Name = "Label_options_dlg";
			this.Text = "Label_options_dlg";
			// Wiring OnClosing to FormClosing lets an invalid OK close be cancelled.
			this.FormClosing += new FormClosingEventHandler (this.OnClosing);
			this.Load        += new System.EventHandler (this.OnLoad);
			this.ResumeLayout (false);
			this.PerformLayout ();
		}


		public Shp_Label_options_dlg ()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Must be set before the form loads, since OnLoad reads its Attributes and
		/// SelectedAttribute.
		/// </summary>
		public          Label_options Options     {get;set;}


		private void OnLoad (object sender, System.EventArgs e)
		{
			initLabels();
			initAttributes();
			initTextStyles ();

			_labeling_ctrl.Options = Options;
		}


		private void initLabels ()
		{
			Text                          = TorsaTor_Text.Get("IDS_Labeling_Header");
			cancel_btn.Text               = TorsaTor_Text.Get("IDS_Cancel_Button_Label");
			draw_btn.Text                 = TorsaTor_Text.Get("IDS_Labeling_Draw_Button_Label");
			_attribute_label.Text         = TorsaTor_Text.Get("IDS_Labeling_Attributes_Label");

			ZWLabeling_options_ctrl.InitLabels (_labeling_ctrl);
			// The nine attachment names are added row by row, top to bottom, and left to right
			// within each row.
			var mode = new List<string>();
			mode.Add (TorsaTor_Text.Get("IDS_TopLeft"));
			mode.Add (TorsaTor_Text.Get("IDS_TopCenter"));
			mode.Add (TorsaTor_Text.Get("IDS_TopRight"));
			mode.Add (TorsaTor_Text.Get("IDS_MiddleLeft"));
			mode.Add (TorsaTor_Text.Get("IDS_MiddleCenter"));
			mode.Add (TorsaTor_Text.Get("IDS_MiddleRight"));
			mode.Add (TorsaTor_Text.Get("IDS_BottomLeft"));
			mode.Add (TorsaTor_Text.Get("IDS_BottomCenter"));
			mode.Add (TorsaTor_Text.Get("IDS_BottomRight"));
			_labeling_ctrl.Attachements = mode;
		}


		private void initAttributes ()
		{
			foreach (string attribute in Options.Attributes)
				attributes_list.Items.Add (attribute);

			if (Options.SelectedAttribute != null)
			{
				// The stored attribute is preselected only when it appears in the list. Otherwise
				// nothing is selected, and OK is refused until the user picks one.
				if (attributes_list.Items.Contains (Options.SelectedAttribute))
				{
					attributes_list.SelectedItem = Options.SelectedAttribute;
				}
			}
		}


		private void initTextStyles ()
		{
			// Fills the labeling control's style choices with the text style names from ZWLibrary.
			_labeling_ctrl.TextStyles = TextStyles.Names;
		}


		private void OnClosing (object sender, FormClosingEventArgs e)
		{
			// Cancel and any other non-OK close skip validation, and nothing is written to Options
			// here.
			if (DialogResult != DialogResult.OK)
				return;
			
			if (!isValid())
			{
				// Setting Cancel keeps the form open so the user can choose an attribute.
				e.Cancel = true;
				return ;		//results are not valid
			}

            // attribute
            Options.SelectedAttribute = attributes_list.SelectedItem.ToString ();

            // more labeling options
            Label_options opts = _labeling_ctrl.Options;
            Options.StyleName    = opts.StyleName;
            Options.TextHeight   = opts.TextHeight;
            Options.Attachment   = opts.Attachment;
            Options.JoinAsMText  = opts.JoinAsMText;
		}


		private bool isValid ()
		{
			if (attributes_list.SelectedItem == null)
			{
				// Highlights the attribute label to show which field is missing.
				_attribute_label.BackColor = System.Drawing.Color.IndianRed;
				return false;
			}

			return true;
		}

		private Button              draw_btn;
		private Button              cancel_btn;
		private ComboBox            attributes_list;
		private Label               _attribute_label;
		public  Labeling_options_ctrl  _labeling_ctrl;
		private System.ComponentModel.IContainer components = null;
	}
}
