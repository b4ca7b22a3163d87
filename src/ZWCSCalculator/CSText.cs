/*
 * Supplies localized strings by ID from a resource assembly in the plug-in folder, loaded once and
 * shared by all instances. When an ID has no entry or an empty one, it falls back to the GIS text
 * set.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace ZWCSCalculator {
	class CSText : Library.ITextProvider {
        public static string Get(string ID) {
            CSText t = new CSText();
            return t.get(ID);
        }

        private static ResourceManager resourceManager;
        /// <summary>
        /// Fallback provider, created once for the class.
        /// </summary>
        private static GIS.Gis_Texts gis_Texts = new GIS.Gis_Texts();
        public string get(string ID) {
            if (resourceManager == null) {
                initResources();
            }

            try {
                string s = resourceManager.GetString(ID);
                // Null and empty results both go to the fallback; only an exception leads to the
                // message box and the fixed failure text.
                if (string.IsNullOrEmpty(s)) {
                    return gis_Texts.get(ID);
                } else {
                    return s;
                }
            } catch (Exception e) {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            return "failed to load resource" + ID;
        }
        private void initResources() {
            try {
                string p = Assembly.GetExecutingAssembly().Location;
                string d = Path.GetDirectoryName(p);
                // The path is built from the executing assembly's folder with a backslash
                // separator.
                Assembly a = Assembly.UnsafeLoadFrom(d + "\\CSCalc_LP.dll");
                resourceManager = new ResourceManager("LP.Properties.Resources", a);
            } catch (Exception e) {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
	}
}
