/*
 * Declares export tests for the SKTR_L layer, one per symbol code. t_shp_export_SKTR_L_Krakow
 * fixes the layer code and one source file, so its three subclasses pass only a symbol code. The
 * remaining classes derive straight from t_shp_export_ByCode because each reads a different source
 * file.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_SKTR_L_Krakow : t_shp_export_ByCode
    {
        /// <summary>
        /// The symbol code comes from the subclass; the layer code and source file are the same for
        /// every subclass.
        /// </summary>
        public t_shp_export_SKTR_L_Krakow(string code)
            :base( "SKTR_L", code , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_SKTR\PL.PZGiK.283.BDOT10k.1261__OT_SKTR_L.shx")
        {
        }
    }

    class t_shp_export_SKTR_L_0010_202 : t_shp_export_SKTR_L_Krakow
    {
        public t_shp_export_SKTR_L_0010_202()
            :base( "0010_202")
        {
        }
    }

    class t_shp_export_SKTR_L_0010_203 : t_shp_export_SKTR_L_Krakow
    {
        public t_shp_export_SKTR_L_0010_203()
            :base( "0010_203")
        {
        }
    }
    class t_shp_export_SKTR_L_0010_217 : t_shp_export_SKTR_L_Krakow
    {
        public t_shp_export_SKTR_L_0010_217()
            :base( "0010_217")
        {
        }
    }

    /// <summary>
    /// Reads its own source file, so it passes all three values to t_shp_export_ByCode instead of
    /// using the shared base.
    /// </summary>
    class t_shp_export_SKTR_L_0010_207 : t_shp_export_ByCode
    {
        public t_shp_export_SKTR_L_0010_207()
            :base( "SKTR_L", "0010_207" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_SKTR_L.shp")
        {
        }
    }

    class t_shp_export_SKTR_L_0010_209 : t_shp_export_ByCode
    {
        public t_shp_export_SKTR_L_0010_209()
            :base( "SKTR_L", "0010_209" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1465 Warszawa\PL.PZGiK.330.BDOT10k.1465__OT_SKTR_L.shp")
        {
        }
    }

    class t_shp_export_SKTR_L_0010_211 : t_shp_export_ByCode
    {
        public t_shp_export_SKTR_L_0010_211()
            : base("SKTR_L", "0010_211", @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\0401 powiat aleksandrowski\PL.PZGiK.994.BDOT10k.0401__OT_SKTR_L.shp")
        {
        }
    }
}
