/*
 * Lists the layer names of ZWTransaction.Db in a transaction of its own, and checks for a name in
 * the caller's transaction.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Layers of the working drawing.
    public static class Layers
    {
        public static List<string> AllNames
        {
            get
            {
                return ZWTransaction.Run(tr =>
                {
                    List<string> names = new List<string>();
                    LayerTable table = tr.GetObject(ZWTransaction.Db.LayerTableId, OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId id in table)
                    {
                        // Erased layer records are left out of the list.
                        if (id.IsErased) continue;
                        names.Add((tr.GetObject(id, OpenMode.ForRead) as LayerTableRecord).Name);
                    }
                    return names;
                });
            }
        }

        public static bool Has(string name, Transaction tr)
        {
            // The table id comes from ZWTransaction.Db even though the transaction comes from the
            // caller.
            LayerTable table = tr.GetObject(ZWTransaction.Db.LayerTableId, OpenMode.ForRead) as LayerTable;
            return table.Has(name);
        }
    }
}
