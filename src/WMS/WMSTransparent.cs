/*
 * The TRANSPARENT parameter of a WMS request, written as upper-case TRUE or FALSE.
 */
using GIS.Model;

namespace WMS
{
    public class WMSTransparent : GisParam
    {
        private bool _transparent;

        public WMSTransparent(bool transparent)
        {
            _transparent = transparent;
        }

        public override string Label()
        {
            return "TRANSPARENT";
        }

        public override string Value()
        {
            return _transparent ? "TRUE" : "FALSE";
        }
    }
}
