/*
 * Binds the shared Gliwice import test to layer code PTSO_A with polygon features.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;
using ZWAssert = ZWTests.ZWAssert;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_PTSO_A : t_import_Gliwice {
        public t_import_Gliwice_PTSO_A() : base("PTSO_A", FeatureType.Polygon) { }
    }
}
