/*
 * Writes text to the active document's command line; the exception, object and new-line overloads
 * all reduce to Print(string), which does nothing when no document is open or the text is null.
 */
using System;
using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Prints on the command line of the active document.
    public static class ZWPrinter
    {
        public static void Print(string msg)
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null || msg == null) return;
            doc.Editor.WriteMessage(msg);
        }

        public static void Print(Exception ex)
        {
            Print("\n" + ex.ToString());
        }

        public static void Print(object o)
        {
            Print(o == null ? "null" : o.ToString());
        }

        public static void NewLine()
        {
            Print("\n");
        }
    }
}
