/*
 * Wraps a GML feature element and reads and edits it in place. Simple child elements act as named
 * string attributes, and a direct child carrying xlink:href is the link to another feature. The
 * poliliniaKierunkowa child holds a direction polyline as a posList of coordinates. Every getter
 * and setter works on the wrapped XElement, so edits show up in Xml and ToString with no separate
 * save step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BDOT500.DataModel
{
    // one BDOT500 feature: its GML element; simple child elements are its attributes
    public class FeatureBase
    {
        public static readonly XNamespace Gml = "http://www.opengis.net/gml/3.2";
        public static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";
        /// <summary>
        /// Name of the child holding the direction polyline; it is kept out of Attributes and
        /// handled only by Direction and SetDirection.
        /// </summary>
        public const string DIRECTION = "poliliniaKierunkowa";

        public XElement Xml { get; }

        public FeatureBase(XElement xml)
        {
            Xml = xml;
        }

        public string TypeName => Xml.Name.LocalName;

        /// <summary>
        /// Matches the first attribute with local name "id" in any namespace, e.g. gml:id; null
        /// when there is none.
        /// </summary>
        public string Id => Xml.Attributes().FirstOrDefault(a => a.Name.LocalName == "id")?.Value;

        /// <summary>
        /// Names come in document order; a name that occurs twice is listed twice, though the
        /// indexer only reaches the first.
        /// </summary>
        public IEnumerable<string> Attributes =>
            Xml.Elements().Where(e => !e.HasElements && e.Attribute(XLink + "href") == null && e.Name.LocalName != DIRECTION).Select(e => e.Name.LocalName);

        public string this[string name]
        {
            get => Element(name)?.Value;
            // Missing elements are not created, so writing an unknown name does nothing; null is
            // stored as empty text.
            set { var e = Element(name); if (e != null) e.Value = value ?? ""; }
        }

        public XElement Element(string name) => Xml.Elements().FirstOrDefault(e => e.Name.LocalName == name);

        public bool HasDirection => Element(DIRECTION) != null;

        // the direction polyline as a gml:LineString, coordinates in drawing order "x y"
        public string Direction => Element(DIRECTION)?.Descendants().FirstOrDefault(e => e.Name.LocalName == "posList")?.Value ?? "";

        public void SetDirection(IEnumerable<Tuple<double, double>> points)
        {
            var e = Element(DIRECTION);
            // Features without a direction element are left unchanged.
            if (e == null) return;
            // Invariant culture keeps "." as the decimal point, e.g. points (1.5, 2) and (3, 4)
            // give "1.5 2 3 4".
            string posList = string.Join(" ", points.Select(p => p.Item1.ToString(CultureInfo.InvariantCulture) + " " + p.Item2.ToString(CultureInfo.InvariantCulture)));
            // Reuses the namespace of the feature's own id attribute so the new LineString matches
            // the document's GML namespace, falling back to GML 3.2.
            XNamespace gml = Xml.Attributes().FirstOrDefault(a => a.Name.LocalName == "id")?.Name.Namespace;
            if (gml == null || gml == XNamespace.None) gml = Gml;
            // ReplaceNodes drops whatever the direction element held before; the LineString id is
            // the feature id, or the type name, plus "_poliliniaKierunkowa".
            e.ReplaceNodes(new XElement(gml + "LineString", new XAttribute(gml + "id", (Id ?? TypeName) + "_" + DIRECTION),
                new XElement(gml + "posList", posList)));
        }

        public override string ToString() => Xml.ToString(SaveOptions.DisableFormatting);
    }

    // a feature pointing at another one by an xlink:href element
    public class ReferencingFeature : FeatureBase, IReferencable
    {
        public ReferencingFeature(XElement xml) : base(xml) { }

        /// <summary>
        /// First child carrying xlink:href; First throws when there is none, which
        /// FeatureReader.Create avoids by building this type only when such a child exists.
        /// </summary>
        public XElement Reference => Xml.Elements().First(e => e.Attribute(XLink + "href") != null);

        // null (no feature found to refer to) leaves the reference as it is
        public string Referenced
        {
            // TrimStart removes every leading '#', so "#abc" gives "abc".
            get => Reference.Attribute(XLink + "href").Value.TrimStart('#');
            set { if (value != null) Reference.SetAttributeValue(XLink + "href", "#" + value); }
        }
    }
}
