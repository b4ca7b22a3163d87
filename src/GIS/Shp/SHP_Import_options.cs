/*
 * Holds the settings for one shapefile import: source and formats paths, the format column, the
 * projection, layer options, and whether to draw labels or fill by hatches, each with its own
 * options.
 */
using DotSpatial.Projections;

namespace GIS.Shp
{
    public class SHP_Import_options
    {
        public string SelectedPath { get; set; } = "";
        public string FormatsPath { get; set; } = "";
        public string FormatColumn { get; set; } = "";
        /// <summary>
        /// Unlike the other options, this has no default and stays null until a caller assigns it.
        /// </summary>
        public ProjectionInfo Projection { get; set; }
        public SHP_Import_LayerOptions LayerOptions { get; set; } = new SHP_Import_LayerOptions();
        public bool DrawLabels { get; set; }
        public Label_options Labeling { get; set; } = new Label_options();
        public bool FillByHatches { get; set; }
        public Hatch_Options Hatching { get; set; } = new Hatch_Options();
    }
}
