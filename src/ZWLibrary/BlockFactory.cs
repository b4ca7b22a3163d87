using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Block definitions made by the code: named by a prefix and a number, so they stay after a save.
    public static class BlockFactory
    {
        static int _last;

        public static BlockTableRecord CreatePseudoAnonymous(string prefix, Transaction tr)
        {
            Database db = ZWTransaction.Db;
            BlockTable table = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            string name;
            do { name = prefix + (++_last); } while (table.Has(name));
            BlockTableRecord block = new BlockTableRecord();
            block.Name = name;
            table.UpgradeOpen();
            table.Add(block);
            tr.AddNewlyCreatedDBObject(block, true);
            return block;
        }

        // copies the entities of the source definition into the target
        public static void Clone(BlockTableRecord source, BlockTableRecord target, Transaction tr)
        {
            if (!target.IsWriteEnabled) target.UpgradeOpen();
            target.Origin = source.Origin;
            foreach (ObjectId id in source)
            {
                Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                if (ent == null) continue;
                Entity copy = ent.Clone() as Entity;
                target.AppendEntity(copy);
                tr.AddNewlyCreatedDBObject(copy, true);
            }
        }
    }
}
