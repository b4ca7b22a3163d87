/*
 * Builds the folder paths the plug-in uses: per-user data under the roaming application data
 * folder, and configuration, projection and library paths next to the running assembly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Library;

namespace NortaVel
{
	public class NortaVelApp
	{
		public static string ApplicationName { get{ return "TorsaTor"; } }
		public static string Version { get{ return "2027"; } }
		public static string AppData {
			get
			{
				return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) 
					+ "/Brametix/" + ApplicationName + "/" + Version;
			}
		}
		public static string NamedProjectionsPath { get { return Path() + "Configuration/Projections.cfg";}}
		public static string PrjFilesPath { get { return Path() + "Projections";}}
		public static string LibrariesPath { get { return Path() + "ZWMaps\\";}}
		/// <summary>
		/// Returns the assembly folder with a trailing "/" so callers can append file names
		/// directly; Windows accepts the mixed "/" and "\\" separators used by callers.
		/// </summary>
		internal static string Path() {
            string s = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string d = System.IO.Path.GetDirectoryName(s);
            return d+ "/";
		}
	}
}
