/*
 * Maps a MIME format string to an image type by substring search and returns null for unrecognised
 * formats.
 */
using System;
using System.Linq;

namespace WMS
{
    public class WMSImageFactory
    {
        /// <summary>
        /// Checks run in this order and are case-sensitive: "image/png; mode=8bit" gives WMSPng,
        /// "image/svg+xml" gives WMSSvg, and "IMAGE/PNG" gives null. A null format throws
        /// NullReferenceException.
        /// </summary>
        public static WMSImage Create(string format)
        {
            WMSImage result = null;
            if (format.Contains("png"))
            {
                result = new WMSPng();
            }
            else if (format.Contains("jpeg"))
            {
                result = new WMSJpeg();
            }
            else if (format.Contains("tiff"))
            {
                result = new WMSTiff();
            }
            else if (format.Contains("bmp"))
            {
                result = new WMSBmp();
            }
            else if (format.Contains("gif"))
            {
                result = new WMSGif();
            }
            else if (format.Contains("svg"))
            {
                result = new WMSSvg();
            }
           
            return result;
        }
    }

}
