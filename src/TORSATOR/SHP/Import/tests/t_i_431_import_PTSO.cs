/*
 * Configures two tests on the same polygon shapefile, leaving all logic to their base classes. One
 * derives from the all-symbols base; the other derives from the single-symbol base and picks code
 * 0010_430.
 */
using DotSpatial.Data;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_PTSO : t_i_431_import_AllSymbols_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_PTSO\PL.PZGiK.283.BDOT10k.1261__OT_PTSO_A.shx";

        protected override FeatureType FeatureType => FeatureType.Polygon;
    }

    internal class t_i_431_import_PTSO_0010_430 : t_i_431_importSymbol_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_PTSO\PL.PZGiK.283.BDOT10k.1261__OT_PTSO_A.shx";

        /// <summary>
        /// The only difference from the class above besides its base: the KOD10K code to test.
        /// </summary>
        protected override string symbol => "0010_430";

        protected override FeatureType FeatureType => FeatureType.Polygon;
    }
}
