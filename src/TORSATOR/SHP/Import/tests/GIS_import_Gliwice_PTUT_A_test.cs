/*
 * Binds the Gliwice import test to PTUT_A polygons and adds a test that draws every feature with
 * one KOD10K code.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;
using ZWAssert = ZWTests.ZWAssert;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_PTUT_A : t_import_Gliwice {
        public t_import_Gliwice_PTUT_A() : base("PTUT_A", FeatureType.Polygon) { }
    }

    class t_import_Gliwice_PTUT_A_0010_719 : t_import_Gliwice_PTUT_A {
        /// <summary>
        /// Virtual so a subclass can reuse Evaluate for another code; here every match is drawn and
        /// checked, and zero matches pass without any assertion.
        /// </summary>
        protected virtual string symbol => "0010_719";

        public override void Evaluate() {
            AllDrawersFactory factory = drawersFactory;
            var set = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            for(int n = 0; n < set.Count; n++) {
                var feature = set[n];
                Shape sh = feature.ToShape();
                var sdraw = factory.CreateDrawer(sh);
                sdraw.Draw();
                ShpDataAppender appender = new ShpDataAppender(sdraw.Drawn, tr);
                appender.AppendData(sf.Name, sf.DataTable.Columns, sh.Attributes);
                ZWAssert.True(new TORSATOR.GML_Entity(sdraw.Drawn.ObjectId).IsInitialized());
            }
        }
    }
}
