/*
 * Lists the application names registered in ZWTransaction.Db and erases one registration by name.
 * Each operation runs in its own transaction from ZWTransaction.Run.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Application names registered for extended data in the working drawing.
    public static class XDatas
    {
        public static List<string> Names
        {
            get
            {
                return ZWTransaction.Run(tr =>
                {
                    List<string> names = new List<string>();
                    RegAppTable table = tr.GetObject(ZWTransaction.Db.RegAppTableId, OpenMode.ForRead) as RegAppTable;
                    foreach (ObjectId id in table)
                    {
                        // Erased records are left out of the list.
                        if (id.IsErased) continue;
                        RegAppTableRecord record = tr.GetObject(id, OpenMode.ForRead) as RegAppTableRecord;
                        names.Add(record.Name);
                    }
                    return names;
                });
            }
        }

        public static void EraseDefinition(string appName)
        {
            ZWTransaction.Run(tr =>
            {
                RegAppTable table = tr.GetObject(ZWTransaction.Db.RegAppTableId, OpenMode.ForRead) as RegAppTable;
                // A name not in the table is ignored. Otherwise its record is opened for write and
                // erased.
                if (!table.Has(appName)) return;
                tr.GetObject(table[appName], OpenMode.ForWrite).Erase();
            });
        }
    }
}
