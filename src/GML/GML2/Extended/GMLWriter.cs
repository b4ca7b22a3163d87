/*
 * Writes the Features node to a file with indented XML. It throws NotInitializedYetException if
 * Features was never assigned.
 */
using System.Xml;

namespace GML.GML2.Extended
{
    public class GMLWriter
    {
        public XmlNode Features { get; set; }

        public void Save(string path)
        {
            if (Features == null)
                throw new NotInitializedYetException();
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
                Features.WriteTo(writer);
        }
    }
}
