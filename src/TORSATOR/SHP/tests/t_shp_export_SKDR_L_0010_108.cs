/*
 * Declares one export test that hands layer code SKDR_L, symbol code 0010_108 and its source file
 * to t_shp_export_ByCode.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.Export;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_SKDR_L_0010_108 : t_shp_export_ByCode
    {
        public t_shp_export_SKDR_L_0010_108()
            :base( "SKDR_L", "0010_108" , @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SKDR_L.shx")
        {
        }
    }
}
