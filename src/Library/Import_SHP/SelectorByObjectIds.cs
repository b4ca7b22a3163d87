using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace Library.Import_SHP
{
    // makes the given entities the pickfirst selection of the active drawing
    public static class SelectorByObjectIds
    {
        public static void Select(ObjectIdCollection ids)
        {
            var ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ed.SetImpliedSelection(ids.Cast<ObjectId>().ToArray());
        }
    }
}
