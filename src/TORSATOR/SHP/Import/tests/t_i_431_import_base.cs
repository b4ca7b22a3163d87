/*
 * Holds the shared setup for the import tests: a lazily opened shapefile, a drawer factory built
 * on demand for the current space, the symbol configuration read from an ini file, and the list of
 * distinct codes. Initialize must run before Evaluate, since it starts the transaction and caches
 * the column set that saveData needs. Finalize commits that transaction.
 */
using DotSpatial.Data;
using Library;
using System;
using System.Collections.Generic;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests
{
    internal abstract class t_i_431_import_base : T_TestCase
    {
        /// <summary>
        /// A field initializer, so it captures the working database at the time the test object is
        /// created.
        /// </summary>
        protected Database db = HostApplicationServices.WorkingDatabase;
        Shapefile _sf;
        /// <summary>
        /// Stays null until Initialize runs, and saveData does nothing while it is null.
        /// </summary>
        internal System.Data.DataColumnCollection DataColumns;
        public abstract string SHPPath { get; }
        protected abstract FeatureType FeatureType { get; }
        protected virtual string LibraryPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\";
        public virtual string SymbolsPath => LibraryPath + @"Symbols\";
        

        /// <summary>
        /// Rereads the ini file on every access, with "=" passed to the reader as the separator.
        /// </summary>
        protected Configs configs
        {
            get
            {
                string iniPath = LibraryPath + @"Symbols.ini";
                return new Config_Reader(iniPath, "=").Configs;
            }
        }

        protected Shapefile sf
        {
            get
            {
                // Opened on first access and then reused, so every member in one test works on the
                // same Shapefile object.
                if (_sf == null) _sf = Shapefile.OpenFile(SHPPath);
                return _sf;
            }
        }

        protected List<string> Codes
        {
            get
            {
                var table = sf.DataTable;
                List<string> values = new List<string>();
                foreach (System.Data.DataRow row in table.Rows)
                {
                    // A DBNull cell turns into an empty string, so an empty code can appear in the
                    // list. The Contains check keeps first-seen order.
                    string value = row["KOD10k"].ToString();
                    if (values.Contains(value)) continue;
                    values.Add(value);
                }
                return values;
            }
        }
        protected virtual AllDrawersFactory drawersFactory
        {
            get
            {
                // Each access opens the current space for write and builds a new factory; callers
                // that store it in a local reuse a single one.
                var model = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                return new AllDrawersFactory(LibraryPath, sf.DataTable, column: "KOD10K",
                configs, ref model, tr, FeatureType,
                new SHP_ImportLog(new ZWLibrary.Logger_Command(), "t_i_431_import_base"));
            }
        }

        public override ErrorStatus Initialize()
        {
            startTransaction();
            DataColumns = sf.DataTable.Columns;
            return ErrorStatus.OK;
        }

        public override ErrorStatus Finalize()
        {
            tr.Commit();
            return ErrorStatus.OK;
        }
        /// <summary>
        /// Appends the shape's attribute row to every id in ids, each through its own
        /// ShpDataAppender.
        /// </summary>
        protected void saveData(DotSpatial.Data.Shape shape, ObjectIdCollection ids)
        {



            if (DataColumns == null) return;
            foreach (ObjectId id in ids)
            {

                var app = new ShpDataAppender(id, tr);
                app.AppendData(sf.Name, DataColumns, shape.Attributes);
            }
        }
    }
}
