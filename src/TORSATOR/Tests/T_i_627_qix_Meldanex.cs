/*
 * A test suite whose Initialize registers the line-shape import test type and reports OK.
 */
using GIS.SHP.Import.Tests;
using ZWTests;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.Tests
{
	public class T_i_627_qix_Meldanex : T_TestSuite
	{
		public override ErrorStatus Initialize()
		{
			_tests.Add(typeof(t_SHP_Learn_QIX));
			return ErrorStatus.OK;
		}
	}
}
