/*
 * Holds two import commands. SHP_Import_cmd shows an import dialog seeded with remembered options
 * and runs the shapefile importer on the chosen path. It then applies layer, label and hatch
 * decorators to the drawn entities, restores command echo, zooms and regenerates. WFS_Import_cmd
 * shows the WFS dialog with server and projection configuration from the plug-in folder, draws
 * through a drawer created from the type set at load, and keeps the dialog state for the next run.
 */
using System;

using TORSATOR;
using GIS;
using GIS.Shp;
using ZwSoft.ZwCAD.Geometry;
using DotSpatial.Data;
using ZWMS;
using System.IO;
using ZWLibrary;
using ZWCSCalculator;

namespace NortaVel
{
	public abstract class SHP_Import_cmd : NortaVel_cmd
	{
		protected const string commandName = "Gis_Import";
		public override string cmdname() { return commandName; }
        TORSATOR.SHP_Importer importer;
		protected abstract SHP_Import_options createOptions();

		/// <summary>
		/// Static, so options chosen in one run seed the dialog in the next; created on first read
		/// by the subclass's createOptions.
		/// </summary>
		static SHP_Import_options _options;
		protected virtual SHP_Import_options Options {
			get { if (_options==null) _options = createOptions(); return _options; }
			set { _options = value; }
		}
        protected abstract GIS.ViewModel.ILibrariesRepo LibrariesRepository { get; set; }
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Init()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus e = base.Init();
            if (e != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK) return e;

            GIS.ViewModel.ILibrariesRepo librariesRepository = LibrariesRepository;
            SHP_Import_options o = Options;
            // Named projections are read from Configuration/Projections.cfg next to the assembly
            // each time the dialog opens.
            TorsaTor_Import_dlg f = new TorsaTor_Import_dlg(GIS.CRC.NamedProjections.Read(NortaVelApp.NamedProjectionsPath), NortaVelApp.PrjFilesPath, librariesRepository);
            f.Options = o;
            if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK) return ZwSoft.ZwCAD.Runtime.ErrorStatus.Cancel;
            // Only a confirmed dialog replaces the shared options; Cancel keeps the previous ones.
            Options = f.Options;
            // Echo is saved and turned off only when Init succeeds, and finalize restores it. Run
            // skips both evaluate and finalize when Init is not OK.
            cmdEcho_mem = cmdEcho.GetAsInt();
            cmdEcho.Set(0);
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        protected void evaluate()
		{	
			importer = new TORSATOR.SHP_Importer(Options.SelectedPath, new TORSATOR.SHP.Import.SHP_ImportLog(new Logger_Command(), commandName));
			importer.Options = Options;
			ZwSoft.ZwCAD.Runtime.ErrorStatus e = importer.Initialize();
			// If the importer fails to initialize, nothing is drawn and no decorators run, though
			// Run still calls finalize.
			if (e != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK) return;
			e = importer.Evaluate();
            // Decorators act on the importer's drawn entities in the order added: layer, then
            // labels, then hatch fill. Each property returns null when its option is off.
            TorsaTorDecorators decorators = new TorsaTorDecorators(importer.Drawn);
            decorators.Add(LayerDecorator);
			decorators.Add(LabelingDecorator);
			decorators.Add(FillDecorator);
			decorators.Evaluate();
		}

        TorsaTorDecorator LayerDecorator
        {
            get
            {
                SHP_Import_LayerOptions lo = Options.LayerOptions;
                // OneLayer uses the single-layer decorator with lo.Layer, and LayerByField uses
                // the by-field decorator, also passing lo.RandomColors. Any other mode gives null.
                if (lo.Mode == SHP_Import_LayerOptions.LayeringMode.OneLayer)
                {
                    return new SHP_Importer_LayerDecorator(lo.Layer);
                }else if (lo.Mode == SHP_Import_LayerOptions.LayeringMode.LayerByField)
                {
                    return new SHP_Importer_ByFieldLayerDecorator(lo.Layer, lo.RandomColors);
                }
                return null;
            }
        }

		TorsaTorDecorator LabelingDecorator
		{
			get{
				if (!Options.DrawLabels) return null;
				return new SHP_Importer_LabelingDecorator(Options.Labeling);
            }
		}
	
		TorsaTorDecorator FillDecorator
		{
			get{
                if (!Options.FillByHatches) return null;
                // Hatching applies only to polygon shapefiles; importer must already have been
                // created by evaluate before this is read.
                if (importer.sf.FeatureType != FeatureType.Polygon) return null;
				return new SHP_Importer_FillDecorator(Options.Hatching);
			}
		}


        /// <summary>
        /// Wrapper for the CMDECHO system variable.
        /// </summary>
        ZWVariable cmdEcho = new ZWVariable("CMDECHO");
		int cmdEcho_mem;
		protected void finalize(){
			cmdEcho.Set(cmdEcho_mem);
			ZWLibrary.Zoom.Extends();
			ZWLibrary.Regen.Run();
		}

		/// <summary>
		/// Entry point for subclass commands: Init, then evaluate, then finalize.
		/// </summary>
		public void Run() {
			if (Init() != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK) return;
			evaluate();
			finalize();
		}
    }

    class WFS_Import_cmd : TORSATOR.Gis_cmd
    {
        const string commandName = "WFS_Import";
        /// <summary>
        /// Set by the module at load; evaluate creates a new drawer from it on every run.
        /// </summary>
        public static Type drawerType;
        public override string cmdname() { return commandName; }

        [ZwSoft.ZwCAD.Runtime.CommandMethod("WFS_Import")]
        public static void WFS_Import()
        {
            using WFS_Import_cmd i = new WFS_Import_cmd();
            // using disposes the command after the dialog closes or initialization fails.
            if (i.initialize() != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK) return;
            i.evaluate();
        }

        /// <summary>
        /// A new servers object is built on each read from files in the Configuration folder.
        /// </summary>
        GIS.GisServers servers
        {
            get
            {
                return new WFS.WFSServers(NortaVelApp.Path() + "Configuration/WFSServers.cfg", NortaVelApp.Path() + "Configuration/Configurations.cfg", NortaVelApp.Path() + "Configuration/");
            }
        }

        /// <summary>
        /// Static dialog state, fed into the next dialog and replaced after it closes, however it
        /// closed.
        /// </summary>
        static GIS.Dialog.Gis_Import_dlg_state mem;
        private void evaluate()
        {
            IWFSDrawer drawer = (IWFSDrawer)Activator.CreateInstance(drawerType);
            // The drawing's active CRS is passed in, and downloaded maps go under the per-user
            // Maps folder.
            WFS.WFS_Import_Form d = new TORSATOR.WFS.ZWWFS_Import_Form(new TorsaTor_Text(), servers,
                GIS.CRC.NamedProjections.Read(NortaVelApp.NamedProjectionsPath), ZW_CRS.ActiveCRS.CRS, new GIS.Utils.GisImport_Log(newLog(),commandName), mem, NortaVelApp.AppData + "/Maps/", drawer);
            d.ShowDialog();
            mem = d.State;
        }

        string logPath
        {
            get { return NortaVelApp.AppData + "\\WFSImport.log"; }
        }

        Library.Logger newLog()
        {
            return new Logger_Command();
        }
    }
}
