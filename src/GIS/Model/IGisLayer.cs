/*
 * Describes a layer by its name, its title and its bounding box in a projection.
 */
using DotSpatial.Projections;
using Library;

namespace GIS.Model
{
    public interface IGisLayer
    {
        string Name { get; }
        string Title { get; }
        BBox Size(ProjectionInfo projection);
    }
}
