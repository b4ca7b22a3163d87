/*
 * Returns a data configuration for a server and path, writing to a log passed by reference.
 */
using GIS.Utils;

namespace GIS.Model
{
    public interface IGisConfigProvider
    {
        IGisDataConfig Get(string server, string path, ref GisImport_Log log);
    }
}
