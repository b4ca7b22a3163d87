/*
 * Declares export test cases for the "ADJA_A" layer on top of t_shp_export_ByCode, whose
 * constructor takes a layer name, a code and a source shapefile path. Four cases reuse the
 * intermediate t_shp_export_ADJA_A, which fixes the name and the file and takes only the code. The
 * last case derives from t_shp_export_ByCode directly because it reads a shapefile from a
 * different folder. Adding a code for the shared file means one more small subclass that passes
 * its code string.
 */
namespace TORSATOR.SHP.tests
{
    class t_shp_export_ADJA_A : t_shp_export_ByCode
    {
        /// <summary>
        /// Subclasses pass only the code; the layer name and the source file are fixed here for all
        /// of them.
        /// </summary>
        public t_shp_export_ADJA_A(string code) : base($"ADJA_A", code, @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_ADJA_A.shp")
        {

        }
    }

    #region *** ADJA_A_0010_501 ***

    class t_shp_export_ADJA_A_0010_501 : t_shp_export_ADJA_A
    {
        public t_shp_export_ADJA_A_0010_501() : base("0010_501")
        {

        }
    }

    #endregion //*** ADJA_A_0010_501 ***

    #region *** ADJA_A_0010_503 ***

    class t_shp_export_ADJA_A_0010_503 : t_shp_export_ADJA_A
    {
        public t_shp_export_ADJA_A_0010_503() : base("0010_503")
        {

        }
    }

    #endregion //*** ADJA_A_0010_503 ***

    #region *** ADJA_A_0010_504 ***

    class t_shp_export_ADJA_A_0010_504 : t_shp_export_ADJA_A
    {
        public t_shp_export_ADJA_A_0010_504() : base("0010_504")
        {

        }
    }

    #endregion //*** ADJA_A_0010_504 ***

    #region *** ADJA_A_0010_505 ***

    class t_shp_export_ADJA_A_0010_505 : t_shp_export_ADJA_A
    {
        public t_shp_export_ADJA_A_0010_505() : base("0010_505")
        {

        }
    }

    #endregion // *** ADJA_A_0010_505 ***

    #region *** ADJA_A_0010_506 ***

    class t_shp_export_ADJA_A_0010_506 : t_shp_export_ByCode
    {
        /// <summary>
        /// This case passes its own source path instead of the shared one, so it still works if the
        /// other cases' file changes.
        /// </summary>
        public t_shp_export_ADJA_A_0010_506() : base("ADJA_A", "0010_506",
            @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1211 powiat nowotarski\PL.PZGiK.283.BDOT10k.1211__OT_ADJA_A.shp"
            )
        {}
    }

    #endregion // *** ADJA_A_0010_506 ***
}
