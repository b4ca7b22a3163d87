/*
 * A group box with a drop-down list lets the user pick one image format for a WMS request. Display
 * fills the list with the extension of each format from the server capabilities and selects the
 * first entry. Image turns the shown text back into a WMSImage through WMSImageFactory.
 * IsValidFormat passes only when the list is non-empty and has a selection, and it sets or clears
 * an error icon beside the list to match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Library;
using Point = System.Drawing.Point;
using DotSpatial.Projections;
using WMS.Utils;
using GIS.Utils;

namespace WMS.Dialogs.Controls
{
    public class ImageFormat : UserControl
    {
        private ErrorProvider errorProvider = new ErrorProvider();
        private ITextProvider _texts;

        GisImport_Log _log;

        private ComboBox ImageFormats_list;

        private GroupBox format_group;

        private ToolTip toolTip;

        private IContainer components = null;

        /// <summary>
        /// Reads the combo box text, which is the extension string of the selected entry, because
        /// the list is DropDownList style and is filled from Extension().
        /// </summary>
        public WMSImage Image
        {
            get
            {
                return WMSImageFactory.Create(ImageFormats_list.Text);
            }
        }
        public ImageFormat(GisImport_Log log)
        {
            InitializeComponent();
            this.Left = this.DefaultMargin.Left;
            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _log = log;
        }
        /// <summary>
        /// Only this constructor stores the text provider and applies the localized labels, and
        /// SetFormatsError also reads its message from _texts.
        /// </summary>
        public ImageFormat(ITextProvider texts, GisImport_Log log) : 
            this(log)
        {
            _texts = texts;
            initLabels();
        }
        private void initLabels()
        {
            format_group.Text = _texts.get("IDS_image_format_group_label");

            toolTip.SetToolTip(this.ImageFormats_list, _texts.get("IDS_image_formats_list_tooltip"));
            toolTip.SetToolTip(this.format_group, _texts.get("IDS_image_format_group_label"));
        }
        public void Display(WMSImages formats)
        {
            // An empty format set leaves the list and its current selection as they were.
            if (formats.Count == 0)
                return;

            ImageFormats_list.Items.Clear();
            formats.Images.ForEach(n => ImageFormats_list.Items.Add(n.Extension()));
            if (ImageFormats_list.Items == null)
                return;
            // The first format becomes the default, so IsValidFormat passes without any user
            // action once at least one format is listed.
            ImageFormats_list.SelectedIndex = 0;
        }
        internal void Display(WMSCapabilities capabilities)
        {
            Display(capabilities.ImagesFormats);
        }
        internal Boolean IsValidFormat()
        {
            Boolean valid = true;

            if (!isFormatCorrect())
            {
                SetFormatsError();
                valid = false;
            }
            else
                UnSetFormatsError();
            return valid;
        }
        public NumberFormatInfo format => new NumberFormatInfo();
        private Boolean isFormatCorrect()
        {
            if (ImageFormats_list.Items.Count == 0)
                return false;
            if (ImageFormats_list.SelectedIndex < 0)
                return false;
            return true;
        }
        private void SetFormatsError()
        {
            errorProvider.SetError(ImageFormats_list, _texts.get("IDS_WMS_image_formats_format_error"));
        }
        private void UnSetFormatsError()
        {
            // Passing null clears the error icon shown for the list.
            errorProvider.SetError(ImageFormats_list, null);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ImageFormats_list = new ComboBox();
            this.format_group = new GroupBox();
            this.toolTip = new ToolTip(this.components);
            this.format_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImageFormats_list
            // 
            this.ImageFormats_list.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ImageFormats_list.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ImageFormats_list.FormattingEnabled = true;
            this.ImageFormats_list.Location = new Point(6, 14);
            this.ImageFormats_list.Name = "ImageFormats_list";
            this.ImageFormats_list.Size = new Size(159, 21);
            this.ImageFormats_list.TabIndex = 5;
            // 
            // format_group
            // 
            this.format_group.Controls.Add(this.ImageFormats_list);
            this.format_group.Location = new Point(0, 0);
            this.format_group.Name = "format_group";
            this.format_group.Size = new Size(171, 41);
            this.format_group.TabIndex = 8;
            this.format_group.TabStop = false;
            this.format_group.Text = "_format";
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 100;
            // 
            // ImageFormat
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.format_group);
            this.Name = "ImageFormat";
            this.Size = new Size(503, 48);
            this.format_group.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
