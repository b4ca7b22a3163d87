/*
 * Loads a GML file and exposes its features, namespaces and schema locations. Read collects the
 * namespaces first because ReadSchemas needs them to turn schema URIs into prefixes. It then
 * splits every featureMembers element into separate featureMember wrappers, so the final XPath
 * query returns one member node per feature.
 */
using System.Collections.Generic;
using System.Xml;

namespace GML
{
    public class GMLReader
    {
        private const string xsi = "http://www.w3.org/2001/XMLSchema-instance";
        // the root and the collections in it (WFS 2.0 nests one per feature type)
        private const string collections = "(/*|//*[local-name()='FeatureCollection'])";

        public XmlNodeList Features { get; private set; }

        public XmlNamespaceManager Namespaces { get; private set; }

        /// <summary>
        /// Keys are namespace prefixes where the document declares one, otherwise the namespace
        /// URI. This is the form GMLDocBuilder expects back from its schemas store.
        /// </summary>
        public Dictionary<string, string> Schemas { get; private set; } = new Dictionary<string, string>();

        public void Read(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            Namespaces = XML_NamespacesReader.NameSpaces(doc);
            Schemas = ReadSchemas(doc.DocumentElement);
            SplitFeatureMembers(doc);
            // Takes featureMember or member children of the root or of any nested
            // FeatureCollection. Wrappers that hold a nested collection are skipped, so a WFS 2.0
            // member is not returned whole, while its inner members match through the nested
            // branch.
            Features = doc.SelectNodes(collections + "/*[(local-name()='featureMember' or local-name()='member') and not(*[local-name()='FeatureCollection'])]");
        }

        private Dictionary<string, string> ReadSchemas(XmlElement root)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            // schemaLocation is a whitespace-separated list of namespace and location pairs. For
            // example, "urn:a a.xsd urn:b b.xsd" gives two entries.
            string[] items = root.GetAttribute("schemaLocation", xsi).Split(new[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A trailing unpaired item is dropped, and a repeated key keeps the last location.
            for (int i = 0; i + 1 < items.Length; i += 2)
                result[Namespaces.LookupPrefix(items[i]) ?? items[i]] = items[i + 1];
            return result;
        }

        // gml:featureMembers holds many features: give each one its own gml:featureMember
        private void SplitFeatureMembers(XmlDocument doc)
        {
            foreach (XmlNode members in doc.SelectNodes(collections + "/*[local-name()='featureMembers']"))
            {
                // AppendChild moves the node out of members, so FirstChild advances until the
                // element is empty.
                while (members.FirstChild != null)
                {
                    XmlElement member = doc.CreateElement(members.Prefix, "featureMember", members.NamespaceURI);
                    member.AppendChild(members.FirstChild);
                    // Inserting before the old element keeps the features in document order.
                    members.ParentNode.InsertBefore(member, members);
                }
                members.ParentNode.RemoveChild(members);
            }
        }
    }
}
