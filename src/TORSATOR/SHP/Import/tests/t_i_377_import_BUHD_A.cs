/*
 * Imports every record of a polygon shapefile part by part into the current space and checks each
 * result. Each row gets its own AllDrawersFactory keyed on KOD10K. Each part with a drawer is
 * drawn, given the row's attributes through ShpDataAppender, and must then read back as an
 * initialized GML_Entity.
 */
using DotSpatial.Data;
using System;
using TORSATOR.SHP.Drawers.BDOT10k;
using TORSATOR.SHP.Import;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_377_import_BUHD_A : t_i_377_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\OT_BUHD\PL.PZGiK.238.BDOT10k.2461__OT_BUHD_A.shx";

        public override void Evaluate()
        {
            // Passed by ref to every factory created in the loop, so all parts land in the same
            // space record.
            var ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            Shapefile sf = Shapefile.OpenFile(this.SHPPath);

            for (int i = 0; i < sf.NumRows(); i++)
            {
                Shape shape = sf.GetShape(i, true);
                // A new factory is built for each row, but all of them share ms, tr and the same
                // attribute table.
                AllDrawersFactory fctry = new AllDrawersFactory(SymbolsPath, sf.DataTable, "KOD10K", null, ref ms, tr, FeatureType.Polygon, new SHP_ImportLog(new Logger_Command(),this.GetType().FullName));
                foreach (PartRange prt in shape.Range.Parts)
                {
                    var drawer = fctry.CreateDrawer(prt, shape);
                    // A null drawer means no drawer fits this part, and the part is left out of
                    // the checks.
                    if (drawer == null)
                        continue;
                    drawer.Draw();
                    ShpDataAppender apdr = new ShpDataAppender(drawer.Drawn, tr);
                    apdr.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
                    // GML_Entity is built from the drawn entity's id after AppendData, so the
                    // assertion runs on the entity carrying the row's data.
                    ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
            }
        }
    }
}
