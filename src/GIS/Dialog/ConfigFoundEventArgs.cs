/*
 * Event arguments pairing a server name with the GIS data configuration found for it.
 */
using System;
using GIS.Model;

namespace GIS.Dialog
{
    public class ConfigFoundEventArgs : EventArgs
    {
        public ConfigFoundEventArgs(string server, IGisDataConfig config)
        {
            Server = server;
            Config = config;
        }

        public string Server { get; }

        public IGisDataConfig Config { get; }
    }
}
