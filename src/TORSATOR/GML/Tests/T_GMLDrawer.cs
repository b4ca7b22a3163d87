/*
 * Test suite that registers only the sample GESUT drawing test and reports OK.
 */
using ZwSoft.ZwCAD.Runtime;
using ZWTests;

namespace TORSATOR.GML.Tests
{
    public class T_GMLDrawer : T_TestSuite
    {
        public override ErrorStatus Initialize()
        {
            _tests.Add(typeof(T_GML_DrawSampleGesut));
            return ErrorStatus.OK;
        }
    }
}
