/*
 * Server preset holding a fixed service address and nothing else.
 */
namespace WMS
{
    public class WMSGeoportal : WMSServer
    {
        ///"http://mapy.geoportal.gov.pl/wss/service/img/guest/SOZO/MapServer/WMSServer"
        public WMSGeoportal() : base("http://mapy.geoportal.gov.pl/wss/service/img/guest/SOZO/MapServer/WMSServer")
        {

        }
    }
}
