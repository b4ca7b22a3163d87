using DotSpatial.Projections;

namespace GIS
{
    public class Gis_Export_options
    {
        // All_objectsGIS: every entity holding GIS data, Layer: entities on a layer, Chain: entities picked on screen, Advanced: entities on several layers
        public enum SelectionMode { All_objectsGIS, Layer, Chain, Advanced }

        public string Path { get; set; } = "";
        public SelectionMode Mode { get; set; } = SelectionMode.All_objectsGIS;
        public ProjectionInfo CurentProjection { get; set; }
        public ProjectionInfo TargetProjection { get; set; }
    }
}
