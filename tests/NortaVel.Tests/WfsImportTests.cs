/*
 * Checks WFS import at three levels. The first runs the WFS_Import command in the CAD host against
 * a MapServer and compares model space and the merged files in Maps with the expected features.
 * The second drives WFS_Client against an in-process HttpListener that serves hand-built pages, to
 * check paging and merging. The third parses capabilities under a Polish culture. Ids reads the
 * feature ids back from a GML file, and Drawing reads each entity's geometry and id back from the
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using DotSpatial.Projections;
using WFS;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;

namespace NortaVel.Tests
{
    public class WfsImportTests
    {
        /// <summary>
        /// WFS 2.0 and GML 3.2 namespaces, used both to build the served XML and to query the files
        /// that are read back.
        /// </summary>
        static readonly XNamespace Wfs = "http://www.opengis.net/wfs/2.0", Gml = "http://www.opengis.net/gml/3.2";
        /// <summary>
        /// Dir is static, so every test of the class shares one unique temp folder; Maps is where
        /// the import leaves its merged files.
        /// </summary>
        static readonly string Maps = NortaVelApp.AppData + "/Maps/", Dir = Path.Combine(Path.GetTempPath(), "nv_wfs_" + Guid.NewGuid().ToString("N"));

        // the gml:ids of the features of a GML file, members of its root
        static List<string> Ids(string file) => XDocument.Load(file).Root.Elements(Wfs + "member").Select(m => m.Elements().Single().Attribute(Gml + "id").Value).ToList();

        // model space as "P x,y" (point), "C x,y …" (closed polyline), "O x,y …" (open), each with the gml:id of the XML kept on it
        static List<string> Drawing() => Cad.Host.Invoke(() =>
        {
            // Each entity is taken to be a DBPoint or a Polyline; for anything else pl is null and
            // the geometry line throws.
            using (var tr = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(ZWLibrary.Blocks.ModelSpace(tr), OpenMode.ForRead)).Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).Select(e =>
                {
                    ZWLibrary.XRecord.Read(e, "TorsaTor", tr, out var xml);
                    var pl = e as Polyline;
                    string geometry = e is DBPoint p ? "P " + p.Position.X + "," + p.Position.Y
                        : (pl.Closed ? "C" : "O") + string.Concat(Enumerable.Range(0, pl.NumberOfVertices).Select(i => " " + pl.GetPoint2dAt(i).X + "," + pl.GetPoint2dAt(i).Y));
                    // Only the first gml:id shaped word.digits counts, so gml:id="punkty.17" gives
                    // punkty.17.
                    return geometry + " " + Regex.Match(xml[0], "gml:id=\"(\\w+\\.\\d+)\"").Groups[1].Value;
                }).ToList();
        });

        // The 1100 points of serve.sh (50 x 22, 20 m apart) inside 500000,500000 - 500950,500450 are 1056: with the parcels 1 and 2 and
        // the road, 1059 features in two pages. An area with no features after it adds nothing.
        [Fact]
        public void Insert_draws_every_page_of_the_area_with_its_xml_and_merges_the_pages_into_one_file_in_Maps()
        {
            using (var server = new MapServer("WFSServers.cfg"))
            {
                WmsImportTests.NewDrawing("EPSG:2180");
                // Files already in Maps are remembered, so only the ones this import writes are
                // checked and deleted.
                var before = Directory.Exists(Maps) ? Directory.GetFiles(Maps) : new string[0];
                // Selects the three layers and inserts twice: once over the grid area, then over
                // an area with no features.
                string u = server.Url, output = Cad.Host.Run("WFS_Import", "[servers_list]=" + u, "[data_tree]=Punkty", "[data_tree]=Działki", "[data_tree]=Drogi", "[reverse_btn]=true",
                    "[Insert]", "500000,500000", "500950,500450", "[Insert]", "501100,500900", "501200,501000", "[Close_btn]");
                // The second page starts at 1000. In the BBOX the corner 500950,500450 appears as
                // 500450,500950: y is written before x.
                Assert.Contains("Downloading: " + u + "?SERVICE=WFS&REQUEST=GetFeature&VERSION=2.0.0&TYPENAMES=ms:dzialki,ms:drogi,ms:punkty&TYPENAME=ms:dzialki,ms:drogi,ms:punkty"
                    + "&STARTINDEX=1000&COUNT=1000&SRSNAME=urn:ogc:def:crs:EPSG::2180&BBOX=500000.000000,500000.000000,500450.000000,500950.000000,urn:ogc:def:crs:EPSG::2180", output);
                Assert.Contains("GML read complete. 0 items read.", output);
                // 1059 features make a first page of 1000 and a second of 59; the completion
                // message must come after the 59 items drawn.
                Assert.InRange(output.IndexOf("WFS import complete"), output.IndexOf("WFS Import complete. 59 items drawn.") + 1, int.MaxValue);  // said after the last page
                // Point k sits in column k%50 and row k/50. x ≤ 500950 keeps columns 0 to 47
                // (500010+20·47=500950), and all 22 rows stay within y ≤ 500450, so 48·22 = 1056
                // points.
                var expected = Enumerable.Range(0, 1100).Select(k => (x: 500010 + 20 * (k % 50), y: 500010 + 20 * (k / 50), k)).Where(p => p.x <= 500950 && p.y <= 500450)
                    .Select(p => $"P {p.x},{p.y} punkty.{p.k}").Concat(new[] {
                        "C 500000,500000 500500,500000 500500,500500 500000,500500 500000,500000 dzialki.1",
                        "C 500500,500000 501000,500000 501000,500500 500500,500500 500500,500000 dzialki.2",
                        "O 500000,500200 501000,500600 drogi.1" }).OrderBy(s => s).ToList();
                Assert.Equal(1059, expected.Count);
                Assert.Equal(expected, Drawing().OrderBy(s => s));
                var files = Directory.GetFiles(Maps).Except(before).ToList();
                try
                {
                    Assert.All(files, f => Assert.EndsWith(".xml", f));
                    // One new file must hold all 1059 ids and the other, from the empty area,
                    // none; the files are ordered by descending count to match.
                    Assert.Equal(new[] { expected.Select(s => s.Split(' ').Last()).OrderBy(s => s).ToList(), new List<string>() }, files.Select(f => Ids(f).OrderBy(s => s).ToList()).OrderBy(l => -l.Count));
                }
                finally { files.ForEach(File.Delete); }
            }
        }

        // A server that nests one FeatureCollection per type (as WFS 2.0 does for several types): a full page of 500 + 500 features is
        // followed by the next one from index 1000, and the merged file holds each feature once, directly under its root.
        // A server that gives at most 400 a page: the short pages are followed up to its numberMatched.
        [Fact]
        public void Pages_nested_per_type_are_counted_and_merged_by_their_features()
        {
            // The optional matched argument is inserted raw as an attribute, such as
            // numberMatched.
            string Collection(string members, string matched = "") => "<wfs:FeatureCollection" + matched + " xmlns:wfs=\"" + Wfs + "\" xmlns:gml=\"" + Gml + "\" xmlns:ms=\"http://mapserver.gis.umn.edu/mapserver\">" + members + "</wfs:FeatureCollection>";
            // Wraps n point features of type t, numbered from 'from', in their own
            // FeatureCollection inside one wfs:member, as nesting per type looks.
            string Type(string t, int from, int n) => "<wfs:member>" + Collection(string.Concat(Enumerable.Range(from, n).Select(i =>
                $"<wfs:member><ms:{t} gml:id=\"{t}.{i}\"><ms:geom><gml:Point gml:id=\"g{t}{i}\"><gml:pos>{i} 0</gml:pos></gml:Point></ms:geom></ms:{t}></wfs:member>"))) + "</wfs:member>";
            // Binding port 0 makes the system pick a free port; the listener is stopped at once so
            // HttpListener can take it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            // Filled by the server thread as STARTINDEX/COUNT and read only after Evaluate has
            // returned.
            var requests = new List<string>();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url);
                http.Start();
                new Thread(() =>
                {
                    try
                    {
                        for (; ; )
                        {
                            var c = http.GetContext();
                            string start = c.Request.QueryString["STARTINDEX"];
                            requests.Add(start + "/" + c.Request.QueryString["COUNT"]);
                            // On /capped, a page holds min(400, 1003−start) features: 400 from 0,
                            // 400 from 400, 203 from 800. Otherwise start 0 gives 500 a + 500 b,
                            // start 1000 gives the last 3 b, and anything else is empty.
                            byte[] page = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/capped" ? Collection(Type("a", int.Parse(start), Math.Min(400, 1003 - int.Parse(start))), " numberMatched=\"1003\"") : Collection(start == "0" ? Type("a", 0, 500) + Type("b", 0, 500) : start == "1000" ? Type("b", 500, 3) : ""));
                            c.Response.OutputStream.Write(page, 0, page.Length);
                            c.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
                Directory.CreateDirectory(Dir);
                string path = Path.Combine(Dir, "merged.xml");
                var crs = ProjectionInfo.FromEpsgCode(2180);
                var request = new WFS_Data_Request { CRC = crs, Typenames = "ms:a,ms:b", Typename = "ms:a,ms:b",
                    Area = new WFS_Area(new NetTopologySuite.Geometries.Point(0, 0), new NetTopologySuite.Geometries.Point(2000, 10), crs) };
                GIS.Utils.GisImport_Log log = new GIS.Utils.TestDebug_GisImport_Log("");
                var client = new WFS_Client(path, url + "wfs", request, ref log);
                var batches = new List<int>();
                // Each batch file is loaded and its gml:pos elements counted, one per feature.
                client.BatchDownloaded += b => batches.Add(XDocument.Load(b).Descendants(Gml + "pos").Count());
                client.Evaluate();
                // The first page holds 1000 features, a full page, so the next page is asked from
                // 1000; that page returns 3, fewer than 1000, so no third request follows.
                Assert.Equal(new[] { "0/1000", "1000/1000" }, requests);
                Assert.Equal(new[] { 1000, 3 }, batches);
                // Ids takes a single child of each member and reads its gml:id. A nested
                // FeatureCollection has none, so this succeeds only if every feature sits directly
                // under the root.
                var ids = Ids(path);
                Assert.Equal(1003, ids.Distinct().Count());
                Assert.Equal(1003, ids.Count);
                // Only the merged file remains; the batch files are not left in Dir.
                Assert.Equal(new[] { "merged.xml" }, Directory.GetFiles(Dir).Select(Path.GetFileName));
                requests.Clear();
                new WFS_Client(Path.Combine(Dir, "capped.xml"), url + "capped", request, ref log).Evaluate();
                // Each short page is followed by the next one: 400 + 400 + 203 reaches
                // numberMatched 1003.
                Assert.Equal(new[] { "0/1000", "400/1000", "800/1000" }, requests);
                Assert.Equal(1003, Ids(Path.Combine(Dir, "capped.xml")).Distinct().Count());
            }
        }

        // The user's culture writes numbers with a comma; the server's bounding boxes use points. A type with no title shows its name,
        // one with several titles its first.
        [Fact]
        public void Capabilities_give_the_types_their_crss_and_the_wgs84_range_in_a_comma_culture()
        {
            // The culture is saved so the finally block can restore it for later tests on this
            // thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            using (var server = new MapServer("WFSServers.cfg"))
                try
                {
                    // pl-PL writes decimals with a comma, while the server's bounding boxes use
                    // points.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                    Directory.CreateDirectory(Dir);
                    GIS.Utils.GisImport_Log log = new GIS.Utils.TestDebug_GisImport_Log("");
                    var caps = (WFS_Capabilities_Response)new WFSConfigProvider().Get(server.Url, Path.Combine(Dir, "caps.xml"), ref log);
                    Assert.Equal(new Dictionary<string, string> { ["ms:dzialki"] = "Działki", ["ms:drogi"] = "Drogi", ["ms:punkty"] = "Punkty" }, caps.Typenames);
                    // Only the code after the last colon is compared, so any URN or EPSG prefix
                    // passes; the first listed CRS, 2180, is the default.
                    Assert.Equal(new[] { 2180, 2176, 2177, 2178, 2179, 4326 }, caps.CRSs.Select(c => int.Parse(c.Split(':').Last())));
                    Assert.Equal(2180, caps.DefaultCRS.AuthorityCode);
                    var a = caps.Area.BBox;
                    Assert.Equal((19.0, 52.365947, 19.014693, 52.373142), (a.Min.X, a.Min.Y, a.Max.X, a.Max.Y));
                    // Hand-written capabilities: ms:a has no Title, and ms:b has two, the second
                    // tagged English.
                    File.WriteAllText(Path.Combine(Dir, "titles.xml"), "<WFS_Capabilities xmlns=\"" + Wfs + "\"><FeatureTypeList><FeatureType><Name>ms:a</Name></FeatureType>"
                        + "<FeatureType><Name>ms:b</Name><Title>B</Title><Title xml:lang=\"en\">B en</Title></FeatureType></FeatureTypeList></WFS_Capabilities>");
                    caps = new WFS_Capabilities_Response(Path.Combine(Dir, "titles.xml"));
                    Assert.Equal(new Dictionary<string, string> { ["ms:a"] = "ms:a", ["ms:b"] = "B" }, caps.Typenames);
                    // Layers carries the same name and title pairs as Typenames.
                    Assert.Equal(new[] { "ms:a ms:a", "ms:b B" }, caps.Layers.Layers.Select(t => t.Name + " " + t.Title));
                }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
