/*
 * Message sink for WMS code that prints each message on a new command-line line.
 */
using ZWLibrary;

namespace WMS
{
    public class ZWMS_Printer : Printer
    {
        public override void Print(string msg)
        {
            ZWPrinter.NewLine();
            ZWPrinter.Print(msg);
        }
    }
}
