/*
 * Binds the Gliwice import test to BUZM_L lines and adds tests that each draw one feature chosen
 * by its KOD10K code.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;
using ZWAssert = ZWTests.ZWAssert;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_BUZM_L : t_import_Gliwice {
        public t_import_Gliwice_BUZM_L() : base("BUZM_L", FeatureType.Line) { }
    }
    /// <summary>
    /// Subclasses only supply the KOD10K code; Evaluate draws the first matching feature, appends
    /// its attributes and asserts that the result initializes a GML entity, so at least one match
    /// is needed.
    /// </summary>
    abstract class t_import_Gliwice_BUZM_L_selectedShape : t_import_Gliwice_BUZM_L {
        protected abstract string symbol { get; }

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
    /// <summary>
    /// Covers the feature coded 0010_809_1; the class after it covers 0010_810_1.
    /// </summary>
    class t_import_Gliwice_BUZM_L_0010_809_1 : t_import_Gliwice_BUZM_L_selectedShape {
        protected override string symbol => "0010_809_1";
    }
    class t_import_Gliwice_BUZM_L_0010_810_1 : t_import_Gliwice_BUZM_L_selectedShape {
        protected override string symbol => "0010_810_1";
    }
}
