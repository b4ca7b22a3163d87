/*
 * Returns a layer record by name inside ZWTransaction.Run and adds it to the layer table of
 * ZWTransaction.Db when it is missing. A null or empty name returns null.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // A layer of the working drawing, made when missing.
    public static class Layer
    {
        public static LayerTableRecord GetOrCreate(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return ZWTransaction.Run(tr =>
            {
                LayerTable table = tr.GetObject(ZWTransaction.Db.LayerTableId, OpenMode.ForRead) as LayerTable;
                // An existing layer comes back opened for write, the same as a new one.
                if (table.Has(name)) return tr.GetObject(table[name], OpenMode.ForWrite) as LayerTableRecord;
                LayerTableRecord layer = new LayerTableRecord();
                layer.Name = name;
                // The table is opened for read first and upgraded only when a record must be
                // added.
                table.UpgradeOpen();
                table.Add(layer);
                tr.AddNewlyCreatedDBObject(layer, true);
                return layer;
            });
        }
    }
}
