/*
 * Group node of the WMS layer tree: a layer list that is itself a layer, with a name, title,
 * styles and an extent built from its children.
 */
using DotSpatial.Projections;
using GIS.Model;
using BBox = Library.BBox;

namespace WMS.Model
{
    // A group layer of the capabilities' layer tree: a layer that holds layers.
    public class WMSLayers : GisLayers, IGisLayer
    {
        public string Name { get; private set; } = "";

        public string Title { get; private set; } = "";

        public WMSStyles Styles { get; set; } = new WMSStyles();

        public void SetName(string name)
        {
            Name = name;
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        /// <summary>
        /// The union of the children's boxes in the given projection; children with empty boxes are
        /// skipped, and a group whose children are all empty gives an empty box.
        /// </summary>
        public BBox Size(ProjectionInfo projection)
        {
            BBox result = new BBox();
            foreach (IGisLayer layer in Layers)
            {
                BBox size = layer.Size(projection);
                if (!size.IsNull())
                {
                    // Adding both corners is enough, because Add widens the box per axis.
                    result.Add(size.Min);
                    result.Add(size.Max);
                }
            }
            return result;
        }
    }
}
