/*
 * Assembles a map request URL from the chosen server, version, coordinate system, image format,
 * bounding box, layers and styles, plus optional extra parameters. Either constructor sets the
 * parts, ToString joins them in a fixed order, and URI turns that text into a Uri. IsInitialized
 * and IsComplete report whether the required parts are present. SetImageSize writes the pixel size
 * into the format object.
 */
using GIS.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WMS
{
    public class WMSRequest : IWMSRequest, IGisRequest
    {

        /// <summary>
        /// Extra parameters added through Add; the list stays null until the first Add.
        /// </summary>
        List<GisParam> _params;

        public WMSRequest(WMSServer server, WMSVersion ver, WMSCoordinates crs, WMSImage format, WMSBBox size, GisLayers layers, WMSStyles styles)
        {
            this.Service = new WMSService();
            this.Serwer = server;
            this.Version = ver;
            this.Crs = crs;
            this.Format = format;
            this.Size = size;
            this.Layers = layers;
            this.Styles = styles;
        }

        public WMSRequest(WMS_SelectedParams parameters)
        {
            this.Service = new WMSService();
            this.Serwer = parameters.Server;
            this.Version = parameters.ServiceVersion;
            this.Crs = parameters.CRS;
            this.Format = parameters.Image;
            // The box is always wrapped here, so Size is never null with this constructor even
            // when Range is null; WMSBBox then returns a message text as its value.
            this.Size = new WMSBBox(parameters.Range , parameters.ServiceVersion );
            this.Layers = parameters.Layers;
            this.Styles = parameters.Styles;
        }

        public override string ToString()
        {
            // Order: server, '?', then service, version, format, layers, CRS, the optional box,
            // styles and extras, each after '&'. Every required part except Size must be non-null,
            // or this throws NullReferenceException. Null extras are skipped.
            string result =  Serwer.ToString() + "?" +
                Service.ToString() + "&" +
                Version.ToString() + "&" +
                Format.ToString() + "&" +
                Layers.ToString()+ "&" + 
                Crs.ToString();

            if (Size != null)
                result += "&" + Size.ToString();

            result += "&" + Styles.ToString();
            
            if (this._params == null)
            {
                return result;
            }

            foreach(GisParam param in this._params)
            {
                if (param == null)
                    continue;
                result += "&" + param.ToString();
            }

            return result;
        }

        public Uri URI()
        {
            // Throws UriFormatException when the joined text isn't a valid absolute URI.
            return new Uri(this.ToString());
        }

        //SELECTED PARAMETERS
        internal WMSImage Format { get; set; }//additional from server

        internal WMSServer Serwer  { get; set; }

        internal  WMSBBox Size { get; set; }

        internal WMSStyles Styles { get;set; }//additional from layers

        internal  GisLayers Layers { get; set; }//additional from server

        internal  WMSVersion  Version { get; set; }//additional from server

        internal  WMSCoordinates Crs { get; set; }//additional from server

        internal  WMSService Service { get; set; }//additional from server

        /// <summary>
        /// Duplicates aren't checked; each parameter is appended, in call order, after the styles.
        /// </summary>
        public void Add(GisParam param)
        {
            if (_params == null)
            {
                _params = new List<GisParam>();
            }

            _params.Add(param);
        }

        public double Width()
        {
            // Read from the format object, so it stays 0 until SetImageSize or a sized format
            // supplies it.
            return Format.W;
        }

        public double Height()
        {
            return Format.H;
        }
        public string ImageExtension()
        {
            return Format.Extension();
        }

        /// <summary>
        /// Adds the Size check to IsInitialized; only the first constructor can leave Size null.
        /// </summary>
        public bool IsComplete()
        {
            if (!IsInitialized())
                return false;

            if (this.Size == null)
                return false;

            return true;
        }

        public  bool IsInitialized()
        {
            if (Serwer == null)
                return false;

            if (Version == null)
                return false;

            if (Crs == null)
                return false;

            if (Format == null)
                return false;

            if (Layers == null)
                return false;

            if (Styles == null)
                return false;

            return true;
        }

        /// <summary>
        /// Writes to the Format object this request holds, so any other holder of that same object
        /// sees the new size. Throws when Format is null.
        /// </summary>
        public void SetImageSize(int W, int H)
        {
            Format.W = W;
            Format.H = H;
        }

    }
}
