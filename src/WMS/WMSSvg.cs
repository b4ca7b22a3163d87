/*
 * SVG image format of a WMS request, whose files get the extension svg.
 */
namespace WMS
{
    public class WMSSvg : WMSImage
    {
        public WMSSvg() : base()
        {

        }

        public override string Extension()
        {
            return "svg";
        }

        public override string ToString()
        {
            // Rewrites image/svg in the base text to the MIME type image/svg+xml.
            return base.ToString().Replace("image/svg", "image/svg+xml");
        }
    }
}
