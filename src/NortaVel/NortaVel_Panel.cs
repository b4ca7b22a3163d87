/*
 * Keeps one palette set for the session and remembers across sessions whether the user closed it.
 * NortaVel_Panel_mem reads a flag from the user's environment registry key at load and writes it
 * back at unload. Hiding the palette sets the flag, and NortaVel_Panel.Initialize skips creation
 * while it is set. The TorsaTor_Panel command clears the flag and reopens the palette.
 */
using System;
using ZwSoft.ZwCAD.Windows;
using Library;
using License;

namespace NortaVel
{
	public class NortaVel_Panel
	{
        static PaletteSet _panel;
        /// <summary>
        /// Returns a reference to the static field, so a caller can read or replace the shared
        /// palette.
        /// </summary>
        public static ref PaletteSet panel() { return ref _panel; }

        public NortaVel_Panel() {
            if (_panel == null) { Initialize(); }
        }

        public static void Initialize() {
			if (NortaVel_Panel_mem.IsDisabled) return;
			// Second and later calls only reshow the existing palette instead of creating another
			// one.
			if (_panel != null) { _panel.Visible = true; return; }
            PanelCreator pl = new NortaVelPanelCreator(NortaVelApp.ApplicationName);
			pl.Create(ref _panel);
			_panel.StateChanged += OnPaletteClose;
        }

        private static void OnPaletteClose(object sender, PaletteSetStateEventArgs e) {
			// Hiding counts as the user closing the palette; Terminate persists this as "+" so the
			// next load starts with the panel off.
			if (e.NewState == StateEventIndex.Hide)
			{
				NortaVel_Panel_mem.Disable();
			}
		}
	}

	class NortaVel_Panel_mem
	{
		static bool _isDisabled = false;
		public static bool IsDisabled{ get { return _isDisabled;} }
		
        internal static void Disable() { _isDisabled = true; }
        internal static void Enable() { _isDisabled = false; }
        static string DISABLED_MEM_NAME = "NortaVel_Panel_disabled";
		static string DISABLED_MEM_SIGN = "+";
		
        public static void Initialize()
		{
			_isDisabled = false;
			// GetValue returns null when the value is missing, which leaves the flag false.
			string e = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Environment", DISABLED_MEM_NAME, null) as string;
			if (!string.IsNullOrEmpty(e)) {
				if ( e.Equals(DISABLED_MEM_SIGN)) {
					_isDisabled = true;
				}
			}
		}

		public static void Terminate()
		{
			// An enabled panel is stored as an empty string rather than by deleting the value.
			string mem = "";
			if (_isDisabled) { mem = DISABLED_MEM_SIGN;	}
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Environment", DISABLED_MEM_NAME, mem);
		}

    }


    class NortaVelPanelCreator : PanelCreator
    {
        public NortaVelPanelCreator(string applicationName) : base(applicationName) { }
        /// <summary>
        /// Passing by ref lets the new palette land in NortaVel_Panel's static field; the GIS
        /// module receives it before the shapefile and GML panels are initialized.
        /// </summary>
        internal override void Create(ref PaletteSet panel)
        {
            base.Create(ref panel);
            TORSATOR.Gis_Module._panel = panel;
            License.ILicense ng_lic = new NortaVel_License();
            TORSATOR.ShpPanel.Initialize(ng_lic);
            TORSATOR.GmlPanel.Initialize();
        }
    }
}
