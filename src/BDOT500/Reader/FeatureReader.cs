/*
 * Parses text that may hold several top-level GML feature elements with no common root by reading
 * it as an XML fragment, and wraps each element as a feature; Create picks ReferencingFeature when
 * any direct child carries xlink:href.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BDOT500.DataModel;

namespace BDOT500.Reader
{
    // the features of a text holding one or more GML feature elements one after another
    public static class FeatureReader
    {
        public static List<FeatureBase> Read(string text)
        {
            var result = new List<FeatureBase>();
            // Null or blank text gives an empty list without creating a reader.
            if (string.IsNullOrWhiteSpace(text)) return result;
            var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
            using (var reader = XmlReader.Create(new StringReader(text), settings))
            {
                reader.MoveToContent();
                while (!reader.EOF)
                {
                    // XNode.ReadFrom consumes the whole element and leaves the reader after it, so
                    // only other nodes need an explicit Read.
                    if (reader.NodeType == XmlNodeType.Element)
                        result.Add(Create((XElement)XNode.ReadFrom(reader)));
                    else
                        reader.Read();
                }
            }
            return result;
        }

        public static FeatureBase Create(XElement xml)
        {
            if (xml.Elements().Any(e => e.Attribute(FeatureBase.XLink + "href") != null))
                return new ReferencingFeature(xml);
            return new FeatureBase(xml);
        }
    }
}
