/*
 * Binds the Gliwice import test to PTKM_A polygons and adds a test that covers only multi-part
 * shapes.
 */
using System;
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;
using ZWAssert = ZWTests.ZWAssert;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_PTKM_A : t_import_Gliwice {
        public t_import_Gliwice_PTKM_A() : base("PTKM_A", FeatureType.Polygon) { }
    }
    class t_import_Gliwice_PTKM_A_MultiPartShape : t_import_Gliwice_PTKM_A {
        /// <summary>
        /// Skips shapes with one part or none, so every drawer created here goes through the
        /// multi-part branch of CreateDrawer; each one is drawn, given the feature's attributes and
        /// checked as an initialized GML entity.
        /// </summary>
        public override void Evaluate() {
            AllDrawersFactory factory = drawersFactory;
            var set = sf.Features;
            for (int n = 0; n < set.Count; n++) {
                var feature = set[n];
                Shape sh = feature.ToShape();
                if(sh.Range.NumParts <= 1 ) continue;
                var sdraw = factory.CreateDrawer(sh);
                sdraw.Draw();
                ShpDataAppender appender = new ShpDataAppender(sdraw.Drawn, tr);
                appender.AppendData(sf.Name, sf.DataTable.Columns, sh.Attributes);
                ZWAssert.True(new TORSATOR.GML_Entity(sdraw.Drawn.ObjectId).IsInitialized());
            }
        }
    }
}
