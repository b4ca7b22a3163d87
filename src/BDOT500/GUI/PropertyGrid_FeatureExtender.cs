using System.Collections.Generic;
using System.Windows.Forms;
using BDOT500.DataModel;
using BDOT500.GUI.Views;

namespace BDOT500.GUI
{
    public static class PropertyGrid_FeatureExtender
    {
        // shows the features (keyed "<entity handle>_<feature id>") in the grid, one category per feature
        public static void Display(this PropertyGrid grid, Dictionary<string, FeatureBase> features)
        {
            grid.SelectedObject = new FeaturesView(features);
        }
    }
}
