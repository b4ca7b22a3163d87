/*
 * Registers two session commands that run a test suite by hand, calling Initialize, Evaluate and
 * Finalize in that order; one runs a GML reader suite, the other a shape selection suite.
 */
using ZwSoft.ZwCAD.Runtime;
using ZWTests;

namespace TORSATOR.Tests
{
	public class ManualTest
	{
		[CommandMethod("GTest", CommandFlags.Session)]
		public static void GTest()
		{
			var suite = new TORSATOR.GML.Tests.BDOT500.T_BDO500_DataReader();
			suite.Initialize();
			suite.Evaluate();
			suite.Finalize();
		}
		[CommandMethod("STest", CommandFlags.Session)]
		public static void STest()
		{
			var suite = new TORSATOR.SHP.tests.T_SHP_Select();
			suite.Initialize();
			suite.Evaluate();
			suite.Finalize();
		}
	}
}
