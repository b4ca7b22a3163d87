/*
 * Binds the Gliwice import test to BUSP_A polygons.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_BUSP_A : t_import_Gliwice {
        public t_import_Gliwice_BUSP_A() : base("BUSP_A", FeatureType.Polygon) { }
    }
}
