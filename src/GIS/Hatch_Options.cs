/*
 * Holds the hatch settings edited by Hatch_Advanced_dlg, with the defaults a new import starts
 * with.
 */
using System.Drawing;

namespace GIS
{
    public class Hatch_Options
    {
        public string Pattern { get; set; } = "ANSI31";
        public double Scale { get; set; } = 1.0;
        public int Transparency { get; set; } = 0; // percent
        public Color color { get; set; } = Color.Gray;
    }
}
