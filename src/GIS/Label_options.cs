/*
 * Holds the label text settings and the attribute to show.
 */
using System.Collections.Generic;

namespace GIS
{
    public class Label_options
    {
        public string StyleName { get; set; } = "Standard";
        public double TextHeight { get; set; } = 1.0;
        public int Attachment { get; set; } = 5; // AttachmentPoint: 1 TopLeft .. 9 BottomRight, 5 MiddleCenter
        public bool Wipeout { get; set; }
        public bool JoinAsMText { get; set; }
        /// <summary>
        /// SHP_Import_dlg replaces this list with the shapefile's field names.
        /// </summary>
        public List<string> Attributes { get; set; } = new List<string>();
        public string SelectedAttribute { get; set; }
        public Linear_Label_options Linear { get; set; } = new Linear_Label_options();
    }
}
