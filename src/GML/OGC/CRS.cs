/*
 * Wraps a DotSpatial projection and parses OGC srsName strings into it: codes ending in CRS84 or
 * CRS:84 map to EPSG 4326, and any other form is read by its trailing digits.
 */
using DotSpatial.Projections;
using System.Text.RegularExpressions;

namespace GML.OGC
{
    // An OGC srsName: EPSG:2180, urn:ogc:def:crs:EPSG::2180, http://www.opengis.net/def/crs/EPSG/0/2180,
    // http://www.opengis.net/gml/srs/epsg.xml#2180, CRS:84, urn:ogc:def:crs:OGC:1.3:CRS84
    public class CRS
    {
        public ProjectionInfo Projection { get; private set; }

        public CRS(ProjectionInfo projection)
        {
            Projection = projection;
        }

        public int EPSG => Projection.AuthorityCode;

        /// <summary>
        /// Always written in the URN form, whatever form the code was parsed from.
        /// </summary>
        public string GmlValue => "urn:ogc:def:crs:EPSG::" + EPSG;

        public static CRS ByGMLCode(string code)
        {
            // Trimming keeps trailing whitespace from defeating the end-of-string anchors below.
            code = code.Trim();
            // Example: "EPSG:2180" and "urn:ogc:def:crs:EPSG::2180" both give 2180, while a code
            // with no trailing digits hands int.Parse an empty string, which throws
            // FormatException.
            int epsg = Regex.IsMatch(code, @"CRS:?84$", RegexOptions.IgnoreCase) ? 4326 : int.Parse(Regex.Match(code, @"(\d+)$").Groups[1].Value);
            return new CRS(ProjectionInfo.FromEpsgCode(epsg));
        }
    }
}
