/*
 * A WinForms user control that serves as a base for views showing one XML node. Display does
 * nothing here, so subclasses supply the drawing.
 */
using DotSpatial.Projections;

using System.Windows.Forms;
using System.Xml;

using ZwSoft.ZwCAD.DatabaseServices;

namespace GML
{
    public class GML_Feature_view : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public GML_Feature_view()
        {
            InitializeComponent();
            // Anchoring to both left and right makes the control widen with its parent instead of
            // keeping a fixed width.
            Anchor = AnchorStyles.Left | AnchorStyles.Right;
        }

        public virtual void Display(XmlNode node)
        {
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
