/*
 * Drawer set up with a GML reader, path, log and Inverted flag before Draw.
 */
using GIS.Utils;
using GML;

namespace TORSATOR
{
    public interface IWFSDrawer
    {
        GMLReader reader { get; set; }
        bool Inverted { get; set; }
        string Path { get; set; }
        GisImport_Log log { get; set; }
        void Draw();
    }
}
