/*
 * Looks up a text by ID in the application resources and falls back to returning the ID itself.
 */
using System.Resources;

namespace GIS
{
    public class Gis_Texts : Library.ITextProvider
    {
        static ResourceManager ResourceManager { get { return EVBERO.Properties.Resources.ResourceManager; } }
        public string get(string ID)
        {
            string s = ResourceManager.GetString(ID);
            return s ?? ID;
        }
    }
}
