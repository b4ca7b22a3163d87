/*
 * Imports every feature of the BUUO line shapefile. It fixes the shapefile, library and
 * Symbols.ini paths and builds a fresh drawer factory per feature using an overridable feature
 * type. Each part with a drawer is drawn, given the feature's attributes and must form an
 * initialized GML entity. The 0010_627 test derives from it and reuses the factory.
 */
using DotSpatial.Data;

using Library;

using System;

using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUUO : t_i_377_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUUO\PL.PZGiK.283.BDOT10k.1261__OT_BUUO_L.shx";
        private string LibraryPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\";
        /// <summary>
        /// LibraryPath plus Symbols\, so it ends in a backslash.
        /// </summary>
        public override string SymbolsPath => $@"{LibraryPath}Symbols\";
        /// <summary>
        /// Re-reads Symbols.ini on every access, so each factory build parses it again.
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
        /// Each read opens the current space for write in tr and builds a new factory using the
        /// virtual FeatureType, so a subclass can switch the geometry kind without copying this
        /// property. The as cast yields null if the object is not a block table record.
        /// </summary>
        protected AllDrawersFactory drawersFactory
        {
            get
            {
                var mSpace = tr.GetObject(db.CurrentSpaceId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;
                return new AllDrawersFactory(LibraryPath, sf.DataTable, "KOD10K", configs, ref mSpace, tr, FeatureType,
                    new SHP_ImportLog(new ZWLibrary.Logger_Command(), GetType().FullName));
            }
        }

        public override void Evaluate()
        {
            var features = sf.Features;
            foreach (var feature in features)
            {
                var shape = feature.ToShape();

                // One factory and config read per feature, shared by all of its parts.
                var factory = drawersFactory;
                foreach (var part in shape.Range.Parts)
                {
                    var drawer = factory.CreateDrawer(part, shape);
                    if (drawer == null)
                        continue;
                    drawer.Draw();

                    var populator = new ShpDataAppender(drawer.Drawn, tr);
                    populator.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
                    // Runs after AppendData, so the entity is checked as populated.
                    ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
            }
        }
        /// <summary>
        /// Virtual, defaulting to Line; the derived 0010_627 test does not override it and so draws
        /// lines.
        /// </summary>
        protected virtual FeatureType FeatureType => FeatureType.Line;
    }
}
