namespace GIS
{
    public class SHP_Import_LayerOptions
    {
        public enum LayeringMode { NONE, OneLayer, LayerByField }

        public LayeringMode Mode { get; set; } = LayeringMode.NONE;
        // OneLayer: the layer name; LayerByField: the field whose value names the layer
        public string Layer { get; set; } = "0";
        public bool RandomColors { get; set; }
    }
}
