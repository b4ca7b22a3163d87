using ZWLibrary;

namespace TORSATOR
{
	class TorsaTorPrinter : GIS.Printer
	{
		public override void Print (string msg)
		{
			ZWPrinter.Print (msg);
		}
	}
}
