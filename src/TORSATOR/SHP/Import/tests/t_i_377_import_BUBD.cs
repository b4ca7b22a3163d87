/*
 * Draws the first part of the first record of a polygon shapefile fragment, attaches its
 * attributes, and checks the fill and border colours. Unlike the tests on t_i_377_import_base, it
 * derives from T_TestCase, calls startTransaction itself and commits tr at the end. Its paths are
 * public fields rather than overridden properties.
 */
using DotSpatial.Data;
using System;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_377_import_BUBD : T_TestCase
    {
        public string SHPPath = @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\Kraków OT_BUBD_A\OT_BUBD_A fragment.shx";
        public string SymbolsPath = @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\BDOT 10k\";

        public override void Evaluate()
        {
            Shapefile sf = Shapefile.OpenFile(SHPPath);
            Shape shp = sf.GetShape(0, true);
            PartRange prt = shp.Range.Parts[0];

            // Called before the first use of tr below and paired with the tr.Commit at the end of
            // the method.
            startTransaction();

            Database Db = HostApplicationServices.WorkingDatabase;
            var ms = tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

            Logger_Command logger = new Logger_Command();
            DrawersFactory drawers = new AllDrawersFactory(SymbolsPath, sf.DataTable, "KOD10K", null, ref ms, tr, FeatureType.Polygon, new SHP_ImportLog(logger, this.GetType().FullName));

            var drawer = drawers.CreateDrawer(prt, shp);

            ZWAssert.NotNull(drawer);

            drawer.Draw();
            // A drawer that is not an SHP_DrawerArea casts to null and fails the next assertion
            // before Fillings is read.
            var drawerArea = drawer as SHP_DrawerArea;
            ZWAssert.NotNull(drawerArea);

            ShpDataAppender apdr = new ShpDataAppender(drawer.Drawn, tr);
            apdr.AppendData(sf.Name, sf.DataTable.Columns, shp.Attributes);




            // Wraps the drawn entity's id after the attributes are appended, so the check covers
            // the entity with its data attached.
            var shpEntity = new ShpEntity(drawer.Drawn.ObjectId);
            ZWAssert.True(shpEntity.IsInitialized());
            // The first filling must carry RGB 176, 191, 191 and the outline must be black, RGB 0,
            // 0, 0.
            Color fillColor = new Color();
            fillColor.SetRgb(176, 191, 191);
            ZWAssert.Equals(drawerArea.Fillings[0].Drawn.Color, fillColor);

            Color borderColor = new Color();
            borderColor.SetRgb(0, 0, 0);
            ZWAssert.Equals(drawerArea.Drawn.Color, borderColor);
            // Commits the transaction opened by startTransaction, which keeps the drawn entities
            // in the drawing.
            tr.Commit();

        }
    }
}
