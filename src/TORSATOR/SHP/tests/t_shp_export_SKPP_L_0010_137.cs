/*
 * Declares one export test that hands layer code SKPP_L, symbol code 0010_137 and its source file
 * to t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_SKPP_L_0010_137 : t_shp_export_ByCode
    {
        public t_shp_export_SKPP_L_0010_137()
            :base( "SKPP_L", "0010_137" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_SKPP\PL.PZGiK.283.BDOT10k.1261__OT_SKPP_L.shx")
        {
        }
    }
}
