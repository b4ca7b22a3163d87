/*
 * Declares export tests for the SUPR_L layer, grouped by source file. t_shp_export_SUPR_L and
 * t_shp_export_SUPR_L_Krakow each fix the layer code and one file, so their subclasses supply only
 * a symbol code. t_shp_export_SUPR_L_0010_437 reads a third file and derives straight from
 * t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_SUPR_L : t_shp_export_ByCode
    {
        public t_shp_export_SUPR_L(string code)
            :base( "SUPR_L", code , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SUPR_L.shp")
        {
        }
    }

    class t_shp_export_SUPR_L_0010_440 : t_shp_export_SUPR_L
    {
        public t_shp_export_SUPR_L_0010_440()
            :base( "0010_440")
        {
        }
    }
    class t_shp_export_SUPR_L_0010_441 : t_shp_export_SUPR_L
    {
        public t_shp_export_SUPR_L_0010_441()
            :base( "0010_441")
        {
        }
    }
    
    class t_shp_export_SUPR_L_0010_442 : t_shp_export_SUPR_L
    {
        public t_shp_export_SUPR_L_0010_442()
            :base( "0010_442")
        {
        }
    }
    /// <summary>
    /// Second shared base with a different source file; 0010_438 and 0010_443 use it.
    /// </summary>
    class  t_shp_export_SUPR_L_Krakow: t_shp_export_ByCode
    {
        public t_shp_export_SUPR_L_Krakow(string code)
            :base( "SUPR_L", code , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_SUPR\PL.PZGiK.283.BDOT10k.1261__OT_SUPR_L.shp")
        {
        }
    }

    class t_shp_export_SUPR_L_0010_438 : t_shp_export_SUPR_L_Krakow
    {
        public t_shp_export_SUPR_L_0010_438()
            :base( "0010_438")
        {
        }
    }
    class t_shp_export_SUPR_L_0010_443 : t_shp_export_SUPR_L_Krakow
    {
        public t_shp_export_SUPR_L_0010_443()
            :base( "0010_443")
        {
        }
    }

    /// <summary>
    /// Uses a file of its own, so it sets the layer, symbol and path directly.
    /// </summary>
    class t_shp_export_SUPR_L_0010_437 : t_shp_export_ByCode
    {
        public t_shp_export_SUPR_L_0010_437()
            :base( "SUPR_L", "0010_437" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2261 Gdańsk\PL.PZGiK.336.BDOT10k.2261__OT_SUPR_L.shp")
        {
        }
    }
}
