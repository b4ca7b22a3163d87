namespace GIS.Model
{
    public interface IGisCapabilitiesReader
    {
        IGisDataConfig Load(string path);
    }
}
