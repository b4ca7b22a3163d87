/*
 * Looks texts up in the WMS_FR resources and falls back to the shared GIS texts when a text is
 * missing or empty.
 */
using System.Resources;

namespace WMS
{
    public class WMS_Text : Library.ITextProvider
    {
        public string get(string ID)
        {
            string s = WMS_FR.Properties.Resources.ResourceManager.GetString(ID);
            if (string.IsNullOrEmpty(s)) return new GIS.Gis_Texts().get(ID);
            return s;
        }
    }
}
