/*
 * Reopens the palette. The disabled flag is cleared first, because Initialize does nothing while
 * the flag is set.
 */
using Gis_browser;
using ZwSoft.ZwCAD.Runtime;
using NortaVel;

namespace TORSATOR
{
    class Panel_cmd : Gis_cmd
    {
		const string commandName = "TorsaTor_Panel";
        public override string cmdname() { return commandName; }

        [CommandMethod("TorsaTor_Panel")]
        public static void TorsaTor_Panel()
        {
            NortaVel_Panel_mem.Enable();
            NortaVel_Panel.Initialize();
        }
    }
}
