/*
 * Looks up block definitions in the working database; the overloads without a transaction wrap the
 * call in ZWTransaction.Run, and the others use the caller's transaction.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Block definitions of the working drawing.
    public static class Blocks
    {
        public static bool Has(string name)
        {
            return ZWTransaction.Run(tr => Has(name, ZWTransaction.Db, tr));
        }

        public static bool Has(string name, Database db, Transaction tr)
        {
            // Null or empty names give false before the table is opened.
            if (string.IsNullOrEmpty(name)) return false;
            BlockTable table = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            return table.Has(name);
        }

        // null when the drawing has no such block
        public static BlockTableRecord ByName(string name, Transaction tr)
        {
            if (!Has(name, ZWTransaction.Db, tr)) return null;
            BlockTable table = tr.GetObject(ZWTransaction.Db.BlockTableId, OpenMode.ForRead) as BlockTable;
            // The record is opened read-only, so callers must upgrade it before changing it.
            return tr.GetObject(table[name], OpenMode.ForRead) as BlockTableRecord;
        }

        public static BlockTableRecord ByName(string name)
        {
            return ZWTransaction.Run(tr => ByName(name, tr));
        }

        public static ObjectId ModelSpace(Transaction tr)
        {
            BlockTable table = tr.GetObject(ZWTransaction.Db.BlockTableId, OpenMode.ForRead) as BlockTable;
            // Model space is looked up by its standard name in the block table.
            return table[BlockTableRecord.ModelSpace];
        }
    }
}
