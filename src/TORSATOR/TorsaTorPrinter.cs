/*
 * Routes messages from the WMS printer interface to ZWPrinter.
 */
using ZWLibrary;

namespace TORSATOR
{
	class TorsaTorPrinter : global::WMS.Printer
	{
		public override void Print (string msg)
		{
			ZWPrinter.Print (msg);
		}
	}
}
