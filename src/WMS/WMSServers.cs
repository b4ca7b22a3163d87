/*
 * WMS server list: the generic GisServers wired to the WMS capabilities provider.
 */
using GIS;

namespace WMS
{
    public class WMSServers : GisServers
    {
        public WMSServers(string servers, string cacheStore, string configurationsPath)
        : base(servers, new WMSConfigProvider(), cacheStore, configurationsPath)
        {
        }
    }
}
