/*
 * Binds the shared Gliwice import test to layer code BUUO_L with line features.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using CAD = ZwSoft.ZwCAD;

namespace TORSATOR.SHP.Import.tests {
    /// <summary>
    /// line
    /// </summary>
    class t_import_Gliwice_BUUO_L : t_import_Gliwice {
        public t_import_Gliwice_BUUO_L() : base("BUUO_L", FeatureType.Line) { }
    }
}
