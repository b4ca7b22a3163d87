/*
 * Gives the by-shapes import test base a layer code and feature type from the constructor,
 * returned through its OT_Kod and FeatureType overrides.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests {
    class t_import_Gliwice : t_import_Gliwice_ByShapes_base {
        private string _ot_kod;
        private FeatureType _feature;
        public t_import_Gliwice(string code, FeatureType ftype) {
            _ot_kod = code;
            _feature = ftype;
        }
        protected override string OT_Kod { get => _ot_kod; }
        protected override FeatureType FeatureType => _feature;
    }
}
