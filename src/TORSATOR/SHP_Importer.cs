/*
 * Imports a shapefile into the current drawing space. Initialize opens the file at Path and must
 * run before Evaluate, and Options must be set before Evaluate, which reads the formats path and
 * column from it. Evaluate builds a drawer factory from the formats folder and its symbol and type
 * configs, hands it to a ShpDrawer with the attribute columns, and commits the transaction
 * whatever status the drawer returns. Drawn only works after Evaluate has created the drawer.
 */
using DotSpatial.Data;
using GIS.Shp;
using Library;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORSATOR;
using TORSATOR.SHP.Import;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using static GIS.SHP_Import_LayerOptions;

namespace TORSATOR
{
    public class SHP_Importer : Gis_Importer
    {
        protected ShpDrawer drawer;
        public Shapefile sf;
        private SHP_ImportLog log;
        public SHP_Importer(string path,SHP_ImportLog log) : base(path) {
            this.log = log;
        }
        public ErrorStatus Initialize()
        {
            // An empty or null path fails before any file is opened.
            if (String.IsNullOrEmpty(Path)) return ErrorStatus.InvalidInput;

            sf = Shapefile.OpenFile(Path);
            return ErrorStatus.OK;
        }
     
        public SHP_Import_options Options { get; set; }
        public ObjectIdCollection Drawn { get { return drawer.Drawn; } }

        public virtual ErrorStatus Evaluate()
        {
            var es = ErrorStatus.Unimplemented;
            var db = HostApplicationServices.WorkingDatabase;
            using (var tr = db.TransactionManager.StartTransaction())
            { 
                var space = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;  
                var drawerFactory = new AllDrawersFactory( Options.FormatsPath, sf.DataTable, Options.FormatColumn, SymbolsConfigs, ref space, tr,FeatureType.Unspecified ,log);
                drawerFactory.TypesConfigs = new Config_Reader(Options.FormatsPath + "/config.ini", "=").Configs;
                drawer = new ShpDrawer(sf, drawerFactory, Options );
                var dt = sf.Attributes.Table;
                drawer.DataColumns = dt.Columns;
                drawer.ProgressLabel = Path;
                es = drawer.Evaluate();
                tr.Commit();
            }
                return es;
        }
        /// <summary>
        /// Uses the first Symbols.ini found anywhere under the formats folder, in enumeration
        /// order. With no folder, or no such file, it returns an empty Configs.
        /// </summary>
        Configs SymbolsConfigs {
            get {
                if (String.IsNullOrEmpty(Options.FormatsPath) ) return new Configs();
                var ars = Directory.EnumerateFiles(Options.FormatsPath, "Symbols.ini",SearchOption.AllDirectories ).ToArray();
                if (ars.Length == 0) return new Configs();
                var cr = new Config_Reader(ars[0], "=");
                return cr.Configs;
                }
        }

        /// <summary>
        /// Returns the first config.ini entry whose Name occurs inside the shapefile name, e.g.
        /// entry "road" matches "main_roads". Returns null if no entry matches.
        /// </summary>
        private Config config { 
            get {
                var  p = Options.FormatsPath + "\\config.ini";   
                var reader = new Config_Reader(p, "=");
                var configs = reader.Configs;
                foreach (var cf in configs)
                {
                    if (sf.Name.Contains(cf.Name)) return cf;
                }
                return null;
                } 
     
        }

    }
}
