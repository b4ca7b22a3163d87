/*
 * Adds an extension method that prints an ErrorStatus value to the import log with a label.
 */
using GIS.Utils;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.Utils
{
    public static class GisImport_Log_Extender
    {
        public static void Error(this GisImport_Log log, ErrorStatus es)
        {
            log.Print("ErrorStatus: " + es);
        }
    }
}
