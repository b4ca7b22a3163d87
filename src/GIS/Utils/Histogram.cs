/*
 * Checks whether an image file has more distinct colors than a given count. It copies the pixels
 * as 32-bit ARGB integers and counts the unique values.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GIS.Utils
{
    public class Histogram
    {
        public bool HasMoreColors(string path, int count)
        {
            using (Bitmap bitmap = new Bitmap(path))
            {
                Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                // Converting to 32bpp ARGB makes each pixel exactly one int, and each row exactly
                // width*4 bytes, so a width*height int buffer holds the whole image.
                BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] pixels = new int[bitmap.Width * bitmap.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);

                HashSet<int> colors = new HashSet<int>();
                foreach (int pixel in pixels)
                {
                    colors.Add(pixel);
                    // Stops at the first color past the limit: with count 2, the third distinct
                    // value returns true. Equal RGB with different alpha counts as a different
                    // color.
                    if (colors.Count > count)
                        return true;
                }
                return false;
            }
        }
    }
}
