/*
 * Prints a label when created, then at each Step a percentage rounded down to tens whenever it
 * passes the last printed one, and a new line on Stop.
 */
namespace ZWLibrary
{
    // Progress of a long operation printed on the command line by tens of percent.
    public class ProgressBar
    {
        string _label;
        int _count;
        int _done;
        int _printed;

        public ProgressBar(string label, int count)
        {
            _label = label;
            _count = count;
            ZWPrinter.NewLine();
            ZWPrinter.Print(_label + " ");
        }

        public void Step()
        {
            _done++;
            if (_count <= 0) return;
            // With count 3 the steps give 33, 66 and 100, printed as 30%, 60% and 100%. 100L keeps
            // the product from overflowing int, and extra steps past 100 print nothing.
            int percent = (int)(100L * _done / _count) / 10 * 10;
            if (percent <= _printed || percent > 100) return;
            _printed = percent;
            ZWPrinter.Print(percent + "% ");
        }

        public void Stop()
        {
            ZWPrinter.NewLine();
        }
    }
}
