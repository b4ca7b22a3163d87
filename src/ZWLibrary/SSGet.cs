/*
 * Wraps the active editor's selection calls: the pickfirst set, all entities, an interactive pick,
 * filters by layer or extended data application, and a crossing polygon. Each result goes through
 * one converter that turns any non-OK status or missing value into null, so callers check for null
 * rather than for an empty collection. SetSelected writes ids back as the pickfirst set.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Selections in the active drawing; null when nothing is selected.
    public static class SSGet
    {
        /// <summary>
        /// Read on each use, so each call works on the document active at that moment.
        /// </summary>
        static Editor ed => Core.Application.DocumentManager.MdiActiveDocument.Editor;

        static ObjectIdCollection ids(PromptSelectionResult psr)
        {
            // A cancel and an empty selection both end here as null.
            if (psr.Status != PromptStatus.OK || psr.Value == null) return null;
            return new ObjectIdCollection(psr.Value.GetObjectIds());
        }

        static SelectionFilter filter(DxfCode code, string value)
        {
            // Builds a filter with a single DXF code and string value.
            return new SelectionFilter(new TypedValue[] { new TypedValue((int)code, value) });
        }

        // the pickfirst set
        public static ObjectIdCollection GetActive()
        {
            return ids(ed.SelectImplied());
        }

        public static ObjectIdCollection All()
        {
            return ids(ed.SelectAll());
        }

        public static ObjectIdCollection Select(string prompt)
        {
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = prompt;
            // MessageForAdding is the prompt shown while objects are being added to the selection.
            return ids(ed.GetSelection(pso));
        }

        public static ObjectIdCollection ByLayer(string layer)
        {
            return ids(ed.SelectAll(filter(DxfCode.LayerName, layer)));
        }

        // entities having XData of the application
        public static ObjectIdCollection ByXData(string appName)
        {
            return ids(ed.SelectAll(filter(DxfCode.ExtendedDataRegAppName, appName)));
        }

        public static ObjectIdCollection ByCrossingPoligon(Point3dCollection polygon)
        {
            return ids(ed.SelectCrossingPolygon(polygon));
        }

        public static void SetSelected(ObjectIdCollection items)
        {
            if (items == null) return;
            // Copies into an array because SetImpliedSelection takes ObjectId[]. A null collection
            // leaves the current selection untouched.
            ObjectId[] arr = new ObjectId[items.Count];
            items.CopyTo(arr, 0);
            ed.SetImpliedSelection(arr);
        }
    }
}
