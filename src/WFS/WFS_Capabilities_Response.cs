/*
 * Reads a loaded WFS capabilities document and exposes the layer names and titles, the overall
 * data extent in WGS 84, and the offered CRS list. Every property re-queries the XML through
 * Features, the FeatureType elements in the root's default namespace, so nothing is cached.
 * IsValid only reports that the file was loaded; the other properties assume their elements exist.
 */
using DotSpatial.Projections;
using GeoAPI.Geometries;
using GIS.Model;
using GML.OGC;
using NetTopologySuite.Geometries;
using NetTopologySuite.GeometriesGraph;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace WFS
{
    public class WFS_Capabilities_Response : WFS_Response, IGisDataConfig
    {
        public WFS_Capabilities_Response(string path)
        : base(path)
        {
        }

        public GisLayers Layers
        {
            get
            {
                GisLayers result = new GisLayers();
                // Title falls back to Name for each FeatureType, and both lists come from the same
                // sequence, so index i in each belongs to the same feature type.
                List<string> titles = Features
                    .Select(f => f.Element(Ns + "Title") ?? f.Element(Ns + "Name"))
                    .Select(n => n.Value)
                    .ToList();
                List<string> names = Features
                    .Select(f => f.Element(Ns + "Name"))
                    .Select(n => n.Value)
                    .ToList();
                for (int i = 0; i < titles.Count; i++)
                {
                    result.Add(new GisLayer(names[i], titles[i]));
                }
                return result;
            }
        }


        // Metadaten:
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Maps each FeatureType Name to its display title; Names must be unique, since
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        public Dictionary<string, string> Typenames
        {
            get
            {
                Dictionary<string, string> typenames = new Dictionary<string, string>();
                List<string> titles = Features
                    .Select(f => f.Element(Ns + "Title") ?? f.Element(Ns + "Name"))
                    .Select(n => n.Value)
                    .ToList();
                List<string> names = Features
                    .Select(f => f.Element(Ns + "Name"))
                    .Select(n => n.Value)
                    .ToList();
                for (int i = 0; i < titles.Count; i++)
                {
                    typenames.Add(names[i], titles[i]);
                }
                return typenames;
            }
        }

        private XNamespace Ns => xdoc.Root.GetDefaultNamespace();

        private IEnumerable<XElement> Features => xdoc.Descendants(Ns + "FeatureType");

        /// <summary>
        /// Merges all ows 1.1 WGS84BoundingBox elements into one EPSG 4326 extent. Boxes (5 47, 6
        /// 48) and (4 49, 7 50) give a min of (4, 47) and a max of (7, 50). At least one box is
        /// needed, because Min over an empty sequence throws.
        /// </summary>
        public WFS_Area Area
        {
            get
            {
                IEnumerable<XElement> bboxs = Features
                    .Descendants("{http://www.opengis.net/ows/1.1}WGS84BoundingBox");

                // The first child of each box is read as its lower corner and the last child as
                // its upper corner.
                var lowerCorners = bboxs
                    .Select(bbox => bbox.FirstNode)
                    .Cast<XElement>();
                var upperCorners = bboxs
                     .Select(bbox => bbox.LastNode)
                    .Cast<XElement>();

                double x1 = lowerCorners.Min(x => Xof(x));
                double y1 = lowerCorners.Min(x => Yof(x));
                double x2 = upperCorners.Max(x => Xof(x));
                double y2 = upperCorners.Max(x => Yof(x));

                Point lb = new Point(x1, y1, 0d);
                Point rt = new Point(x2, y2, 0d);

                ProjectionInfo crc = ProjectionInfo.FromEpsgCode(4326);

                return new WFS_Area(lb, rt, crc);
            }
        }

        private NumberFormatInfo format
        {
            get
            {
                return CultureInfo.CurrentCulture.NumberFormat;
            }
        }

        /// <summary>
        /// Takes the first space-separated token and swaps '.' for the current culture's decimal
        /// separator before parsing with that culture. In this way '5.87 47.27' yields 5.87 under
        /// both '.' and ',' cultures.
        /// </summary>
        private double Xof(XElement element)
        {
            string coordinates = element.Value.Split(' ').First();
            coordinates = coordinates.Replace(".", format.NumberDecimalSeparator);
            return double.Parse(coordinates, format);
        }

        /// <summary>
        /// Works like Xof but on the last token, so '5.87 47.27' yields 47.27.
        /// </summary>
        private double Yof(XElement element)
        {
            string coordinates = element.Value.Split(' ').Last();
            coordinates = coordinates.Replace(".", format.NumberDecimalSeparator);
            return double.Parse(coordinates, format);
        }

        /// <summary>
        /// The default CRS is put first, and Distinct drops its repeat when it is also listed as
        /// OtherCRS.
        /// </summary>
        public List<string> CRSs
        {
            get
            {
                List<string> crsList = Features.Descendants(Ns + "OtherCRS")
                                          .Select(e => e.Value)
                                          .ToList();
                crsList.Insert(0, DefaultCRS_GML);
                return crsList.Distinct().ToList();

            }
        }

        public string DefaultCRS_GML
        {
            get
            {
                // Uses the first DefaultCRS under any FeatureType; First throws when the document
                // has none.
                return Features.Descendants(Ns + "DefaultCRS").First().Value;
            }
        }

        public ProjectionInfo DefaultCRS
        {
            get
            {
                return CRS.ByGMLCode(DefaultCRS_GML).Projection;
            }
        }

        public bool IsValid
        {
            get
            {
                if (xdoc == null) return false;
                return true;
            }
        }
    }
}
