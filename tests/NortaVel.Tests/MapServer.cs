using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace NortaVel.Tests
{
    // Debian's MapServer over stubs/mapserver, served on a free port of 127.0.0.1 and written into the plug-in's
    // Configuration/<serversCfg> (given back on Dispose); stopAfter: the server stops on the first request whose log line holds that text.
    sealed class MapServer : IDisposable
    {
        readonly Process p;
        readonly string cfg, shipped, temp;
        public readonly string Url;

        public MapServer(string serversCfg, string stopAfter = null)
        {
            // Port 0 lets the system choose a free port; the listener is stopped so serve.sh can
            // bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            temp = Path.Combine(Path.GetTempPath(), "nortavel-mapserver-" + port);   // serve.sh's folder
            Url = "http://127.0.0.1:" + port + "/cgi-bin/mapserv";
            cfg = Path.Combine(Path.GetDirectoryName(Cad.PluginPath), "Configuration", serversCfg);
            // The shipped text is read before it is overwritten, so Dispose can write it back.
            shipped = File.ReadAllText(cfg);
            File.WriteAllText(cfg, Url + "\n");
            p = Process.Start(new ProcessStartInfo("sh", "\"" + Path.Combine(Folder(), "serve.sh") + "\" " + port) { UseShellExecute = false, RedirectStandardError = true });
            // python logs a request before it forks its CGI: a kill at once may cut that answer, so the kill waits a little
            p.ErrorDataReceived += (s, e) => { if (stopAfter != null && e.Data != null && e.Data.Contains(stopAfter)) { Thread.Sleep(50); lock (p) if (!p.HasExited) p.Kill(); } };
            p.BeginErrorReadLine();
            // This retries up to 100 failed connects, 100 ms apart (about 10 s); on the next
            // failure the filter is false and the SocketException leaves the constructor.
            for (int i = 0; ; i++)
                try { using (var c = new TcpClient()) c.Connect(IPAddress.Loopback, port); break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
        }

        /// <summary>
        /// CallerFilePath is this source file's path at compile time, so the stubs are found beside
        /// the source tree, not the build output.
        /// </summary>
        static string Folder([CallerFilePath] string f = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(f), "../../stubs/mapserver"));

        public void Dispose()
        {
            // The lock is shared with the stderr handler so only one of them kills; HasExited is
            // checked because Kill on an exited process throws.
            lock (p) if (!p.HasExited) p.Kill();
            p.WaitForExit();
            File.WriteAllText(cfg, shipped);
            if (Directory.Exists(temp)) Directory.Delete(temp, true);
        }
    }
}
