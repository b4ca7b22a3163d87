using GIS.Utils;

namespace GIS.Model
{
    public interface IServersRepository
    {
        IGisConfigProvider configProvider { get; }
        GisImport_Log Log { get; set; }
        IGisDataConfig GetConfig(string serverName);
    }
}
