/*
 * Runs WMS import. After the base license and undo setup, it opens the WMS dialog with server
 * configuration, named projections, the drawing's active CRS, available image sizes and a per-user
 * maps folder. The dialog state is kept for the next run. All work happens inside the dialog.
 */
using TORSATOR;
using ZWMS;
using System.Collections.Generic;
using GIS;
using WMS;
using WMS.Dialogs;
using ZWLibrary;

namespace NortaVel
{
	public class WMS_Import_cmd: NortaVel_cmd
	{
		const string commandName = "WMS_Import";
        public WMS_Import_cmd()
        {
        }
		public override string cmdname() { return commandName; }
		[ZwSoft.ZwCAD.Runtime.CommandMethod("WMS_Import")]
		public static void Import()
		{
            using WMS_Import_cmd i = new WMS_Import_cmd();
            // Because of using, Dispose closes the undo mark even when Init returns early.
            if (i.Init()  != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK) return;
            i.evaluate();
            i.finalize();
		}

        public static GisServers servers
        {
            // Built anew on each read from the Configuration folder.
            get { return new WMS.WMSServers(NortaVelApp.Path() + "Configuration/WMSServers.cfg", NortaVelApp.Path() + "Configuration/Configurations.cfg", NortaVelApp.Path() + "Configuration/"); }
        }
        private string mapsPath { get { return NortaVelApp.AppData + "/Maps/"; } }

        private List<int> sizes
		{
			get {
                return new TORSATOR.WMS.WMS_ImagesSizesRepo().Sizes();
            }
		}

        /// <summary>
        /// Static, so the dialog reopens with its last state.
        /// </summary>
        static GIS.Dialog.Gis_Import_dlg_state mem;
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Init()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus e = base.Init();
            if (e != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK) return e;
            Projections prjns = GIS.CRC.NamedProjections.Read(NortaVelApp.NamedProjectionsPath);
            // Creates the maps folder if it is missing and does nothing when it exists.
            System.IO.Directory.CreateDirectory(mapsPath);
            WMS_Import_dlg d = new TORSATOR.WMS.ZWWMS_Import_Form(new WMS.WMS_Text(), servers,
                                    mapsPath, prjns, ZW_CRS.ActiveCRS.CRS, sizes, ZWMS.ZWMS_Module.Log, mem);
            d.ShowDialog();

            mem = d.State;

            // Returns OK however the dialog was closed.
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private void evaluate()
		{
		}

		private void finalize(){
		}
	}
}
