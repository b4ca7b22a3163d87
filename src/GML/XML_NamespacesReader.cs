/*
 * Builds an XmlNamespaceManager that holds the prefixed namespaces used by a node, by its
 * descendant elements and by its ancestors, so XPath queries can use the document's own prefixes.
 * The node's subtree is walked depth-first, then each ancestor is read alone, and the first URI
 * seen for a prefix wins. If no "gml" prefix was found, the first collected prefix whose URI
 * starts with the GML namespace base is also registered as "gml".
 */
using System.Xml;

namespace GML
{
    public static class XML_NamespacesReader
    {
        public static XmlNamespaceManager NameSpaces(XmlNode node)
        {
            // A document node has no OwnerDocument, so it is used directly; the manager shares
            // that document's name table.
            XmlDocument doc = node as XmlDocument ?? node.OwnerDocument;
            XmlNamespaceManager result = new XmlNamespaceManager(doc.NameTable);
            Collect(node, result);
            for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                Add(parent, result);
            // Local scope here means exactly the prefixes added above, so only prefixes found in
            // the XML are tried as the GML alias.
            if (result.LookupNamespace("gml") == null)
                foreach (string prefix in result.GetNamespacesInScope(XmlNamespaceScope.Local).Keys)
                    if (result.LookupNamespace(prefix).StartsWith("http://www.opengis.net/gml"))
                    {
                        result.AddNamespace("gml", result.LookupNamespace(prefix));
                        break;
                    }
            return result;
        }

        private static void Collect(XmlNode node, XmlNamespaceManager ns)
        {
            Add(node, ns);
            foreach (XmlNode child in node.ChildNodes)
                if (child is XmlElement)
                    Collect(child, ns);
        }

        private static void Add(XmlNode node, XmlNamespaceManager ns)
        {
            if (!(node is XmlElement))
                return;
            Add(node.Prefix, node.NamespaceURI, ns);
            foreach (XmlAttribute a in node.Attributes)
            {
                // An xmlns:p declaration carries the prefix p in LocalName and its URI in Value;
                // other attributes contribute their own prefix and namespace.
                if (a.Prefix == "xmlns")
                    Add(a.LocalName, a.Value, ns);
                else
                    Add(a.Prefix, a.NamespaceURI, ns);
            }
        }

        private static void Add(string prefix, string uri, XmlNamespaceManager ns)
        {
            // Unprefixed (default) namespaces, the xmlns prefix itself and empty URIs are skipped.
            if (string.IsNullOrEmpty(prefix) || prefix == "xmlns" || string.IsNullOrEmpty(uri))
                return;
            // Keeps the first binding, so the node's own subtree, in document order, takes
            // precedence over its ancestors.
            if (ns.LookupNamespace(prefix) == null)
                ns.AddNamespace(prefix, uri);
        }
    }
}
