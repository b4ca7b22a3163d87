using System;
using BDOT500.DataModel;

namespace BDOT500.GUI.Views
{
    // Handle: the key of the feature, "<entity handle>_<feature id>"
    public class FeatureEventArgs : EventArgs
    {
        public string Handle { get; }
        public FeatureBase Feature { get; }

        public FeatureEventArgs(string handle, FeatureBase feature)
        {
            Handle = handle;
            Feature = feature;
        }
    }
}
