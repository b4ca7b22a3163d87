/*
 * Plugs the extension into the CAD host. On load it shows the palette, hooks document activation,
 * sets the WFS drawer type and starts the map-erase reactor and the GIS module. On unload it saves
 * the panel's disabled flag and detaches the erase reactor. A failure in panel or reactor setup is
 * logged and does not stop the later setup steps.
 */
using System;
using ZW_CRS;
using Gis_browser;
using TORSATOR;
using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;
using ZwSoft.ZwCAD.Internal;
using ZWMS;
using NortaVel;
using License;
using ZWLibrary;
using Library;

namespace Gis_browser
{
	/// <summary>
	/// The module class that must be implement by GIS Framework plug-in assemblies
	/// </summary>
	public class TorsaTor_Module : ZwSoft.ZwCAD.Runtime.IExtensionApplication
	{
        /// <summary>
        /// Shared log created in Initialize and also handed to ZWMS_Module, which passes it on to
        /// the erase reactor.
        /// </summary>
        GIS.Utils.GisImport_Log _log;
        public void Initialize()
        {
            _log = new GIS.Utils.GisImport_Log(new ZWLibrary.Logger_Command(), "");
            try {
                AddPanel();
                InitDrawingNewOrOpenReactors();
            } catch (System.SystemException x) {
                _log.Exception(x);
            }
			// Stored as a Type because WFS_Import_cmd creates a drawer from it with Activator on
			// each run, so it must be set before that command runs and needs a public
			// parameterless constructor.
			NortaVel.WFS_Import_cmd.drawerType = typeof(SimpleWFSDrawer);

            NortaVel.NortaVel_Txt texts = new NortaVel.NortaVel_Txt();
            ZWMS.ZWMS_Module.Initialize(texts, _log);
            TORSATOR.Gis_Module.OnInitialize();
        }

        void AddPanel()
		{
            // The remembered flag is read before the panel is created, since
            // NortaVel_Panel.Initialize returns early while the flag says the user closed the
            // panel.
            NortaVel_Panel_mem.Initialize();
            NortaVel_Panel.Initialize();
        }

		void InitDrawingNewOrOpenReactors()
		{
			DocumentCollection dm = Core.Application.DocumentManager;
            dm.DocumentActivated += OnDocumentActivates;
        }

		public void Terminate()
		{
			// Writes the disabled flag back so the next session's Initialize can restore it.
			NortaVel_Panel_mem.Terminate();
            ZWMS_Module.Terminate();
        }

        void OnDocumentActivates(object sender, DocumentCollectionEventArgs e)
        {
            ZWMS_Module.DocumentActivated();
        }
    }
}
