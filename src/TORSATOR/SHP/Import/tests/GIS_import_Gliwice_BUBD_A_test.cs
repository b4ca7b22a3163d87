/*
 * Binds the Gliwice import test to BUBD_A polygons and adds a test that draws one feature chosen
 * by its KOD10K code.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;
using ZWAssert = ZWTests.ZWAssert;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_BUBD_A : t_import_Gliwice {
        public t_import_Gliwice_BUBD_A() : base("BUBD_A", FeatureType.Polygon) { }
    }
    class t_import_Gliwice_BUBD_A_0010_327_1 : t_import_Gliwice_BUBD_A {
        protected string symbol => "0010_327_1";

        /// <summary>
        /// Draws the first feature whose KOD10K equals symbol, attaches its shapefile attributes to
        /// the drawn entity and asserts that a GML entity built from it is initialized; set[0]
        /// requires at least one match.
        /// </summary>
        public override void Evaluate() {
            AllDrawersFactory factory = drawersFactory;
            var set = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            var feature = set[0];
            Shape sh = feature.ToShape();
            var sdraw = factory.CreateDrawer(sh);
            sdraw.Draw();
            ShpDataAppender appender = new ShpDataAppender(sdraw.Drawn, tr);
            appender.AppendData(sf.Name, sf.DataTable.Columns, sh.Attributes);
            ZWAssert.True(new TORSATOR.GML_Entity(sdraw.Drawn.ObjectId).IsInitialized());
        }
    }
}
