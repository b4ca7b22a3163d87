/*
 * Prints a node's complete XML to the command line, followed by an empty line as a separator.
 */
using System.Xml;
using ZWLibrary;

namespace TORSATOR
{
    class GMLZWPrinter : IZWGMLDisplay
    {
        public void Display(XmlNode node)
        {
            string xml = node.OuterXml;
            ZWPrinter.Print(xml);
            ZWPrinter.Print("");
        }
    }
}
