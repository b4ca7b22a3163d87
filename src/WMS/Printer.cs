/*
 * Sends diagnostic text to one replaceable Printer sink held in a static field. WMSPrinter drops
 * messages while no sink is assigned.
 */
using System;
using System.Windows.Forms;

namespace WMS
{
    public abstract class Printer
    {
        public abstract void Print(string msg);

        public virtual void Print(Exception ex)
        {
            Print(ex.ToString());
        }
    }

    public class WMSPrinter 
    {
        /// <summary>
        /// Shared by every caller; assign it before parsing to see output.
        /// </summary>
        public static Printer _printer;
        public static void Print(string msg)
        {
            if (_printer == null)
                return;

                _printer.Print(msg);
        }

        public static void Print(SystemException ex)
        {
            Print(ex.ToString());
        }
    }
}
