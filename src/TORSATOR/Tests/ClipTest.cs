/*
 * Registers a ClipTest command that builds a suite holding the spatial-clip test case and runs it
 * through Initialize, Evaluate and Finalize in that order.
 */
using ZwSoft.ZwCAD.Runtime;
using ZWTests;

namespace TORSATOR.Tests
{
    class ClipTest
    {
        [CommandMethod("ClipTest", CommandFlags.Transparent)]
        public static void GTest()
        {
            T_TestSuite ts = new T_ClipTests();
            ts.Initialize();
            ts.Evaluate();
            ts.Finalize();
        }
    }
    class T_ClipTests : T_TestSuite
    {
        public override ErrorStatus Initialize()
        {
			_tests.Add(typeof(t_clip_basedOnTorvoNix));
			return ErrorStatus.OK;
        }
    }
}
