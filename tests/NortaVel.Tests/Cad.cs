using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NortaVel.Tests
{
    // The ZWCAD stand-in with the plug-in loaded: one CAD session shared by the tests, as one user's.
    static class Cad
    {
        public static string PluginPath => new System.Uri(typeof(Gis_browser.TorsaTor_Module).Assembly.CodeBase).LocalPath;
        public static ZwCADHost.Host Host => ZwCADHost.Host.Start(PluginPath);
    }
}
