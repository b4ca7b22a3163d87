/*
 * Provides base pieces for the plug-in's commands. A help-topic lookup is read from a
 * tab-separated file. An abstract command checks the license, sets an undo mark, asks for
 * parameters through a virtual hook, and closes the transaction and undo mark on Dispose. The help
 * file and topic ID come from the plug-in folder and the command name.
 */
using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows;
using Gis_browser;
using License;
using ZWLibrary;
using ZwSoft.ZwCAD.Internal;

namespace NortaVel
{
	public class NortaVel_HelpCFG
	{
        /// <summary>
        /// Static and filled once per session; later instances reuse it.
        /// </summary>
        static System.Collections.Hashtable _cfg;
        internal NortaVel_HelpCFG() {
            if (_cfg == null)
            {
                _cfg = new System.Collections.Hashtable();
                load();
            }
        }

        protected void load()
        {
            try
            {
                string[] res = System.IO.File.ReadAllLines(path());
                foreach (string line in res)
                {
                    string[] ss = line.Split('\t');
                    // Only lines with exactly one tab become entries; for example "Gis_Import\t12"
                    // maps Gis_Import to "12". Hashtable.Add throws on a duplicate key, and the
                    // catch then prints the message and stops reading the rest of the file.
                    if (ss.Length == 2)
                    {
                        _cfg.Add(ss[0],ss[1]);
                    }
                }
            }
            catch (System.Exception x)
            {
                // A missing file leaves the table empty, so every Get returns "".
                ZWPrinter.Print(x.Message);
            }
        }

        string path()
        {
            return NortaVelApp.Path() + "help.cfg";
        }

        public static string Get(string cfgname)
		{
            // Constructed only for its side effect of loading the table on first use.
            NortaVel_HelpCFG h = new NortaVel_HelpCFG();
            if (_cfg == null) return "";
            object obj_cfg = _cfg[cfgname];
			// Unknown names give "" rather than null.
			if ( obj_cfg == null) return "";
			return obj_cfg.ToString();
		}
	}

    public abstract class NortaVel_cmd : Cmd, IDisposable
    {
        protected NortaVel_cmd()
        {
            License.ILicense i = new NortaVel_License();
            if (!i.IsActive())
            {
                NoLicense.Run();
            }
        }
        /// <summary>
        /// Steps run in this order: license, base init, undo mark start, then parameters. A non-OK
        /// result from askForParams is passed back as is. The undo mark is closed only in Dispose,
        /// so callers wrap the command in using.
        /// </summary>
        public override ErrorStatus Init()
        {
            ILicense lic = new NortaVel_License();
            if (!lic.IsActive())
            {
                return ErrorStatus.LicenseExpired;
            }
            base.Init();
            Utils.SetUndoMark(true);
            ErrorStatus e = askForParams();
            if (e != ErrorStatus.OK) return e;
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Override to prompt for input; returning anything but OK aborts Init.
        /// </summary>
        protected virtual ErrorStatus askForParams()
        {
            return ErrorStatus.OK;
        }

		public void Dispose()
		{
            // tr comes from the base Cmd and may be null.
            tr?.Dispose();
            Utils.SetUndoMark(false);
		}

		public override string helppath() { return NortaVelApp.Path()+ "Help.chm";}
		/// <summary>
		/// The help topic is looked up in help.cfg by command name.
		/// </summary>
		public override string helpID() { return NortaVel_HelpCFG.Get(cmdname()); }
	}

	class NoLicense
	{
        internal static void Run()
        {
            System.Windows.Forms.MessageBox.Show(NortaVel_Txt.Get("IDS_NortaVel_LicenseExpired"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
        }
    }

    class ExpiringLicense
    {
        internal static void Run()
        {
            System.Windows.Forms.MessageBox.Show(NortaVel_Txt.Get("IDS_NortaVel_LicenseExpiring"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
    }

}
