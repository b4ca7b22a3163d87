/*
 * Fixes the layer file and the polygon feature type for single-code tests on one layer, leaving
 * the code to subclasses. The subclass here selects 0010_736 and takes its test steps from
 * t_i_431_importSymbol_base.
 */
using DotSpatial.Data;
using TORSATOR.SHP;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.model;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    abstract class t_i_431_import_PTWZ_item_base : t_i_431_importSymbol_base
    {
        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_PTWZ\\PL.PZGiK.283.BDOT10k.1261__OT_PTWZ_A.shx"; }
        }
        protected override FeatureType FeatureType
        {
            get { return FeatureType.Polygon; }
        }
    }

    class t_i_431_import_PTWZ_0010_736 : t_i_431_import_PTWZ_item_base
    {
        protected override string symbol
        {
            get { return "0010_736"; }
        }

    }
}
