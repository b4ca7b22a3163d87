namespace GIS.Model
{
    public interface IGisDataConfig
    {
        bool IsValid { get; }
        string Title { get; set; }
        GisLayers Layers { get; }
    }
}
