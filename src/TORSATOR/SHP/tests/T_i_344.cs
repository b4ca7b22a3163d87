/*
 * Registers the two attached-data test cases in the suite's test list, in this order: the update
 * case first, then the read case.
 */
using ZWTests;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.tests
{
    class T_i_344 : T_TestSuite
    {
        public override ErrorStatus Initialize()
        {
            _tests.Add(typeof(t_i_344_updateNewSHPData));
            _tests.Add(typeof(t_i_344_read_AttachedData));

            return ErrorStatus.OK;
        }
    }
}
