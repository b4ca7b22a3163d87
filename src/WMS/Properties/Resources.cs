using System.Drawing;

namespace WMS.Properties
{
    // The WMS dialog's icon: a blank placeholder bitmap (the original image is not in the sources).
    internal class Resources
    {
        /// <summary>
        /// Each access creates a new 32x32 Bitmap.
        /// </summary>
        internal static Bitmap wms_32 { get { return new Bitmap(32, 32); } }
    }
}
