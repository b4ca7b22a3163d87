/*
 * Loads a drawing file as a block definition named after the file, reusing an existing block of
 * that name without reading the file.
 */
using System.IO;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    // Brings a drawing file in as a block definition named after the file.
    public class BlockImporter
    {
        public ErrorStatus Import(string path, Database db, Transaction tr, ref ObjectId id)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            BlockTable table = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            if (table.Has(name))
            {
                // A name already in the table wins, even when the file has changed or is absent.
                id = table[name];
                return ErrorStatus.OK;
            }
            if (!File.Exists(path)) return ErrorStatus.FileNotFound;
            using (Database source = new Database(false, true))
            {
                source.ReadDwgFile(path, FileOpenMode.OpenForReadAndReadShare, true, "");
                // Insert copies the source drawing into db as a block of that name and returns its
                // id; the source database is disposed afterwards.
                id = db.Insert(name, source, true);
            }
            return ErrorStatus.OK;
        }
    }
}
