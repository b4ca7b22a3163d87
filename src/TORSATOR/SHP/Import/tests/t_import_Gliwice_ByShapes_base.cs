namespace TORSATOR.SHP.Import.tests
{
    // the powiat gliwicki tests: whole shapes of the layer OT_<OT_Kod>
    internal abstract class t_import_Gliwice_ByShapes_base : t_i_431_import_ByShapes_base
    {
        /// <summary>
        /// The layer code goes between "OT_" and ".shp", e.g. "BUBD_A".
        /// </summary>
        protected abstract string OT_Kod { get; }
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_" + OT_Kod + ".shp";
    }
}
