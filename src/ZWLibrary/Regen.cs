/*
 * Regenerates or redraws the active document through its editor. With no active document both
 * calls do nothing.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Regeneration and redraw of the active drawing.
    public static class Regen
    {
        public static void Run()
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            doc.Editor.Regen();
        }

        public static void UpdateScreen()
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            doc.Editor.UpdateScreen();
        }
    }
}
