/*
 * Test suite whose only case, t_i_602_ReadData, is registered during Initialize.
 */
using ZWTests;

namespace TORSATOR.SHP.tests
{
	internal class T_602_AtrybutSzerokosc : T_TestSuite
	{

		public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
		{
			_tests.Add(typeof(t_i_602_ReadData));
			return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
		}
	}
}
