/*
 * Binds the Gliwice import test to BUWT_A polygons.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_BUWT_A : t_import_Gliwice {
        public t_import_Gliwice_BUWT_A() : base("BUWT_A", FeatureType.Polygon) { }
    }
}
