/*
 * Server preset holding a fixed service address.
 */
namespace WMS
{
internal class WMSgdos : WMSServer
    {
        /// http://wms.gdos.gov.pl/geoserver/wms
         
         internal WMSgdos() : base("http://wms.gdos.gov.pl/geoserver/wms")
        {

        }
    }
}
