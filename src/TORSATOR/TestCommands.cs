/*
 * Static entry point that runs the WMS import test routine.
 */
using ZWLibrary;

namespace TORSATOR
{
	public class UserTest_cmd
	{
		public static void WMS_Test()
		{
			TORSATOR.WMS.Test_ZWWMS_Import.WMS_Test ();
		}
	}
}
