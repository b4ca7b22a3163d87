/*
 * Fixes the line shapefile and symbol library paths for the BUSP line tests. Its drawer factory is
 * configured for line features, which is where it differs from the BUSP area base.
 */
using DotSpatial.Data;

using Library;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUSP_L_base : t_i_377_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUSP\PL.PZGiK.283.BDOT10k.1261__OT_BUSP_L.shx"; 
        private string LibraryPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\"; 
        /// <summary>
        /// Ends in a backslash, built from LibraryPath.
        /// </summary>
        public override string SymbolsPath => $@"{LibraryPath}Symbols\";
        /// <summary>
        /// Re-reads Symbols.ini on every access with no caching.
        /// </summary>
        private Configs configs
        {
            get
            {
                var symbolsPath = LibraryPath + @"Symbols.ini";
                var cr = new Config_Reader(symbolsPath, "=");
                return cr.Configs;
            }
        }
        /// <summary>
        /// Each read opens the current space for write in tr and builds a new factory for line
        /// features, keyed on the KOD10K column. The log name comes from the runtime type, so
        /// derived tests log under their own name. The as cast yields null if the object is not a
        /// block table record.
        /// </summary>
        protected AllDrawersFactory drawersFactory
        {
            get
            {
                var mSpace = tr.GetObject(db.CurrentSpaceId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;
                return new AllDrawersFactory(LibraryPath, sf.DataTable, "KOD10K", configs, ref mSpace, tr, FeatureType.Line,
                    new SHP_ImportLog(new ZWLibrary.Logger_Command(), GetType().FullName));
            }
        }
    }
}
