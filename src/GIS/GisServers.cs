/*
 * Supplies server names from a text file and fetches each server's config through a provider into
 * an XML file under the configurations folder. A tab-separated cache file maps each server name to
 * its XML file name, so a server that loaded once keeps reusing the same file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GIS.Model;
using GIS.Utils;

namespace GIS
{
    public class GisServers : IServersRepository
    {
        private GisImport_Log _log;
        private readonly string _cacheStore;
        private readonly string _configurationsPath;

        public GisServers(string servers, IGisConfigProvider provider, string cacheStore, string configurationsPath)
        {
            ServersPath = servers;
            configProvider = provider;
            _cacheStore = cacheStore;
            _configurationsPath = configurationsPath;
        }

        public IGisConfigProvider configProvider { get; }

        public GisImport_Log Log { get => _log; set => _log = value; }

        public string ServersPath { get; }

        public List<string> Servers
        {
            get
            {
                // The file is read again on every access; lines are trimmed and blank ones
                // dropped.
                if (!File.Exists(ServersPath))
                    return new List<string>();
                return File.ReadAllLines(ServersPath).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            }
        }

        public IGisDataConfig GetConfig(string serverName)
        {
            Dictionary<string, string> cache = ReadCache();
            if (!cache.TryGetValue(serverName, out string file))
                file = Path.ChangeExtension(Path.GetRandomFileName(), ".xml");

            // The provider gets the log by reference and may replace it; the Log property then
            // returns the replacement.
            IGisDataConfig cfg = configProvider.Get(serverName, Path.Combine(_configurationsPath, file), ref _log);
            if (cfg == null)
                return null;

            // The cache is written only after a successful fetch, so a failing server gets a fresh
            // random name on its next try.
            cache[serverName] = file;
            File.WriteAllLines(_cacheStore, cache.Select(c => c.Key + "\t" + c.Value));
            return cfg;
        }

        private Dictionary<string, string> ReadCache()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (!File.Exists(_cacheStore))
                return result;
            foreach (string line in File.ReadAllLines(_cacheStore))
            {
                string[] ss = line.Split('\t');
                // Lines without exactly one tab are ignored; a repeated server name keeps its last
                // file.
                if (ss.Length == 2)
                    result[ss[0]] = ss[1];
            }
            return result;
        }
    }
}
