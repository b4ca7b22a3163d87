/*
 * AsDocument reads the namespace manager from NameSpaceStore so each stored fragment parses with
 * its prefixes resolved. It then creates a root in the first member's namespace and declares every
 * stored prefix on it. When SchemasStore has entries it adds xsi:schemaLocation, and finally it
 * appends the members in the order they were added. Subclasses supply both stores.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace GML
{
    // Rebuilds a GML document from the features' XML kept in the drawing, with the stored namespaces and schemas.
    public abstract class GMLDocBuilder
    {
        private const string xsi = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Order is kept: members appear in the output in the order AddFeature received them.
        /// </summary>
        private List<string> _features = new List<string>();

        protected abstract GML_NamespaceStore NameSpaceStore { get; }

        protected abstract GML_SchemasStore SchemasStore { get; }

        public void AddFeature(string xml)
        {
            _features.Add(xml);
        }

        public XmlNode AsDocument()
        {
            XmlNamespaceManager ns;
            // When the store holds no data, Read hands back an empty manager.
            NameSpaceStore.Read(out ns);
            // The document shares the manager's name table, which the parser context below also
            // uses.
            XmlDocument doc = new XmlDocument(ns.NameTable);
            XmlParserContext context = new XmlParserContext(null, ns, null, XmlSpace.None);
            // Fragment conformance lets each string be a lone element without an XML declaration.
            XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
            List<XmlNode> members = new List<XmlNode>();
            foreach (string xml in _features)
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings, context))
                {
                    // Skips leading whitespace or comments so ReadNode starts at the element.
                    reader.MoveToContent();
                    members.Add(doc.ReadNode(reader));
                }
            if (members.Count == 0)
                return null;

            // For example, if the first member is gml:featureMember, the root becomes
            // gml:FeatureCollection in the same namespace.
            XmlElement root = doc.CreateElement(members[0].Prefix, "FeatureCollection", members[0].NamespaceURI);
            doc.AppendChild(root);
            // Copies the prefixes before adding attributes, and leaves out the default and the
            // reserved xml and xmlns prefixes.
            foreach (string prefix in ns.Cast<string>().ToList())
                if (prefix != "" && prefix != "xml" && prefix != "xmlns")
                    root.SetAttribute("xmlns:" + prefix, ns.LookupNamespace(prefix));
            Dictionary<string, string> schemas = SchemasStore.Read();
            if (schemas.Count > 0)
            {
                // xsi is declared here only when no stored prefix already maps to its namespace.
                if (ns.LookupPrefix(xsi) == null)
                    root.SetAttribute("xmlns:xsi", xsi);
                // Keys are turned back from prefixes into namespace URIs, and a key that is not a
                // known prefix is used as the URI itself. For example, prefix app bound to urn:app
                // with app.xsd gives "urn:app app.xsd".
                root.SetAttribute("schemaLocation", xsi, string.Join(" ", schemas.Select(s => (ns.LookupNamespace(s.Key) ?? s.Key) + " " + s.Value)));
            }
            members.ForEach(m => root.AppendChild(m));
            return doc;
        }
    }
}
