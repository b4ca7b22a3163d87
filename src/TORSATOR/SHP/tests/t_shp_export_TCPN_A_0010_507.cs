/*
 * Declares one export test that hands layer code TCPN_A, symbol code 0010_507 and its source file
 * to t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_TCPN_A_0010_507 : t_shp_export_ByCode
    {
        public t_shp_export_TCPN_A_0010_507()
            :base( "TCPN_A", "0010_507" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1211 powiat nowotarski\PL.PZGiK.283.BDOT10k.1211__OT_TCPN_A.shp")
        {
        }
    }
}
