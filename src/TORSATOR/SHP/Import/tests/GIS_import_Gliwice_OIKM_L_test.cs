/*
 * Binds the Gliwice import test to OIKM_L lines.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice_OIKM_L : t_import_Gliwice {
        public t_import_Gliwice_OIKM_L() : base("OIKM_L", FeatureType.Line) { }
    }
}
