/*
 * Shared base for the BUIN line tests. It holds the library and shapefile locations, builds the
 * line factory with configs read from Symbols.ini, defines per-symbol configs, and finds or
 * imports the block definition named by the subclass's symbol. Every property is computed on each
 * read, so each access creates fresh Config, Configs or factory objects and opens objects through
 * tr again. Subclasses supply symbol, which drives both the block lookup and symbolPath.
 */
using DotSpatial.Data;
using Library;
using TORSATOR.SHP.Drawers.BDOT10k;
using TORSATOR.SHP.Import;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests
{
    internal abstract class t_i_377_import_BUIN_base : t_i_377_import_base
    {
        /// <summary>
        /// Library root: the factory and Symbols.ini use it directly, while SymbolsPath adds the
        /// Symbols subfolder to it.
        /// </summary>
        private string LibraryPath => @"b:\NortaVel\2026\Official\development\BDOT 10k\";
        public override string SHPPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\OT_BUIN\PL.PZGiK.238.BDOT10k.2461__OT_BUIN_L.shx";
        public override string SymbolsPath => LibraryPath + "Symbols\\";

        /// <summary>
        /// Opens the current space for write on every read and passes LibraryPath, not SymbolsPath,
        /// together with the configs parsed from Symbols.ini and FeatureType.Line.
        /// </summary>
        protected AllDrawersFactory drawersFactory {
            get {
                var ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                return new AllDrawersFactory(LibraryPath, sf.DataTable, "KOD10K", configs, ref ms, tr, FeatureType.Line, new SHP_ImportLog(new Logger_Command(), this.GetType().FullName));
            }
        }

        /// <summary>
        /// Parses Symbols.ini again on every access, passing "=" as the second argument to
        /// Config_Reader.
        /// </summary>
        private Configs configs { 
            get {
                string file = LibraryPath + "Symbols.ini";
                Config_Reader cfr = new Config_Reader(file, "=");
                return cfr.Configs;
            }
        }

        /// <summary>
        /// Each per-symbol config maps WIDTH to SZEROKOSC and IsBridge to +; the variants ending in
        /// _2 also set LENGTH to 1.
        /// </summary>
        protected Config cfg_0010_131_1 {
            get {
                Config cfg = new Config("0010_131_1");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                return cfg;
            }
        }

        protected Config cfg_0010_133_1 {
            get {
                Config cfg = new Config("0010_133_1");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                return cfg;
            }
        }
        /// <summary>
        /// Matches cfg_0010_133_1 except for the extra LENGTH entry.
        /// </summary>
        protected Config cfg_0010_133_2 {
            get {
                Config cfg = new Config("0010_133_2");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                cfg.Set("LENGTH", "1");
                return cfg;
            }
        }

        protected Config cfg_0010_134_1 {
            get {
                Config cfg = new Config("0010_134_1");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                return cfg;
            }
        }
        protected Config cfg_0010_134_2 {
            get {
                Config cfg = new Config("0010_134_2");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                cfg.Set("LENGTH", "1");
                return cfg;
            }
        }

        protected Config cfg_0010_220_1 {
            get {
                Config cfg = new Config("0010_220_1");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                return cfg;
            }
        }
        protected Config cfg_0010_220_2 {
            get {
                Config cfg = new Config("0010_220_2");
                cfg.Set("WIDTH", "SZEROKOSC");
                cfg.Set("IsBridge", "+");
                cfg.Set("LENGTH", "1");
                return cfg;
            }
        }

        /// <summary>
        /// Returns the block table record named symbol when the table already has one. Otherwise it
        /// imports the drawing at symbolPath into db and returns the record the importer reports.
        /// It returns null when Import yields any status other than ErrorStatus.OK.
        /// </summary>
        protected BlockTableRecord def {
            get {
                // Stays ObjectId.Null unless Import fills it through the ref argument.
                ObjectId bId = ObjectId.Null;
                var bt = tr.GetObject(db.BlockTableId,OpenMode.ForRead) as BlockTable;
                if (bt.Has(symbol))
                    return tr.GetObject(bt[symbol], OpenMode.ForRead) as BlockTableRecord;
                else
                {
                    var blkImptr = new BlockImporter();
                    ErrorStatus stts = blkImptr.Import(symbolPath, db, tr, ref bId);
                    if (stts != ErrorStatus.OK)
                        return null;
                    return tr.GetObject(bId, OpenMode.ForRead) as BlockTableRecord;
                }
            }
        }

        protected abstract string symbol { get; }
        /// <summary>
        /// Example: symbol 0010_131_1 gives SymbolsPath followed by 0010_131_1.dwg.
        /// </summary>
        protected string symbolPath { get => SymbolsPath + symbol + ".dwg"; }
    }
}
