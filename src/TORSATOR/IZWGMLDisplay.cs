/*
 * Contract for anything that displays a given XML node.
 */
using System.Xml;

namespace TORSATOR
{
    public interface IZWGMLDisplay
    {
        void Display(XmlNode node);
    }
}
