/*
 * PropertyGrid subclass whose handler prints the event arguments of a changed property to the
 * ZWPrinter output.
 */
using System.Windows.Forms;
using TORSATOR.SHP.model;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    public class Shp_Properties : PropertyGrid
    {
        void OnValueChanged(object s,PropertyValueChangedEventArgs e)
        {
            ZWPrinter.Print(e.ToString());  
        }
        public Shp_Properties()
        {
        }
    }
   
}
