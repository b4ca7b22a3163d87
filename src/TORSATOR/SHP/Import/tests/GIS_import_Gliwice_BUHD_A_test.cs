/*
 * Binds the Gliwice import test to BUHD_A polygons.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_BUHD_A : t_import_Gliwice {
        public t_import_Gliwice_BUHD_A() : base("BUHD_A", FeatureType.Polygon) { }
    }
}
