/*
 * Declares one export test that hands layer code TCPK_A, symbol code 0010_509 and its source file
 * to t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_TCPK_A_0010_509 : t_shp_export_ByCode
    {
        public t_shp_export_TCPK_A_0010_509()
            :base( "TCPK_A", "0010_509" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_TCPK\PL.PZGiK.283.BDOT10k.1261__OT_TCPK_A.shp")
        {
        }
    }
}
