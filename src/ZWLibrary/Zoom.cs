/*
 * Fits the current view of the active drawing around a box, either the drawing extents or a given
 * window, centring the view on it and enlarging one side so the box keeps the view's
 * width-to-height ratio.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Zoom of the current view of the active drawing.
    public static class Zoom
    {
        public static void Extends()
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            Database db = doc.Database;
            // Refreshes the stored extents so Extmin and Extmax match the current entities before
            // they are read.
            db.UpdateExt(true);
            Window(doc.Editor, db.Extmin, db.Extmax);
        }

        public static void Window(Editor ed, Point3d min, Point3d max)
        {
            // An inverted box leaves the view unchanged.
            if (min.X > max.X || min.Y > max.Y) return;
            using (ViewTableRecord view = ed.GetCurrentView())
            {
                double width = max.X - min.X, height = max.Y - min.Y;
                double ratio = view.Height > 0 ? view.Width / view.Height : 1.0;
                // Example with view ratio 2: a 100 x 20 box has 100/20 = 5 > 2, so height becomes
                // 50; a 10 x 20 box has 0.5 < 2, so width becomes 40. A zero height always takes
                // the first branch.
                if (height <= 0 || width / height > ratio) height = width / ratio;
                else width = height * ratio;
                view.CenterPoint = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2);
                view.Width = width;
                view.Height = height;
                ed.SetCurrentView(view);
            }
        }
    }
}
