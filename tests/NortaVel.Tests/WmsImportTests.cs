/*
 * Checks WMS import in the CAD host and in the WMS classes used directly. Tr runs a function in a
 * committed transaction through Cad.Host.Invoke. Add stores an entity and returns its hex handle,
 * which Get parses back, and NewDrawing tags model space with a CRS. Command tests script the
 * WMS_Import dialog and inspect the rasters, files and output left behind. Other tests call
 * WMS_Importer, the capabilities reader or the map validator against MapServer or a local
 * HttpListener. The last tests cover the drawer and how erasing a map raster asks about its file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DotSpatial.Projections;
using GIS.Model;
using WMS;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Db = ZwSoft.ZwCAD.DatabaseServices;

namespace NortaVel.Tests
{
    public class WmsImportTests
    {
        /// <summary>
        /// Read afresh on each use, so after NewDrawing it refers to the new active document.
        /// </summary>
        static Database Db => ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

        static T Tr<T>(Func<Transaction, T> f) => Cad.Host.Invoke(() =>
        {
            // The transaction is committed after f returns, so entities added inside f stay in the
            // drawing.
            using (var tr = Db.TransactionManager.StartTransaction()) { T r = f(tr); tr.Commit(); return r; }
        });

        static string Add(Entity e) => Tr(tr => { ZWLibrary.ZWDrawer.Add(e, tr); return e.Handle.ToString(); });

        /// <summary>
        /// Objects come back open ForRead; a caller that changes them calls UpgradeOpen first, as
        /// the drawer test does.
        /// </summary>
        static T Get<T>(string handle, Transaction tr) where T : DBObject => (T)tr.GetObject(Db.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0), OpenMode.ForRead);

        // a new drawing in that coordinate system (ZW_CRS.ActiveCRS)
        internal static void NewDrawing(string crs) => Tr(tr =>
        {
            Cad.Host.NewDrawing();
            // The CRS text is stored in an XRecord on model space under ActiveCRS.KEY.
            ZWLibrary.XRecord.Append(tr.GetObject(ZWLibrary.Blocks.ModelSpace(tr), OpenMode.ForWrite), ZW_CRS.ActiveCRS.KEY, crs, tr);
            return 0;
        });

        static Db.Polyline Poly(params double[] xy)
        {
            var pl = new Db.Polyline { Closed = true };
            // Values are read in x,y pairs, so vertex i/2 takes xy[i] and xy[i+1]; six numbers
            // give three vertices, and an odd count throws.
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return pl;
        }

        static List<RasterImage> Images() => Tr(tr => ((BlockTableRecord)tr.GetObject(ZWLibrary.Blocks.ModelSpace(tr), OpenMode.ForRead)).Cast<ObjectId>()
            .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<RasterImage>().ToList());

        // the image's size, and whether it has more than one colour
        static (Size, bool) Map(string file)
        {
            using (var b = new Bitmap(file))
                return (b.Size, Enumerable.Range(0, 400).Select(i => b.GetPixel(i % 20 * b.Width / 20, i / 20 * b.Height / 20)).Distinct().Count() > 1);
        }

        [Fact]
        public void Insert_over_two_corners_and_clipped_to_a_polyline_then_erase_asks_to_delete_the_file()
        {
            using (var server = new MapServer("WMSServers.cfg"))
            {
                NewDrawing("EPSG:2180");
                string triangle = Add(Poly(500200, 500200, 500800, 500200, 500500, 500700));
                // Insert_btn and InsertArea_btn are pressed first with no layer chosen. Then two
                // layers are picked, the map is inserted over two corners, and another is inserted
                // over the triangle.
                string u = server.Url, output = Cad.Host.Run("WMS_Import", "[servers_list]=" + u, "[Insert_btn]", "[InsertArea_btn]", "[data_tree]=" + u + "/Działki", "[data_tree]=" + u + "/Drogi",
                    "[Insert_btn]", "500100,500100", "500900,500700", "[OK]", "[InsertArea_btn]", triangle, "[Close_btn]");
                // Splitting into three pieces means the Layers invalid message appeared exactly
                // twice, once for each button pressed without a layer.
                Assert.Equal(3, output.Replace("\r", "").Split(new[] { "Layers invalid: \n" }, StringSplitOptions.None).Length);   // no layer: nothing asked
                // Corners 500100,500100 and 500900,500700 give BBOX y first in 1.3.0. The 800×600
                // area has ratio 4:3, so a 2048 width gives height 1536.
                Assert.Contains("REQUEST=GetMap&VERSION=1.3.0&FORMAT=image/png&WIDTH=2048&HEIGHT=1536&TRANSPARENT=TRUE&LAYERS=dzialki,drogi&CRS=EPSG:2180&BBOX=500100,500100,500700,500900", output);
                Assert.Contains("[MessageBox] : WMS import complete", output);
                var images = Images();
                Assert.Equal(2, images.Count);
                var files = Tr(tr => images.Select(i => ((RasterImageDef)tr.GetObject(i.ImageDefId, OpenMode.ForRead)).ActiveFileName).ToList());
                // The first map spans the two corners; the second spans the triangle's bounding
                // box, 500200 to 500800 by 500200 to 500700.
                Assert.Equal(new[] { "500100,500100,0 500900,500700,0", "500200,500200,0 500800,500700,0" }, images.Select(i => i.GeometricExtents.MinPoint.ToString().Trim('(', ')') + " "
                    + i.GeometricExtents.MaxPoint.ToString().Trim('(', ')')));
                // The triangle's 600×500 box gives a height of 2048·500/600 ≈ 1706.7, so 1707.
                Assert.Equal(new[] { (new Size(2048, 1536), true), (new Size(2048, 1707), true) }, files.Select(Map));
                // The second XData value of ZWMS holds the GetMap request URL.
                Assert.All(images, i => Assert.StartsWith(u + "?SERVICE=WMS&REQUEST=GetMap", (string)i.GetXDataForApplication("ZWMS").AsArray()[1].Value));
                Assert.Equal(u, images[0].Hyperlinks[0].Name.Split('?')[0]);
                Assert.False(images[0].IsClipped);
                // The clipped map's boundary is the triangle, closed back to its first vertex;
                // coordinates are rounded to six decimals before comparison.
                Assert.Equal("(500200,500200,0) (500800,500200,0) (500500,500700,0) (500200,500200,0)", string.Join(" ", images[1].GetVertices().Cast<Point3d>()
                    .Select(p => new Point3d(Math.Round(p.X, 6), Math.Round(p.Y, 6), 0))));

                // Answering [Yes] to the delete question removes the first map's file.
                Assert.Contains("[MessageBox] : <Usuwany obiekt>: [Yes]", Cad.Host.Run("ERASE " + images[0].Handle, "[Yes]"));
                // Answering [No] keeps the second file, which is deleted by hand below.
                Cad.Host.Run("ERASE " + images[1].Handle, "[No]");
                Assert.False(File.Exists(files[0]));
                Assert.True(File.Exists(files[1]));
                File.Delete(files[1]);
                // With both maps erased, the image dictionary holds no definition, whatever the
                // answer was.
                Assert.Empty(Tr(tr => ((DBDictionary)tr.GetObject(RasterImageDef.GetImageDictionary(Db), OpenMode.ForRead)).Cast<DBDictionaryEntry>().ToList()));
            }
        }

        [Fact]
        public void A_drawing_in_a_CRS_the_server_lacks_is_converted_to_the_one_chosen_for_its_data()
        {
            using (var server = new MapServer("WMSServers.cfg"))
            {
                NewDrawing("EPSG:3857");
                // Three points in EPSG:3857: the line's two ends and the circle's centre, which
                // are also the three polyline vertices.
                double[] xy = { 2115800, 6866500, 2116500, 6867000, 2116000, 6866800 };
                string line = Add(new Line(new Point3d(xy[0], xy[1], 0), new Point3d(xy[2], xy[3], 0)));
                string circle = Add(new Circle(new Point3d(xy[4], xy[5], 0), Vector3d.ZAxis, 10));
                string poly = Add(Poly(xy));
                // Picking PUWG 1992 for the data converts the whole drawing from 3857 to 2180.
                string output = Cad.Host.Run("WMS_Import", "[servers_list]=" + server.Url, "[crc_list]=PUWG 1992", "[OK]", "[Close_btn]");
                Assert.Contains("Drawing converted from EPSG:3857 to PUWG 1992", output);
                Assert.Equal(2180, Cad.Host.Invoke(() => ZW_CRS.ActiveCRS.CRS.AuthorityCode));
                // The drawing is now in a CRS the server offers, so a second run converts nothing.
                Assert.DoesNotContain("Drawing converted", Cad.Host.Run("WMS_Import", "[servers_list]=" + server.Url, "[crc_list]=PUWG 1992", "[OK]", "[Close_btn]"));   // served now
                // The three points are reprojected in place with no z values, to give the expected
                // coordinates.
                Reproject.ReprojectPoints(xy, null, ProjectionInfo.FromEpsgCode(3857), ProjectionInfo.FromEpsgCode(2180), 0, 3);
                string P(double x, double y) => Math.Round(x, 3) + "," + Math.Round(y, 3);
                // Indices 0, 2, 4 twice pair with the line's start and end, the circle's centre
                // and polyline vertices 0 to 2, all rounded to three decimals.
                Assert.Equal(string.Join(" ", new[] { 0, 2, 4, 0, 2, 4 }.Select(i => P(xy[i], xy[i + 1]))), Tr(tr =>
                {
                    Line l = Get<Line>(line, tr); var pl = Get<Db.Polyline>(poly, tr);
                    return string.Join(" ", new[] { l.StartPoint, l.EndPoint, Get<Circle>(circle, tr).Center, pl.GetPoint3dAt(0), pl.GetPoint3dAt(1), pl.GetPoint3dAt(2) }.Select(p => P(p.X, p.Y)));
                }));
            }
        }

        [Fact]
        public void With_the_server_stopped_Insert_ends_with_the_import_failed_message()
        {
            using (var server = new MapServer("WMSServers.cfg", "REQUEST=GetCapabilities"))
            {
                NewDrawing("EPSG:2180");
                string u = server.Url, output = Cad.Host.Run("WMS_Import", "[servers_list]=" + u, "[data_tree]=" + u + "/Drogi", "[Insert_btn]", "500100,500100", "500900,500700", "[OK]", "[Close_btn]");
                // The run must end with Import Failed and leave no raster in the drawing.
                Assert.Contains("[MessageBox] : Import Failed [OK]", output);
                Assert.Empty(Images());
            }
        }

        // The same map in WMS 1.1.1 (x,y) and 1.3.0 (the CRS's axis order: northing/latitude first).
        [Fact]
        public void The_request_of_each_version_gets_the_same_map_in_each_CRS()
        {
            using (var server = new MapServer("WMSServers.cfg"))
                foreach (var (code, range) in new[] { (2180, new Library.BBox(500100, 500100, 500900, 500700)), (4326, new Library.BBox(19.002, 52.367, 19.012, 52.372)) })
                {
                    var maps = new WMSVersion[] { new WMS_Ver1_1_1(), new WMS_Ver1_3_0() }.Select(v =>
                    {
                        // Each version writes into its own new temp folder, so the single file
                        // found there is its map.
                        string dir = Path.Combine(Path.GetTempPath(), "nv_wms_" + Guid.NewGuid().ToString("N"));
                        var p = new WMS_SelectedParams { Capabilities = new WMSCapabilities { Server = new WMSServer(server.Url), Version = v }, Image = new WMSPng(), Range = range,
                            Layers = new GisLayers(new GisLayer("dzialki", "")), CRS = new WMSEPSG_fixed(v, ProjectionInfo.FromEpsgCode(code)), Styles = new WMSStyles() };
                        p.Styles.Add("");
                        // A size list of 64 makes one small request per version.
                        var importer = new WMS_Importer(p, dir, new List<int> { 64 }, new GIS.Utils.TestDebug_GisImport_Log(""));
                        importer.Evaluate();
                        Assert.Equal(WMS_Importer.Status.OK, importer.Result);
                        using (var b = new Bitmap(Directory.GetFiles(dir).Single()))
                            return Enumerable.Range(0, b.Width * b.Height).Select(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb()).ToArray();
                    }).ToList();
                    Assert.Equal(maps[0], maps[1]);
                    // More than one colour rules out two equal blank maps passing.
                    Assert.True(maps[0].Distinct().Count() > 1);
                }
        }

        // a server that answers too large a map with an HTTP error status (here: WIDTH=2048) gets the next size asked
        [Fact]
        public void After_an_HTTP_error_for_one_size_the_next_size_is_downloaded()
        {
            using (var server = new MapServer("WMSServers.cfg"))
            {
                // Finds a free port by binding port 0 and releasing it for the HttpListener.
                var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                free.Start();
                string u = "http://127.0.0.1:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
                free.Stop();
                var http = new System.Net.HttpListener { Prefixes = { u } };
                http.Start();
                System.Threading.Tasks.Task.Run(() => { try { for (;;) { var c = http.GetContext();
                    // A request with WIDTH=2048 gets status 413; any other is redirected to the
                    // real server with the same query.
                    if (c.Request.Url.Query.Contains("WIDTH=2048")) c.Response.StatusCode = 413; else c.Response.Redirect(server.Url + c.Request.Url.Query);
                    c.Response.Close(); } } catch (Exception) { } });
                string dir = Path.Combine(Path.GetTempPath(), "nv_wms_" + Guid.NewGuid().ToString("N"));
                var v = new WMS_Ver1_3_0();
                var p = new WMS_SelectedParams { Capabilities = new WMSCapabilities { Server = new WMSServer(u), Version = v }, Image = new WMSPng(), Range = new Library.BBox(500100, 500100, 500900, 500700),
                    Layers = new GisLayers(new GisLayer("dzialki", "")), CRS = new WMSEPSG_fixed(v, ProjectionInfo.FromEpsgCode(2180)), Styles = new WMSStyles() };
                p.Styles.Add("");
                // Sizes are tried in order: 2048 fails with 413, so 64 is downloaded.
                var importer = new WMS_Importer(p, dir, new List<int> { 2048, 64 }, new GIS.Utils.TestDebug_GisImport_Log(""));
                importer.Evaluate();
                http.Stop();
                Assert.Equal(WMS_Importer.Status.OK, importer.Result);
                // 64 wide at the area's 4:3 ratio gives 48 high.
                Assert.Equal(new Size(64, 48), Map(Directory.GetFiles(dir).Single()).Item1);
            }
        }

        // WMS 1.1.1 names a BoundingBox's system in its SRS attribute
        [Fact]
        public void A_version_1_1_1_layer_has_the_extent_given_in_each_system()
        {
            using (var server = new MapServer("WMSServers.cfg"))
            {
                string file = Path.GetTempFileName();
                using (var client = new System.Net.WebClient())
                    client.DownloadFile(server.Url + "?SERVICE=WMS&VERSION=1.1.1&REQUEST=GetCapabilities", file);
                var layer = ((WMSCapabilities)new WMSCapabilitiesReader().Load(file)).Layers["dzialki"];
                File.Delete(file);
                // Formats the layer's extent in the given system as minX,minY maxX,maxY.
                string Box(int epsg) { var b = layer.Size(ProjectionInfo.FromEpsgCode(epsg)); return b.Min.X + "," + b.Min.Y + " " + b.Max.X + "," + b.Max.Y; }
                // The same layer reports metres in 2180 and degrees in 4326, each taken from its
                // own BoundingBox.
                Assert.Equal(new[] { "500000,500000 501000,500800", "19,52.365947 19.014693,52.373142" }, new[] { Box(2180), Box(4326) });
            }
        }

        [Fact]
        public void The_validator_refuses_what_is_no_map_of_more_than_one_colour()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nv_wms_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string F(string name, Action<string> write) { string f = Path.Combine(dir, name); write(f); return f; }
            // A new Bitmap is zero ARGB everywhere, and Color.Empty is also zero, so one.png has
            // one colour and two.png has a red pixel as its second.
            string Png(string name, bool two) => F(name, f => { using (var b = new Bitmap(8, 8)) { b.SetPixel(1, 1, two ? Color.Red : Color.Empty); b.Save(f); } });
            GIS.Utils.GisImport_Log log = new GIS.Utils.TestDebug_GisImport_Log("");
            // In order: an empty path, a missing file, a service exception report, text that is no
            // image, a one-colour image and a two-colour image.
            var valid = new[] { "", Path.Combine(dir, "none.png"), F("error.png", f => File.WriteAllText(f, "<ServiceExceptionReport><ServiceException>msLoadMap</ServiceException></ServiceExceptionReport>")),
                F("text.png", f => File.WriteAllText(f, "no image")), Png("one.png", false), Png("two.png", true) }.Select(f => new WMS_Map_Validator(new WMS_Map(f), ref log).IsValid());
            // Only the image with more than one colour is valid.
            Assert.Equal(new[] { false, false, false, false, false, true }, valid);
            // Unlike the debug log, this log writes through Logger_Command, so its messages appear
            // in the host's output.
            GIS.Utils.GisImport_Log printed = new GIS.Utils.GisImport_Log(new ZWLibrary.Logger_Command(), "");
            string svg = F("map.svg", f => File.WriteAllText(f, "<svg xmlns=\"http://www.w3.org/2000/svg\"><rect width=\"8\" height=\"4\" fill=\"red\"/></svg>"));
            // The SVG is XML yet holds no service exception, so it is reported as an invalid
            // image.
            Assert.Contains("MapValidate: Map is invalid image", Cad.Host.Run(() => new WMS_Map_Validator(new WMS_Map(svg), ref printed).IsValid()));   // XML, yet no service exception
        }

        // ZWDrawer (the area frame's drawer) takes a line or polyline already in the drawing as it is: moved or extended, not added again
        [Fact]
        public void The_drawer_moves_a_line_and_extends_a_polyline_of_the_drawing()
        {
            Cad.Host.NewDrawing();
            // The line runs from (0,0) to (1,0); the polyline is closed, with vertices (0,0) and
            // (1,0).
            string l = Add(new Line(Point3d.Origin, new Point3d(1, 0, 0))), p = Add(Poly(0, 0, 1, 0));
            Assert.Equal("(2,2,0) 3 2", Tr(tr =>
            {
                Line line = Get<Line>(l, tr); var pl = Get<Db.Polyline>(p, tr);
                line.UpgradeOpen(); pl.UpgradeOpen();
                ZWLibrary.ZWDrawer.AddLine(new Point3d(2, 0, 0), new Point3d(2, 2, 0), tr, ref line);
                ZWLibrary.ZWDrawer.AddPolyline(new List<Point2d> { new Point2d(1, 1) }, tr, ref pl);
                // Expected (2,2,0) 3 2: the line's end moved to (2,2,0), the polyline gained a
                // third vertex, and model space still holds just the two entities.
                return line.EndPoint + " " + pl.NumberOfVertices + " " + ((BlockTableRecord)tr.GetObject(ZWLibrary.Blocks.ModelSpace(tr), OpenMode.ForRead)).Cast<ObjectId>().Count();
            }));
        }

        [Fact]
        public void Erasing_a_raster_that_is_no_WMS_map_asks_nothing_and_keeps_its_definition()
        {
            Cad.Host.NewDrawing();
            string png = Path.Combine(Path.GetTempPath(), "nv_wms_" + Guid.NewGuid().ToString("N") + ".png");
            new Bitmap(4, 4).Save(png);
            // This raster gets no map marker XData.
            string h = Tr(tr => new ZWLibrary.Raster(png).Insert(new Point2d(0, 0), new Vector2d(10, 10), tr).Handle.ToString());
            // An unmarked raster is erased with no question, and both its file and its definition
            // stay.
            Assert.DoesNotContain("MessageBox", Cad.Host.Run("ERASE " + h, "[Yes]"));
            Assert.True(File.Exists(png));
            Assert.Single(Tr(tr => ((DBDictionary)tr.GetObject(RasterImageDef.GetImageDictionary(Db), OpenMode.ForRead)).Cast<DBDictionaryEntry>().ToList()));
        }

        // Two maps of one file share its definition: erasing the first asks nothing and keeps it, the last asks; its erase undone asks nothing.
        [Fact]
        public void Erasing_one_of_two_maps_of_a_file_keeps_its_definition_and_undoing_an_erase_asks_nothing()
        {
            Cad.Host.NewDrawing();
            string png = Path.Combine(Path.GetTempPath(), "nv_wms_" + Guid.NewGuid().ToString("N") + ".png");
            new Bitmap(4, 4).Save(png);
            // Two rasters of the same PNG at x 0 and 20 share one image definition.
            var maps = Tr(tr => new[] { 0, 20 }.Select(x => new ZWLibrary.Raster(png).Insert(new Point2d(x, 0), new Vector2d(10, 10), tr)).ToList());
            // ToList runs the lazy Select inside the transaction, so both markers are written
            // before it commits.
            Tr(tr => maps.Select(m => tr.GetObject(m.ObjectId, OpenMode.ForWrite).XData = ZWMS.ZWMS_Map_Marker.CreateMarker("request")).ToList());
            // Erasing the first map asks nothing, because the other one still uses the definition.
            Assert.DoesNotContain("MessageBox", Cad.Host.Run("ERASE " + maps[0].Handle, "[Yes]"));
            Assert.False(maps[0].ImageDefId.IsErased);
            // The last map of the file asks; answering [No] keeps the file.
            Assert.Contains("[MessageBox]", Cad.Host.Run("ERASE " + maps[1].Handle, "[No]"));
            // Erase(false) on objects opened with erased ones allowed brings back the definition
            // and the image, undoing the erase without any question.
            Assert.DoesNotContain("MessageBox", Cad.Host.Run(() => Tr(tr => new[] { maps[1].ImageDefId, maps[1].ObjectId }.Select(id => { tr.GetObject(id, OpenMode.ForWrite, true).Erase(false); return id; }).ToList())));
            // After the undo the definition is live again, and the file is removed by hand.
            Assert.False(maps[1].ImageDefId.IsErased);
            Assert.True(File.Exists(png));
            File.Delete(png);
        }
    }
}
