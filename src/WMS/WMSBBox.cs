/*
 * Formats a bounding box as the comma-separated BBOX request parameter, with the axis order chosen
 * by the WMS version.
 */
using GIS.Model;
using Library;

namespace WMS
{
    public class WMSBBox : GisParam
    {
        BBox bBox;
        WMSVersion _ver;
        public WMSBBox( BBox bBox, WMSVersion ver)
        {
            this.bBox = bBox;
            _ver = ver;
        }

        public override string Label()
        {
            return "BBOX";
        }

        /// <summary>
        /// A null box yields a message text instead of numbers. Under 1.3.0, Min(X=14,Y=49) and
        /// Max(X=24,Y=55) give "49,14,55,24"; any other version gives "14,49,24,55".
        /// </summary>
        public override string Value()
        {
            if (bBox == null)
                return "WMSBBox range not selected!";


            // A '.' separator keeps the output independent of the current culture.
            System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";

            if (_ver is WMS_Ver1_3_0)
            {
                return this.bBox.Min.Y.ToString(nfi) + "," + this.bBox.Min.X.ToString(nfi) + "," + this.bBox.Max.Y.ToString(nfi) + "," + this.bBox.Max.X.ToString(nfi);
            }

            return this.bBox.Min.X.ToString(nfi) + "," + this.bBox.Min.Y.ToString(nfi) + "," + this.bBox.Max.X.ToString(nfi) + "," + this.bBox.Max.Y.ToString(nfi);

        }
    }
}
