/*
 * Builds the plug-in's palette set with fixed docking, style and size. Subclasses override Create
 * to add content after calling the base. The palette is handed back through the ref argument, so
 * the caller's field holds it.
 */
using System.Drawing;
using System.Windows.Forms;
using Gis_browser;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Windows;
using TORSATOR;
using ZWLibrary;

namespace NortaVel
{
	class PanelCreator
    {
        protected string applicationName;
        public PanelCreator(string applicationName) { this.applicationName = applicationName; }
        internal virtual void Create(ref PaletteSet panel)
        {
            // Titled with the application name given to the constructor.
            panel = new PaletteSet(applicationName);
            // Docks only on the left or right, starts on the left, and opens at 350x500.
            panel.DockEnabled = DockSides.Left | DockSides.Right;
            panel.Dock = DockSides.Left;
            panel.TitleBarLocation = PaletteSetTitleBarLocation.Right;
            panel.Style = PaletteSetStyles.ShowAutoHideButton |      PaletteSetStyles.ShowPropertiesMenu |      PaletteSetStyles.ShowTabForSingle |      PaletteSetStyles.EnableAutoRollUp |      PaletteSetStyles.ShowCloseButton;
            panel.EnableTransparency(true);
            panel.Size = new Size(350, 500);
            panel.Visible = true;
            panel.Dock = DockSides.Left;
        }
    }

}
