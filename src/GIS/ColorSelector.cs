using System.Windows.Forms;

namespace GIS
{
    // lets the hatch dialog ask the host program for a colour (ZWColorSelector: the CAD colour dialog)
    public interface ColorSelector
    {
        DialogResult Select();
        System.Drawing.Color Color();
    }
}
