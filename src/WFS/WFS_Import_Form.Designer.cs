namespace WFS
{
    partial class WFS_Import_Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Insert = new System.Windows.Forms.Button();
            this.help_Provider = new System.Windows.Forms.HelpProvider();
            this.Validator_error = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Validator_error)).BeginInit();
            this.SuspendLayout();
            // 
            // Insert
            // 
            this.Insert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Insert.Location = new System.Drawing.Point(12, 619);
            this.Insert.Name = "Insert";
            this.Insert.Size = new System.Drawing.Size(113, 23);
            this.Insert.TabIndex = 7;
            this.Insert.Text = "IDS_WFS_Button_Insert";
            this.Insert.UseVisualStyleBackColor = true;
            this.Insert.Click += new System.EventHandler(this.Insert_btn_Click);
            // 
            // Validator_error
            // 
            this.Validator_error.ContainerControl = this;
            // 
            // WFS_Import_Form
            // 
            this.AcceptButton = this.Insert;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(654, 655);
            this.Controls.Add(this.Insert);
            this.Name = "WFS_Import_Form";
            this.Text = "IDS_WFS_Header";
            ((System.ComponentModel.ISupportInitialize)(this.Validator_error)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button Insert;
        private System.Windows.Forms.HelpProvider help_Provider;
        private System.Windows.Forms.ErrorProvider Validator_error;
    }
}
