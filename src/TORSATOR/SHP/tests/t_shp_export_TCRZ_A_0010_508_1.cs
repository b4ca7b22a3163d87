/*
 * Declares one export test that hands layer code TCRZ_A, symbol code 0010_508_1 and its source
 * file to t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_TCRZ_A_0010_508_1 : t_shp_export_ByCode
    {
        public t_shp_export_TCRZ_A_0010_508_1()
            :base( "TCRZ_A", "0010_508_1" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_TCRZ_A.shx")
        {
        }
    }
}
