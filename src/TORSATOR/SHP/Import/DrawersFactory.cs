/*
 * Base for factories that turn shapefile shapes into drawers for a ZwCAD space, with a shared way
 * to find a block definition for a shape's key value. The key is the shape's attribute in Column,
 * and it names a block that is looked up first in the working database's block table and otherwise
 * loaded from the first matching .dwg under SymbolsPath. CreateDrawer(Shape) records the shape,
 * then either passes its single part to the abstract per-part overload or wraps one drawer per
 * part in a multi-part drawer. Kod, definition and BlockTemplate read that recorded shape, so it
 * must be set before they are used.
 */
using System;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using DrawersFactories = TORSATOR.SHP.Drawers.DrawersFactories;
using ZWPrinter = ZWLibrary.ZWPrinter;

namespace TORSATOR.SHP.Import {
    public abstract class DrawersFactory  {
        public Transaction tr;
        public BlockTableRecord Space;
        protected System.Data.DataTable DataTable;
        public string Column;
        protected DrawersFactories.SHP_Drawers_Configs _configs;
        /// <summary>
        /// Null or empty stays as is, so BlockTemplate treats it as having no symbols; a path
        /// ending in a backslash is kept, and any other path gets a slash appended, e.g. C:\sym
        /// becomes C:\sym/.
        /// </summary>
        protected string SymbolsPath { get {
            if(string.IsNullOrEmpty(_symbolsPath)) return _symbolsPath;
                else if(_symbolsPath.EndsWith("\\")) return _symbolsPath;
                else return _symbolsPath+"/";
        } set => _symbolsPath = value; }
        public DrawersFactory(string symbolsPath, Library.Configs configs, System.Data.DataTable dt, string column, ref BlockTableRecord space, Transaction tr, SHP_ImportLog log) {
            this.tr = tr; Space = space; SymbolsPath = symbolsPath;
            DataTable = dt; Column = column; _configs = new DrawersFactories.SHP_Drawers_Configs(configs);
            this.log = log;
        }

        /// <summary>
        /// Returns ObjectId.Null on every failure and logs the reason: no matching file, error
        /// status 433 as an unreadable file, any other exception by its message, or an Import that
        /// did not return OK.
        /// </summary>
        protected ObjectId BlockTemplate(string symbol) {
            if (string.IsNullOrEmpty(SymbolsPath))
                return ObjectId.Null;
            string path="";
            try {
                BlockTable table = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                if (table.Has(symbol)) return table[symbol];
                // Searches all subdirectories; if several files match, the first one enumerated is
                // used.
                string[] paths = Directory.EnumerateFiles(SymbolsPath, symbol + ".dwg", SearchOption.AllDirectories).ToArray();
                if (paths.Count() == 0) {
                    log.CantFindFile(SymbolsPath + symbol + ".dwg");
                    return ObjectId.Null; }
                path = paths.First();
                ObjectId id;
                var t = Import(path, db, tr, out id);
                if (t == ErrorStatus.OK) return id;
            } catch(System.Exception ex) {
                if(ex is ZwSoft.ZwCAD.Runtime.Exception) {
                    ZwSoft.ZwCAD.Runtime.Exception e = ex as ZwSoft.ZwCAD.Runtime.Exception;
                    if((int)e.ErrorStatus == 433) {
                        log.CantReadFile(path);
                        return ObjectId.Null;
                    }
                }
                log.Error(ex);
                return ObjectId.Null; }
            log.CantImportFile(path);
            return ObjectId.Null;
        }
        /// <summary>
        /// An existing block named after the file is returned without reading the file; otherwise
        /// the drawing is read into a separate database and inserted as a block definition of that
        /// name. Any exception is printed and reported as InvalidFileLock.
        /// </summary>
        public ErrorStatus Import(string path, Database dwgdb, Transaction tr, out ObjectId id) {
            id = ObjectId.Null;
            try {
            string nName = Path.GetFileNameWithoutExtension(path);
            if (ZWLibrary.Blocks.Has(nName, dwgdb, tr)) {
                id = ZWLibrary.Blocks.ByName(nName, tr).ObjectId;
                return ErrorStatus.OK;
            }
            if (!File.Exists(path)) return ErrorStatus.FileNotFound;
                using (Database db = new Database(false, true)) {
                    ZWPrinter.NewLine();    ZWPrinter.Print(path);
                    db.ReadDwgFile(path, FileOpenMode.OpenForReadAndReadShare, true, "");
                    id = dwgdb.Insert(nName, db, true);
                    ZWPrinter.Print(" load complete! ");
                }
                return ErrorStatus.OK;
            } catch (System.Exception ex) {
                ZWPrinter.Print(ex);
                return ErrorStatus.InvalidFileLock; }
        }
        protected int IndexOf(string column) {
            return DataTable.Columns.IndexOf(column);
        }
        /// <summary>
        /// Empty when no key column is set or the table lacks it; otherwise the current shape's
        /// attribute at that column, as text.
        /// </summary>
        protected string Kod { get {
                if (string.IsNullOrEmpty(this.Column)) return "";
                int index = IndexOf(this.Column);
                if (index < 0) return "";
                return shape.Attributes[this.IndexOf(Column)].ToString(); }
        }
        protected BlockTableRecord definition { get {
                ObjectId id = findDefinition();
                if (id.IsNull) return null;
                return this.tr.GetObject(id, OpenMode.ForRead) as BlockTableRecord; }
        }
        private ObjectId findDefinition() {
            string kod = this.Kod;
            if (string.IsNullOrEmpty(kod)) return ObjectId.Null;
            return this.BlockTemplate(kod);
        }

        /// <returns>returns drawer without config</returns>
        public abstract SHP_Drawer CreateDrawer(DotSpatial.Data.PartRange part, DotSpatial.Data.Shape shape);
        /// <summary>
        /// A shape with two parts yields a multi-part drawer holding the two per-part drawers in
        /// part order; a shape with zero parts also takes this branch and gets an empty one.
        /// </summary>
        public virtual SHP_Drawer CreateDrawer(DotSpatial.Data.Shape shape) {
            this.shape = shape;
            if(shape.Range.NumParts == 1) {
                return CreateDrawer(shape.Range.Parts[0], shape);
            } else {
                var drawer = new Drawers.SHP_MultiPartDrawer(shape, DataTable.Columns, ref Space, ref tr);
                foreach(var part in shape.Range.Parts) {
                    SHP_Drawer drawerPart = CreateDrawer(part, shape);
                    drawer.Add(drawerPart);
                }

                return drawer;
            }
        }
        /// <summary>
        /// Captured when the factory is constructed, so a later change of the working database does
        /// not affect this factory.
        /// </summary>
        protected Database db = HostApplicationServices.WorkingDatabase;
        protected DotSpatial.Data.Shape shape;
        private SHP_ImportLog log;
        private string _symbolsPath;
    }
}
