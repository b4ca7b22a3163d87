/*
 * EPSG coordinate system with code "4326", so its value reads "EPSG:4326".
 */
using GIS.Model;

namespace WMS
{
    public class WGS84 : WMSEPSG
    {
        public WGS84(WMSVersion v) : base(v)
        {

        }

        public override string EPSG()
        {
            return "4326";
        }
    }

}
