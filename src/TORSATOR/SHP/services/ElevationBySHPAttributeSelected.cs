/*
 * Gives each entity an elevation taken from one shapefile attribute stored in its extended data.
 * Init gathers the attribute names found on the given objects and lets the user pick one in a
 * dialog. Elevation then reads that attribute from each entity through ShpDataReader and turns it
 * into a number.
 */
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWLibrary.Readers;
using ZWLibrary.Accord;
using Library.Dialog;

namespace TORSATOR.SHP.services
{
    public class ElevationBySHPAttributeSelected: IElevationProvider
    {
        private ITextProvider texts;
        string SelectedAttribute;

        public ElevationBySHPAttributeSelected(ITextProvider texts)
        {
            this.texts = texts;
        }

        public double  Elevation(Entity e)
        {
            var dataReader = new ShpDataReader(e);
            var value = dataReader.Value(SelectedAttribute);
            if (value == null)
                return 0;
            if (value is double)
                return (double)value;
            // A string is parsed with invariant culture, so "12.5" gives 12.5 while "12,5" fails
            // and falls through to 0; a missing value, or a value that is neither a double nor a
            // string (an Int32 included), also gives 0.
            if (value is string)
            {
                double d;
                if (double.TryParse(value as string, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    return d;
            }
            return 0;
        }

        /// <summary>
        /// Must run before Elevation, which reads the name stored here. On any dialog result but OK
        /// the method returns OperationCanceled and the stored name is left unchanged.
        /// </summary>
        public ErrorStatus Init(ObjectIdCollection items, Transaction tr)
        {
            var attReader = new SHP_AttributesReader(items);
            var attributes=attReader.Attributes(tr);
            using var dialog = new Library.Dialog.OptionsDialog(attributes, texts, texts.get("IDS_Elevation_BySHP_ChooseElevation_prompt"));
            dialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

          var answer=  dialog.ShowDialog();
            if (answer != System.Windows.Forms.DialogResult.OK)
                return ErrorStatus.OperationCanceled;
            SelectedAttribute = dialog.Selected;  
            return ErrorStatus.OK;
        }
    }
}
