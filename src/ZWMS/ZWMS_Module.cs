/*
 * Static hub for the map features. Initialize stores the shared log, starts the erase reactor and
 * routes WMS messages to the command line. Terminate detaches the reactor.
 */
using ZwSoft.ZwCAD.Windows;
using WMS;
using ZWLibrary;
using TORSATOR;
using License;
using Library;

namespace ZWMS
{
    public class ZWMS_Module
    {
        public static PaletteSet _panel;
        /// <summary>
        /// Also read by the WMS import command when it opens its dialog.
        /// </summary>
        public static GIS.Utils.GisImport_Log Log;
        public static void Initialize(ITextProvider txts, GIS.Utils.GisImport_Log log)
        {
            Log = log;
            EraseMaps_Reactor.Initialize(txts, log);
            WMS.WMSPrinter._printer = new ZWMS_Printer();
        }

        public static void Terminate()
        {
            EraseMaps_Reactor.Terminate();
        }

        /// <summary>
        /// Called on each document activation by the module's event handler.
        /// </summary>
        public static void DocumentActivated()
        {
        }


    }
}
