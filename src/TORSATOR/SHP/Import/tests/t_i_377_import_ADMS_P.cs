/*
 * Draws the parts of the first point record of a shapefile through an AllDrawersFactory that
 * carries a DrawersTextsFactoryByPopulation as its text factory. The text factory gets a config
 * built freshly on each read of the config property. It is attached to the point factory before
 * any drawer is created; each part is then drawn, tagged with the record's attributes and checked
 * through GML_Entity.
 */
using DotSpatial.Data;
using Library;
using System;
using TORSATOR.SHP.Drawers.BDOT10k;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_377_import_ADMS_P: t_i_377_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\Kraków OT_ADMS_P\PL.PZGiK.283.BDOT10k.1261__OT_ADMS_P.shx";
        
        /// <summary>
        /// Built anew on every read: the key Population maps to the value LICZ_MIESZ and NAZWA to
        /// 0010_905, and both are passed unchanged to the text factory.
        /// </summary>
        private Config config { 
            get { 
                Config cfg = new Config("ADMS_P");
                cfg.Set("Population", "LICZ_MIESZ");
                cfg.Set("NAZWA", "0010_905");
                return cfg;
            }
        }

        public override void Evaluate()
        {
            Shapefile sf = Shapefile.OpenFile(SHPPath);
            // Only record 0 is read, so the loop below covers just that record's parts.
            Shape shp = sf.GetShape(0, true);
            var ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

            AllDrawersFactory factory = new AllDrawersFactory(SymbolsPath, sf.DataTable, "NAZWA", null, ref ms, tr, FeatureType.Point, new SHP_ImportLog(new Logger_Command(), this.GetType().FullName));

            DrawersFactory txt_fctry = new DrawersTextsFactoryByPopulation(SymbolsPath, "NAZWA", sf.DataTable, config, ref ms, tr,new SHP_ImportLog(new Logger_Command(), this.GetType().FullName));

            // Assigned before the loop, so the factory already holds the text factory when the
            // first drawer is created.
            factory.TextsFactory = txt_fctry;

            foreach(var prt in shp.Range.Parts)
            {
                var drawer = factory.CreateDrawer(prt, shp);
                if (drawer == null)
                    continue;
                drawer.Draw();
                ShpDataAppender apdr = new ShpDataAppender(drawer.Drawn, tr);
                apdr.AppendData(sf.Name, sf.DataTable.Columns, shp.Attributes);
                ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
            }
        }
    }
}
