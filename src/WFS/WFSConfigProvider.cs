/*
 * Capabilities source for the WFS import. It fetches the document for a server address, logs the
 * start, the end or the failure, and parses the file with WFS_Capabilities_Reader.
 */
using GIS.Model;
using GIS.Utils;
using System;
using System.Net;

namespace WFS
{
    // Downloads a server's WFS GetCapabilities into path and reads it.
    public class WFSConfigProvider : IGisConfigProvider
    {
        public IGisDataConfig Get(string server, string path, ref GisImport_Log log)
        {
            string url = server + new WFS_Capabilities_Request().ToString();
            try
            {
                log.Downloading(url);
                using (WebClient client = new WebClient())
                    client.DownloadFile(url, path);
                log.DownloadComplete();
                return new WFS_Capabilities_Reader().Load(path);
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
