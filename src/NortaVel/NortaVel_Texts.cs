/*
 * Looks up localized UI strings by ID from a resource assembly loaded from the plug-in folder. The
 * assembly is loaded on first use and the manager is shared by all instances.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace NortaVel {
    class NortaVel_Txt : Library.ITextProvider
    {
        /// <summary>
        /// Static shortcut that creates a throwaway instance, because lookup is an instance method
        /// of the text interface.
        /// </summary>
        public static string Get(string ID)
        {
            NortaVel_Txt t = new NortaVel_Txt();
            return t.get(ID);
        }

        private static ResourceManager resourceManager;
        public string get(string ID)
        {
            // If loading failed, the manager stays null and initResources is tried again on the
            // next call.
            if (resourceManager == null)
            {
                initResources();
            }

            try
            {
                // A missing ID makes GetString return null, which is passed back unchanged; only
                // an exception shows a message box and leads to the fallback text with the ID
                // appended.
                return resourceManager.GetString(ID);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            return "failed to load resource" + ID;
        }

        private void initResources()
        {
            try
            {
                string path = NortaVelApp.Path();
                Assembly a = Assembly.UnsafeLoadFrom(path + "NortaVelLP.dll");
                resourceManager = new ResourceManager("LP.Properties.Resources", a);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }
}
