/*
 * Event arguments that carry a list of layer names to the handlers.
 */
using System;
using System.Collections.Generic;

namespace WMS.View
{
    public class DataEventArgs : EventArgs
    {
        public List<string> LayerNames { get; private set; }

        public DataEventArgs(List<string> layerNames)
        {
            LayerNames = layerNames;
        }
    }
}
