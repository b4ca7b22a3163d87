/*
 * TIFF image format of a WMS request, with file extension tiff.
 */
namespace WMS
{
    public class WMSTiff : WMSImage
    {
        public WMSTiff() : base()
        {

        }

        public override string Extension()
        {
            return "tiff";
        }
    }
}
