/*
 * Declares export tests for the SULN_L layer. t_shp_export_SULN_L fixes the layer code and source
 * file, and each subclass adds only its symbol code, 0010_444 or 0010_446.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_SULN_L : t_shp_export_ByCode
    {
        public t_shp_export_SULN_L(string code)
            :base( "SULN_L", code , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SULN_L.shp")
        {
        }
    }

    class t_shp_export_SULN_L_0010_444 : t_shp_export_SULN_L
    {
        public t_shp_export_SULN_L_0010_444()
            :base( "0010_444")
        {
        }
    }

    class t_shp_export_SULN_L_0010_446 : t_shp_export_SULN_L
    {
        public t_shp_export_SULN_L_0010_446()
            :base( "0010_446")
        {
        }
    }

}
