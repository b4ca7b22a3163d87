/*
 * Binds the shared Gliwice import test to layer code OIPR_L with line features.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;
using ZWAssert = ZWTests.ZWAssert;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_OIPR_L : t_import_Gliwice {
        public t_import_Gliwice_OIPR_L() : base("OIPR_L", FeatureType.Line) { }
    }
}
