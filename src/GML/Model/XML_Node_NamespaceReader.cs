/*
 * Gets an XmlNamespaceManager for an XElement by loading it into an XmlDocument and collecting its
 * prefixes.
 */
using System.Xml;
using System.Xml.Linq;

namespace GML.Model
{
    public static class XML_Node_NamespaceReader
    {
        public static XmlNamespaceManager NamespaceManager(XElement element)
        {
            return XML_NamespacesReader.NameSpaces(XML_Node_converter.ToXmlNode(element));
        }
    }
}
