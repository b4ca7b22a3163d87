/*
 * Supplies the starting import settings: no path, no labels and no hatch fill. All features go on
 * layer "0" with random colors and no layering mode. Labels are centred, 0.0025 high, in the
 * active text style, with wipeout and default linear options.
 */
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    /// <summary>
    /// Default options for import.
    /// </summary>
    public class SHP_Import_Default_options : GIS.Shp.SHP_Import_options
    {
        public SHP_Import_Default_options()
        {
            SelectedPath = "";
            DrawLabels = false;
            FillByHatches = false;
            LayerOptions = new GIS.SHP_Import_LayerOptions() { Layer = "0", RandomColors = true, Mode = GIS.SHP_Import_LayerOptions.LayeringMode.NONE };
            Labeling = new GIS.Label_options()
            {
                Attachment = (int)AttachmentPoint.MiddleCenter,
                TextHeight = 0.0025,
                StyleName =  TextStyles.Active,
                Wipeout =  true,
                Linear = new DefaultLinear_Label_options()
            };
            Hatching = new GIS.Hatch_Options();
        }

     
    }
}
