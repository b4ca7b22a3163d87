/*
 * Base for drawing commands. Init checks that a drawing is open, startTransaction begins the
 * shared tr on the active drawing, and WaitToTheEnd pumps messages until a command started from
 * code no longer appears among the active commands.
 */
using System.Threading;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Base of the commands: the active drawing, its transaction, the help of the command.
    public abstract class Cmd
    {
        /// <summary>
        /// Null until startTransaction runs; nothing in this class commits or disposes it.
        /// </summary>
        protected Transaction tr;

        public abstract string cmdname();
        public virtual string helppath() { return ""; }
        /// <summary>
        /// The help topic defaults to the command name.
        /// </summary>
        public virtual string helpID() { return cmdname(); }

        public virtual ErrorStatus Init()
        {
            if (Core.Application.DocumentManager.MdiActiveDocument == null) return ErrorStatus.NoDatabase;
            return ErrorStatus.OK;
        }

        protected void startTransaction()
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            tr = doc.Database.TransactionManager.StartTransaction();
        }

        // waits until the CAD command started from the code (Editor.Command) is over
        public static void WaitToTheEnd(string cmd)
        {
            while (running(cmd))
            {
                // DoEvents keeps the UI thread handling messages while it waits, and the 10 ms
                // sleep keeps the loop from spinning at full speed.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static bool running(string cmd)
        {
            // CMDNAMES lists the active commands, with nested ones separated by apostrophes.
            string names = Core.Application.GetSystemVariable("CMDNAMES") as string;
            if (string.IsNullOrEmpty(names)) return false;
            foreach (string name in names.Split('\''))
            {
                // Each listed name is compared case-insensitively after trimming; for example,
                // "LINE'ZOOM" contains ZOOM.
                if (string.Equals(name.Trim(), cmd, System.StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }
    }
}
