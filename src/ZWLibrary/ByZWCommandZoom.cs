using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Zoom by the CAD's ZOOM command (window given by its two corners).
    public class ByZWCommandZoom : Library.IZoom
    {
        public void Zoom(Library.BBox range)
        {
            if (!Library.BBox.IsValid(range)) return;
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            doc.Editor.Command("_.ZOOM", new Point3d(range.Min.X, range.Min.Y, 0), new Point3d(range.Max.X, range.Max.Y, 0));
        }
    }
}
