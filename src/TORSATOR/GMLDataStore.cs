/*
 * Stores an XML node, reads stored data as text, and reports whether data exists.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    public interface GMLDataStore
    {
        ErrorStatus Save(System.Xml.XmlNode data);
        string ReadText();
        bool HasData();
    }
}
