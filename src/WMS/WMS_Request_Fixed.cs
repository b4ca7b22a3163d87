/*
 * Request built from a ready-made server address and query text. The two are joined with no
 * separator, so the query must start with its own '?'.
 */
using System;

namespace WMS
{
    public class WMS_Request_Fixed : IWMSRequest, GIS.Model.IGisRequest
    {
        string _server;
        string _request;
        public WMS_Request_Fixed(string server, string request)
        {
            _server = server;
            _request = request;
        }

        public override string ToString()
        {
            return _server + _request;
        }

        public string ImageExtension()
        {
            // Always reports png, whatever the query asks for.
            return "png";
        }
        public Uri URI()
        {
            return new Uri(this.ToString());
        }

        public  bool IsComplete()
        {
            return this.IsInitialized();
        }

        public  bool IsInitialized()
        {
            if (String.IsNullOrEmpty(_server))
                return false;

            if (String.IsNullOrEmpty(_request))
                return false;

            return true;
        }

        /// <summary>
        /// Ignores the size; the query text is used as given.
        /// </summary>
        public void SetImageSize(int W, int H)
        {

        }

    }
}
