/*
 * Capabilities source for the WMS import. It fetches the document for a server address, logs the
 * start, the end or the failure, and parses the file with WMSCapabilitiesReader.
 */
using GIS.Model;
using GIS.Utils;
using System;
using System.Net;

namespace WMS
{
    // Downloads a server's WMS GetCapabilities into path and reads it.
    public class WMSConfigProvider : IGisConfigProvider
    {
        public IGisDataConfig Get(string server, string path, ref GisImport_Log log)
        {
            // The query is appended starting with '?', so server must be an endpoint without a
            // query string of its own.
            string url = server + "?SERVICE=WMS&REQUEST=GetCapabilities";
            try
            {
                log.Downloading(url);
                using (WebClient client = new WebClient())
                    client.DownloadFile(url, path);
                log.DownloadComplete();
                return new WMSCapabilitiesReader().Load(path);
            }
            catch (Exception ex)
            {
                // Any failure of the download or the parse is logged and gives null instead of an
                // exception.
                log.Exception(ex);
                return null;
            }
        }
    }
}
