/*
 * Parses a WMS capabilities XML file into a WMSCapabilities object in one forward pass. Load
 * streams the elements and hands each Service, GetMap and Layer subtree to a helper that fills the
 * shared Capabilities field. Service supplies the size limits and title, GetMap the image formats,
 * and Layer the recursive layer tree with styles and bounding boxes. CRS objects take the version
 * read from the root element's attribute, so they rely on the root coming before the layers.
 * Coordinate systems from every layer go into one document-wide list.
 */
using DotSpatial.Projections;
using GIS.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WMS.Model;
using GIS.Utils;
using BBox = Library.BBox;

namespace WMS
{
    public class WMSCapabilitiesReader : IGisCapabilitiesReader
    {
        /// <summary>
        /// Replaced on each Load call; the helpers write into it, so it must be set before they
        /// run.
        /// </summary>
        public WMSCapabilities Capabilities;
        /// <summary>
        /// Key under which geographic bounding boxes are stored, and the fallback projection when a
        /// BoundingBox CRS can't be resolved.
        /// </summary>
        ProjectionInfo wgs84 = ProjectionInfo.FromEpsgCode(4326);

        public WMSCapabilitiesReader()
        {
           
        }
        /// <summary>
        /// Root element names accepted as a capabilities document; a new list is built on every
        /// access.
        /// </summary>
        private List<String> CapabilitiesNames
        {
            get
            {
                List<string> result = new List<string>();
                result.Add("WMS_Capabilities");
                result.Add("WMT_MS_Capabilities");
                return result;
            }
        }
       
        /// <summary>
        /// Returns null and leaves Capabilities untouched when the file is missing. Otherwise it
        /// returns a new Capabilities even if no recognised element was found, so callers should
        /// check IsValid.
        /// </summary>
        public  IGisDataConfig Load(string path)
        {
            if (!File.Exists(path))
                return null;

            this.Capabilities = new WMSCapabilities();

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are parsed, but with no resolver no external resource is fetched.
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            // This is the root element, so the version is set before any CRS
                            // element inside a Layer is reached.
                            if (this.CapabilitiesNames.Contains(reader.Name))
                            {
                                encodeVersion(reader.GetAttribute("version"));
                            }
                            else if (reader.Name == "Service")
                            {
                                if (!encodeService(reader))
                                    continue;
                            }
                            else if (reader.Name == "GetMap")
                            {
                                if (!encodeMap(reader))
                                    continue;
                            }
                            else if (reader.Name == "Layer")
                            {
                                // Loading the subtree consumes the whole Layer element, so nested
                                // Layer elements are handled by encodeLayer and never reach this
                                // loop.
                                XElement node = XElement.Load(reader.ReadSubtree());

                                if (node == null)
                                    continue;

                                if (node.Name.LocalName == "Layer")
                                {
                                    IGisLayer layer = encodeLayer(node);

                                    // Each top-level Layer replaces the previous value. The cast
                                    // yields null if encodeLayer returned something that isn't a
                                    // GisLayers.
                                    this.Capabilities.Layers = layer as GisLayers;
                                }
                            }

                            break;

                    }
                }
                reader.Close();
            }

         

            return Capabilities;
        }

        //obraz
        private bool encodeMap(XmlReader reader)
        {
            // Each Format child is turned into an image type by WMSImageFactory. Unrecognised
            // formats such as "text/html" are dropped. Duplicates are kept: "image/png" and
            // "image/png8" both add a png entry.
            XElement node = XElement.Load(reader.ReadSubtree());

            if (node == null)
                return false;

            foreach (XElement n in node.Elements())
            {
                string name = n.Name.LocalName;
                if (name == "Format")
                {
                    WMSImage image = WMSImageFactory.Create(n.Value);
                    if (image != null)
                    {
                        Capabilities.ImagesFormats.Add(image);
                    }

                }
            }
            return true;
        }

        private bool encodeService(XmlReader reader)
        {
            // Only MaxWidth, MaxHeight and Title are taken. The sizes are kept as raw text under
            // their element name, so a service without MaxWidth leaves Width null and the
            // capabilities invalid.
            XElement node = XElement.Load(reader.ReadSubtree());

            if (node == null)
            {
                return false;
            }


            foreach (XElement n in node.Elements())
            {
                string name = n.Name.LocalName;
                if (name == "MaxWidth")
                {
                    string val = n.Value;
                    Capabilities.Width = new WMSParam_Txt(name, val);
                }
                if (name == "MaxHeight")
                {
                    string val = n.Value;
                    Capabilities.Height = new WMSParam_Txt(name, val);
                }


                if (name == "Title")
                {
                    this.Capabilities.Title = n.Value;
                }

            }


            return true;
        }

        /// <summary>
        /// Builds one node of the layer tree from a Layer element, recursing into each child Layer
        /// element.
        /// </summary>
        private IGisLayer encodeLayer(XElement el)
        {
            try
            {
                WMS.Model.WMSLayers grandpa = new Model.WMSLayers();
                string name = "";
                string title ="";
                WMSStyles styles = new WMSStyles();
                // Bounding boxes keyed by authority code. A later box with the same code
                // overwrites an earlier one, so EX_GeographicBoundingBox and LatLonBoundingBox
                // both go under the WGS84 key and the last one read wins.
                Dictionary<int, BBox> _LocalExtends = new Dictionary<int, BBox>();
                WMSCRSs _CRSs = new WMSCRSs();

                foreach (XElement n in el.Elements())
                { 

                    string node = n.Name.LocalName;
                    if (node == "Layer")
                    {
                        IGisLayer layer = encodeLayer(n);
                        grandpa.Add(layer);
                    }
                    else if (node == "Name")
                        name = n.Value;
                    else if (node == "Title")
                        title = n.Value;
                    else if (node == "Style")
                    {
                        foreach (XElement nSubNode in n.Elements())
                        {
                            if (nSubNode.Name.LocalName == "Name")
                                styles.Add(new WMSStyle(nSubNode.Value));
                        }
                    }
                    else if (node == "EX_GeographicBoundingBox")
                    {
                        BBox newbox = encode_EX_GeographicBoundingBox(n);
                        _LocalExtends[this.wgs84.AuthorityCode] = newbox;
                    }
                    else if (node == "LatLonBoundingBox")
                    {
                        BBox newbox = encode_LatLonBoundingBox(n);
                        _LocalExtends[this.wgs84.AuthorityCode] = newbox;
                    }
                    else if (node == "BoundingBox")
                    {
                        KeyValuePair<ProjectionInfo, BBox> lbb = encode_LocalBoundingBox(n); 
                        if(lbb.Key != null)
                            _LocalExtends[lbb.Key.AuthorityCode] = lbb.Value;
                    }
                    else if (node == "CRS")
                    {
                        // CRS and SRS values go into the document-wide Capabilities.CRS list, not
                        // into this layer.
                        encodeCRS(n);
                    }
                    else if (node == "SRS")
                    {
                        encodeCRS(n);
                    }

                }//for each

                // Any child layer makes this node a group. A group keeps its name, title and
                // styles but not its own bounding boxes.
                if (grandpa.Count > 0)
                {
                    //GROUP layer
                    if (!String.IsNullOrEmpty(name))
                        grandpa.SetName(name);
                    if (!String.IsNullOrEmpty(title))
                        grandpa.SetTitle(title);

                    grandpa.Styles = styles;
                    // An empty style name is added when none were listed, so every group carries
                    // at least one style entry.
                    if (grandpa.Styles.Count == 0)
                        grandpa.Styles.Add("");

                    return grandpa;
                }

                //LAYER
                WMS.Model.WMSLayer realLayer = new WMS.Model.WMSLayer(name, title, _LocalExtends);
                realLayer.Styles = styles;
                // An empty style name is added here as well, so every leaf layer also has one
                // style entry.
                if (realLayer.Styles.Count == 0)
                    realLayer.Styles.Add("");

                return  realLayer;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Matches the element text, ignoring case, against three known systems: "EPSG:2180" gives
        /// a PUWG1992 and "CRS:84" gives a CRS84. Anything else becomes a WMSEPSG_fixed. Each
        /// object takes Capabilities.Version, so a null version makes its Label "SRS". WMSCRSs.Add
        /// drops repeats.
        /// </summary>
        private void  encodeCRS(XElement elem)
        {
            string testval = elem.Value;
            WMSCoordinates wgs84 = new WGS84(Capabilities.Version);
            WMSCoordinates puwg1992 = new PUWG1992(Capabilities.Version);
            WMSCoordinates crs84 = new CRS84(Capabilities.Version);
            if (testval.Equals(wgs84.Value(), StringComparison.InvariantCultureIgnoreCase))
                Capabilities.CRS.Add(wgs84);
            else if (testval.Equals(puwg1992.Value(), StringComparison.InvariantCultureIgnoreCase))
                Capabilities.CRS.Add(puwg1992);
            else if (testval.Equals(crs84.Value(), StringComparison.InvariantCultureIgnoreCase))
                Capabilities.CRS.Add(crs84);
            else
                Capabilities.CRS.Add(new WMSEPSG_fixed(Capabilities.Version, testval));

        }

        /// <summary>
        /// Reads the four bound children with '.' decimals into a box that starts at 0,0,0,0, so a
        /// missing child leaves that side at 0. On a parse error the exception is printed and the
        /// box is returned with the sides set before the failure.
        /// </summary>
        private BBox encode_EX_GeographicBoundingBox(XElement xlayer)
        {
            BBox result = new BBox(0, 0, 0, 0);
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
          
            try
            {
                System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                nfi.NumberDecimalSeparator = ".";
                foreach (XElement val in xlayer.Elements())
                {
                    if (val.Name.LocalName == "westBoundLongitude")
                        result.SetMinX(Convert.ToDouble(val.Value, nfi));
                    else if (val.Name.LocalName == "eastBoundLongitude")
                        result.SetMaxX(Convert.ToDouble(val.Value, nfi));
                    else if (val.Name.LocalName == "southBoundLatitude")
                        result.SetMinY(Convert.ToDouble(val.Value, nfi));
                    else if (val.Name.LocalName == "northBoundLatitude")
                        result.SetMaxY(Convert.ToDouble(val.Value, nfi));
                }
            }
            catch (SystemException ex)
            {
                WMSPrinter.Print("\n");
                WMSPrinter.Print(ex.ToString());
            }

            return result;
        }

       /// <summary>
       /// Works like the geographic reader, but takes child elements named minx, maxx, miny and
       /// maxy.
       /// </summary>
       private BBox encode_LatLonBoundingBox(XElement xlayer)
        {
            BBox result = new BBox(0, 0, 0, 0);
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

            try
            {
                System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                nfi.NumberDecimalSeparator = ".";
                foreach (XElement val in xlayer.Elements())
                {
                    if (val.Name.LocalName == "minx")
                        result.SetMinX(Convert.ToDouble(val.Value, nfi));
                    else if (val.Name.LocalName == "maxx")
                        result.SetMaxX(Convert.ToDouble(val.Value, nfi));
                    else if (val.Name.LocalName == "miny")
                        result.SetMinY(Convert.ToDouble(val.Value, nfi));
                    else if (val.Name.LocalName == "maxy")
                        result.SetMaxY(Convert.ToDouble(val.Value, nfi));
                }
            }
            catch (SystemException ex)
            {
                WMSPrinter.Print("\n");
                WMSPrinter.Print(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Reads the coordinates and the CRS or SRS from attributes and pairs the box with its
        /// resolved projection.
        /// </summary>
        private KeyValuePair<ProjectionInfo, BBox> encode_LocalBoundingBox(XElement xlayer)
        {
            BBox result = new BBox(0, 0, 0, 0);
            ProjectionInfo bboxCRS = null;

            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

            try
            {
                System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                nfi.NumberDecimalSeparator = ".";

                foreach (XAttribute attr in xlayer.Attributes())
                {
                    if (attr.Name == "minx")
                        result.SetMinX(Convert.ToDouble(attr.Value, nfi));
                    else if (attr.Name == "maxx")
                        result.SetMaxX(Convert.ToDouble(attr.Value, nfi));
                    else if (attr.Name == "miny")
                        result.SetMinY(Convert.ToDouble(attr.Value, nfi));
                    else if (attr.Name == "maxy")
                        result.SetMaxY(Convert.ToDouble(attr.Value, nfi));
                    else if (attr.Name == "CRS" || attr.Name == "SRS")
                    {
                        string crs = attr.Value;
                        // The value must contain exactly one colon. "EPSG:2180" gives code 2180,
                        // while "urn:ogc:def:crs:EPSG::4326" splits into more parts and is
                        // skipped.
                        string[] crsParams = crs.Split(':');
                        if (crsParams.Length != 2)
                            continue;
                        string crsNumber = crsParams[1];
                        if (crsNumber == "84")//on main geoportal site
                            crsNumber = "4326";
                        else if (crsNumber == "102100")
                            crsNumber = "3857";

                        int val;
                        if (int.TryParse(crsNumber, out val))
                        {
                            try {
                                // The second lookup replaces the first and uses the value's prefix
                                // as the authority, so "CRS:84" ends up as authority "CRS" with
                                // code 4326. If the second lookup throws, the EPSG result stays;
                                // if both throw, the projection stays null.
                                bboxCRS = ProjectionInfo.FromEpsgCode(val);
                                bboxCRS = DotSpatial.Projections.ProjectionInfo.FromAuthorityCode(crsParams[0],val);
                            }
                            catch
                            {
                            }

                        }

                    }

                }
            }
            catch (SystemException ex)
            {
                WMSPrinter.Print("\n");
                WMSPrinter.Print(ex.ToString());
            }

            //if was empty fixed
            if (bboxCRS == null)
                bboxCRS = this.wgs84;

            // With the fallback, the box of an unresolved or missing CRS is stored under the WGS84
            // code.
            return new KeyValuePair<ProjectionInfo, BBox>(bboxCRS, result);
        }

        /// <summary>
        /// Only these three exact strings are recognised. Any other value, or a missing attribute,
        /// leaves Version as it was, which is null for a fresh Capabilities.
        /// </summary>
        private void encodeVersion(string val)
        {
            if (val == "1.1.0")
            {
                this.Capabilities.Version = new WMS_Ver1_1_0();
            }
            else if (val == "1.1.1")
            {
                this.Capabilities.Version = new WMS_Ver1_1_1();
            }
            else if (val == "1.3.0")
            {
                this.Capabilities.Version = new WMS_Ver1_3_0();
            }

        }
    }
}
