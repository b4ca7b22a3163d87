/*
 * Leaf layer of a WMS layer tree that gives its extent in any projection from the boxes stored per
 * EPSG code. An exact code match is returned as stored. Otherwise one stored box is reprojected
 * corner by corner and bounded again.
 */
using DotSpatial.Projections;
using GIS.Model;
using BBox = Library.BBox;
using Point = Library.Point;
using System.Collections.Generic;
using System.Linq;

namespace WMS.Model
{
    // A layer of the capabilities' layer tree, with its extents by EPSG code.
    public class WMSLayer : GisLayer
    {
        private Dictionary<int, BBox> _extents;

        public WMSStyles Styles { get; set; } = new WMSStyles();

        public WMSLayer(string name, string title, Dictionary<int, BBox> extents) : base(name, title)
        {
            _extents = extents;
        }

        public override BBox Size(ProjectionInfo projection)
        {
            return Extent(_extents, projection);
        }

        // the extent given in that projection, or else the WGS84 (or first) one reprojected
        internal static BBox Extent(Dictionary<int, BBox> extents, ProjectionInfo projection)
        {
            BBox result;
            // Returns the stored box itself rather than a copy, so changes made by a caller reach
            // the layer.
            if (extents.TryGetValue(projection.AuthorityCode, out result))
                return result;
            result = new BBox();
            // With no extents at all, the result is an empty box, which callers test with IsNull.
            if (extents.Count == 0)
                return result;
            // WGS84 is preferred as the source; otherwise the key that enumerates first is used.
            int code = extents.ContainsKey(4326) ? 4326 : extents.Keys.First();
            BBox b = extents[code];
            // All four corners are used, not just Min and Max, because reprojection can turn and
            // bend the rectangle; the result bounds the four reprojected corners.
            double[] xy = { b.Min.X, b.Min.Y, b.Max.X, b.Min.Y, b.Max.X, b.Max.Y, b.Min.X, b.Max.Y };
            // Converts the 4 x/y pairs in place; the null argument means no z values are given.
            Reproject.ReprojectPoints(xy, null, ProjectionInfo.FromEpsgCode(code), projection, 0, 4);
            for (int i = 0; i < xy.Length; i += 2)
                result.Add(new Point(xy[i], xy[i + 1], 0));
            return result;
        }
    }
}
