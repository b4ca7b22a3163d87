/*
 * Reads the text style names and the current style of ZWTransaction.Db, each inside its own
 * ZWTransaction.Run, and returns or adds a style by name in the caller's transaction.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Text styles of the working drawing.
    public static class TextStyles
    {
        public static List<string> Names
        {
            get
            {
                return ZWTransaction.Run(tr =>
                {
                    List<string> names = new List<string>();
                    TextStyleTable table = tr.GetObject(ZWTransaction.Db.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
                    foreach (ObjectId id in table)
                    {
                        if (id.IsErased) continue;
                        string name = (tr.GetObject(id, OpenMode.ForRead) as TextStyleTableRecord).Name;
                        // Records with an empty name are left out.
                        if (!string.IsNullOrEmpty(name)) names.Add(name);
                    }
                    return names;
                });
            }
        }

        // name of the current text style
        public static string Active
        {
            get
            {
                // Db.Textstyle is the id of the current style, opened here to read its name.
                return ZWTransaction.Run(tr => (tr.GetObject(ZWTransaction.Db.Textstyle, OpenMode.ForRead) as TextStyleTableRecord).Name);
            }
        }

        public static ObjectId GetOrCreate(string name, Transaction tr)
        {
            Database db = ZWTransaction.Db;
            // A null or empty name returns the current style instead of creating one.
            if (string.IsNullOrEmpty(name)) return db.Textstyle;
            TextStyleTable table = tr.GetObject(db.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
            if (table.Has(name)) return table[name];
            // A new style gets only a name, and its other settings keep the record's defaults.
            TextStyleTableRecord style = new TextStyleTableRecord();
            style.Name = name;
            table.UpgradeOpen();
            ObjectId id = table.Add(style);
            tr.AddNewlyCreatedDBObject(style, true);
            return id;
        }
    }
}
