/*
 * Loads the plugin into a CAD host inside a separate application domain and checks what loading
 * builds and what quitting removes. The test creates the domain and a StartSession proxy in it.
 * Run starts the host, optionally with no drawing open, reads the palette's tab titles and inserts
 * two rasters marked as maps. It erases one with ERASE answering [Yes], quits, and erases the
 * other from a background thread. The test then checks the tabs, the output and both files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Forms = System.Windows.Forms;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace NortaVel.Tests
{
    public class StartTests
    {
        // A fresh CAD in its own application domain: loading runs Initialize, QUIT runs Terminate. Loaded with no drawing open,
        // the erase reactor comes with the next new drawing.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Load_builds_the_palette_and_the_erase_reactor_and_quit_unhooks_it(bool noDrawing)
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // Shadow copying is turned off so the new domain loads assemblies from their own
            // folders.
            setup.ShadowCopyFiles = "false";
            AppDomain domain = AppDomain.CreateDomain("ZWCAD", null, setup);
            try
            {
                // StartSession derives from MarshalByRefObject, so this is a proxy and Run
                // executes inside the new domain.
                var session = (StartSession)domain.CreateInstanceAndUnwrap(typeof(StartSession).Assembly.FullName, typeof(StartSession).FullName);
                string dir = Path.Combine(Path.GetTempPath(), "nv_start_" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                // r holds, in order, the tab titles joined by '|', the ERASE command's output, and
                // either unhooked or asked.
                string[] r = session.Run(Cad.PluginPath, dir, noDrawing);
                Assert.Equal("GIS|GML", r[0]);
                Assert.DoesNotContain("failed", r[1]);
                Assert.False(File.Exists(Path.Combine(dir, "erased.png")));
                Assert.Equal("unhooked", r[2]);
                Assert.True(File.Exists(Path.Combine(dir, "kept.png")));
            }
            finally { AppDomain.Unload(domain); }
        }
    }

    public class StartSession : MarshalByRefObject
    {
        public string[] Run(string plugin, string dir, bool noDrawing)
        {
            // With noDrawing, a host started with a null plugin path runs CLOSE first, so the
            // plugin later loads with no document open.
            if (noDrawing) ZwCADHost.Host.Start(null).Run("CLOSE");
            var host = ZwCADHost.Host.Start(plugin);
            if (noDrawing) host.NewDrawing();
            string tabs = host.Invoke(() => string.Join("|", Forms.Application.OpenForms.Cast<Form>().First(f => f.Text == "TorsaTor")
                .Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text)));
            Document doc = host.Invoke(() => ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument);
            string erased = host.Invoke(() => MarkedMap(doc.Database, Path.Combine(dir, "erased.png")));
            string kept = host.Invoke(() => MarkedMap(doc.Database, Path.Combine(dir, "kept.png")));
            string output = host.Run("ERASE " + erased, "[Yes]");
            host.Quit();
            // Being a background thread, it cannot keep the process alive if the erase never
            // returns; Join then gives asked after 20 seconds.
            var eraser = new Thread(() => Erase(doc.Database, kept)) { IsBackground = true };
            eraser.Start();
            return new[] { tabs, output, eraser.Join(20000) ? "unhooked" : "asked" };
        }

        static string MarkedMap(Database db, string png)
        {
            new System.Drawing.Bitmap(4, 4).Save(png);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                RasterImage img = new ZWLibrary.Raster(png).Insert(new Point2d(0, 0), new Vector2d(10, 10), tr);
                img.XData = ZWMS.ZWMS_Map_Marker.CreateMarker("request");
                tr.Commit();
                // The handle's hex text is parsed back with base 16 in Erase.
                return img.Handle.ToString();
            }
        }

        static void Erase(Database db, string handle)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId id = db.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0);
                tr.GetObject(id, OpenMode.ForWrite).Erase();
                tr.Commit();
            }
        }
    }
}
