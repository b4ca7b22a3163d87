/*
 * The user's WMS choices, gathered for one GetMap request.
 */
using GIS.Model;
using BBox = Library.BBox;

namespace WMS
{
    public class WMS_SelectedParams
    {
        public BBox Range { get; set; }

        public WMSImage Image { get; set; }

        public GisLayers Layers { get; set; }

        public WMSCoordinates CRS { get; set; }

        public WMSStyles Styles { get; set; }

        public WMSCapabilities Capabilities { get; set; }

        /// <summary>
        /// Both shortcuts read from Capabilities and throw NullReferenceException while it is
        /// unset.
        /// </summary>
        public WMSVersion ServiceVersion => Capabilities.Version;

        public WMSServer Server => Capabilities.Server;
    }
}
