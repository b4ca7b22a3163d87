/*
 * Looks up the data configuration of a server by its name.
 */
using GIS.Utils;

namespace GIS.Model
{
    public interface IServersRepository
    {
        IGisDataConfig GetConfig(string serverName);
    }
}
