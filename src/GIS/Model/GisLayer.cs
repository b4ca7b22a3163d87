/*
 * Holds a named layer with a title. Its Size returns an empty BBox unless a subclass overrides it,
 * and ToString gives the name so lists display it.
 */
using DotSpatial.Projections;
using Library;

namespace GIS.Model
{
    public class GisLayer : IGisLayer
    {
        public GisLayer(string name, string title)
        {
            Name = name;
            Title = title;
        }

        public string Name { get; protected set; }

        public string Title { get; protected set; }

        public virtual BBox Size(ProjectionInfo projection)
        {
            return new BBox();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
