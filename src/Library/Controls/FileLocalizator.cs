using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Library.Controls
{
    // a group with a path box and a browse button picking a folder
    public class FileLocalizator : UserControl
    {
        public enum Mode { FOLDER_MODE }

        private ITextProvider _texts;
        private ErrorProvider errorProvider = new ErrorProvider();
        private GroupBox path_group;
        private TextBox path_edit;
        private Button browse_btn;
        private ToolTip toolTip;
        private IContainer components = null;

        public FileLocalizator(ITextProvider texts, Mode mode)
        {
            InitializeComponent();
            _texts = texts;
        }

        public string SelectedPath
        {
            get => path_edit.Text;
            set => path_edit.Text = value;
        }

        public string GroupText
        {
            get => path_group.Text;
            set => path_group.Text = value;
        }

        public string CUE
        {
            get => toolTip.GetToolTip(path_edit);
            // Puts the same hint on the box and the button; the getter reads only the box's hint.
            set { toolTip.SetToolTip(path_edit, value); toolTip.SetToolTip(browse_btn, value); }
        }

        /// <summary>
        /// Accepts only an existing folder. An empty or missing path shows the localized error
        /// mark, and a valid one clears it.
        /// </summary>
        public bool IsValidLocalization()
        {
            bool valid = Directory.Exists(SelectedPath);
            errorProvider.SetError(path_edit, valid ? null : _texts.get("IDS_Localization_error"));
            return valid;
        }

        /// <summary>
        /// Validates even when the dialog is cancelled, so the error mark matches the path as it
        /// now stands.
        /// </summary>
        private void OnBrowse(object sender, System.EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog { SelectedPath = SelectedPath, Description = GroupText })
                if (dlg.ShowDialog(this) == DialogResult.OK) SelectedPath = dlg.SelectedPath;
            IsValidLocalization();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The error provider is not in the components container, so it is disposed here
            // separately.
            if (disposing)
                errorProvider.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.path_group = new GroupBox();
            this.path_edit = new TextBox();
            this.browse_btn = new Button();
            this.toolTip = new ToolTip(this.components);
            this.path_group.SuspendLayout();
            this.SuspendLayout();
            this.path_edit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.path_edit.Location = new System.Drawing.Point(6, 16);
            this.path_edit.Name = "path_edit";
            this.path_edit.Size = new Size(452, 20);
            this.path_edit.TabIndex = 0;
            this.browse_btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browse_btn.Location = new System.Drawing.Point(464, 14);
            this.browse_btn.Name = "browse_btn";
            this.browse_btn.Size = new Size(30, 23);
            this.browse_btn.TabIndex = 1;
            this.browse_btn.Text = "...";
            this.browse_btn.Click += OnBrowse;
            this.path_group.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.path_group.Controls.Add(this.path_edit);
            this.path_group.Controls.Add(this.browse_btn);
            this.path_group.Location = new System.Drawing.Point(0, 0);
            this.path_group.Name = "path_group";
            this.path_group.Size = new Size(500, 46);
            this.path_group.TabIndex = 0;
            this.path_group.TabStop = false;
            this.toolTip.AutomaticDelay = 100;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.path_group);
            this.Name = "FileLocalizator";
            this.Size = new Size(503, 50);
            this.path_group.ResumeLayout(false);
            this.path_group.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
