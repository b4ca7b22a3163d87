using System.Drawing;

namespace WFS.Properties
{
    // The WFS dialog's icon: a blank placeholder bitmap (the original image is not in the sources).
    internal class Resources
    {
        /// <summary>
        /// Every read builds a new 32x32 bitmap, so each caller gets its own instance.
        /// </summary>
        internal static Bitmap wfs_import_large { get { return new Bitmap(32, 32); } }
    }
}
