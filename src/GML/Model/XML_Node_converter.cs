/*
 * Copies an XElement into a new XmlDocument through the element's reader and returns the document
 * itself, so callers get the document node, not an element.
 */
using System.Xml;
using System.Xml.Linq;

namespace GML.Model
{
    public static class XML_Node_converter
    {
        public static XmlNode ToXmlNode(XElement element)
        {
            XmlDocument doc = new XmlDocument();
            using (XmlReader reader = element.CreateReader())
                doc.Load(reader);
            return doc;
        }
    }
}
