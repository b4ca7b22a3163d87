namespace ZWLibrary
{
    // Log on the command line.
    public class Logger_Command : Library.Logger
    {
        public override void Print(string message)
        {
            ZWPrinter.NewLine();
            ZWPrinter.Print(message);
        }
    }
}
