/*
 * Builds a WFS 2.0.0 GetFeature query for the chosen type names, CRS and bounding box, with the
 * paging range that WFS_Client sets through SetRange.
 */
using DotSpatial.Projections;
using GIS.Model;
using GML.OGC;

namespace WFS
{
    public class WFS_Data_Request : IPaginatedGisRequest
    {
        public WFS_Area Area { get; set; }
        public string Typenames { get; set; }
        public string Typename { get; set; }

        public ProjectionInfo CRC;

        private readonly string service = "SERVICE=WFS";
        private readonly string request = "&REQUEST=GetFeature&VERSION=2.0.0";

        private int _startIndex;
        private int _count;

        public WFS_Data_Request()
        {
            _startIndex = 0;
            _count = 0;
            CRC = null;
        }

        /// <summary>
        /// Throws WFS_Error_NotInitializedRequest unless CRC, Area, Typenames and Typename are all
        /// set. COUNT stays 0 until SetRange; after SetRange(1000, 1000) the query carries
        /// STARTINDEX=1000&amp;COUNT=1000. The BBOX value ends with the area's own CRS as its fifth
        /// item.
        /// </summary>
        public override string ToString()
        {
            if (!IsInitialized())
                throw new WFS_Error_NotInitializedRequest();
            return "?" + service + request
                + "&TYPENAMES=" + Typenames + "&TYPENAME=" + Typename
                + "&STARTINDEX=" + _startIndex.ToString()
                + "&COUNT=" + _count.ToString()
                + "&SRSNAME=" + new CRS(CRC).GmlValue
                + "&BBOX=" + Area.ToString();
        }
        private bool IsInitialized()
        {
            if (CRC == null) return false;
            if (Area == null) return false;
            if (string.IsNullOrEmpty(Typenames)) return false;
            if (string.IsNullOrEmpty(Typename)) return false;
            return true;
        }

        public void SetRange(int startIndex, int count)
        {
            _startIndex = startIndex;
            _count = count;
        }
    }
}
