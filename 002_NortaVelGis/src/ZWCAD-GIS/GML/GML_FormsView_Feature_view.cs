using DotSpatial.Projections;

using System.Windows.Forms;

using ZwSoft.ZwCAD.DatabaseServices;

namespace GML_FormsView
{
    public class GML_Feature_view : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public GML_Feature_view()
        {
            InitializeComponent();
            Anchor = AnchorStyles.Left | AnchorStyles.Right;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
