/*
 * Declares one export test that hands layer code SWRM_L, symbol code 0010_606 and its source file
 * to t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_SWRM_L_0010_606 : t_shp_export_ByCode
    {
        public t_shp_export_SWRM_L_0010_606()
            :base( "SWRM_L", "0010_606" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SWRM_L.shp")
        {
        }
    }
}
