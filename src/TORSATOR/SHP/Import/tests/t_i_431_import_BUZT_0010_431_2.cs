/*
 * Test for the symbol code 0010_431_2, with every step left to the inherited symbol base class.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_BUZT_0010_431_2 : t_i_431_import_BUZT_symbol_base
    {
        protected override string symbol => "0010_431_2";
    }
}
