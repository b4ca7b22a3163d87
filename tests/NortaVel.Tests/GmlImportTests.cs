/*
 * Builds small WFS 2.0 GML files from string fragments, imports each into a new drawing through
 * the GML_Import command, and checks the result from three angles: the entities in model space,
 * the XRecords the import leaves behind, and the XML the plug-in's readers produce from them. File
 * writes a FeatureCollection around member fragments made by Member and Ring. Import starts a new
 * drawing and runs the command. Drawing, Describe, Read and Entities turn model space into
 * comparable strings, read inside a transaction opened on the host's thread. The tests cover
 * grouping and zoom, swapped axes, read-back of the stored XML, loose coordinate layouts and a
 * non-GML file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;

namespace NortaVel.Tests
{
    public class GmlImportTests
    {
        const string Gml = "http://www.opengis.net/gml/3.2", Ms = "http://mapserver.gis.umn.edu/mapserver";
        /// <summary>
        /// One folder per test run, named with a GUID, so files from separate runs never share a
        /// path.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "nv_gml_" + Guid.NewGuid().ToString("N"));

        static string Ring(string pos) => "<gml:LinearRing><gml:posList>" + pos + "</gml:posList></gml:LinearRing>";
        /// <summary>
        /// Feature ids come out as "type.id", for example gml:id="drogi.3"; the regex in the first
        /// test only matches single-digit ids.
        /// </summary>
        static string Member(string type, int id, string geom, string props) =>
            $"<wfs:member><ms:{type} gml:id=\"{type}.{id}\"><ms:geom>{geom}</ms:geom>{props}</ms:{type}></wfs:member>";

        /// <summary>
        /// A 100 by 100 square with five positions, since the ring closes on its start, and a
        /// triangular hole; the expected drawing has them as two closed polylines in one group.
        /// </summary>
        static readonly string PolygonWithHole = Member("dzialki", 1, "<gml:Polygon gml:id=\"g1\"><gml:exterior>" + Ring("500000 600000 500000 600100 500100 600100 500100 600000 500000 600000")
            + "</gml:exterior><gml:interior>" + Ring("500040 600040 500060 600040 500060 600060 500040 600040") + "</gml:interior></gml:Polygon>", "<ms:nr>1/1</ms:nr><ms:nazwa>Łąka</ms:nazwa>");
        /// <summary>
        /// Two triangular surfaces, which the test expects as a group of two closed polylines.
        /// </summary>
        static readonly string MultiSurface = Member("budynki", 2, "<gml:MultiSurface gml:id=\"g2\">"
            + "<gml:surfaceMember><gml:Polygon gml:id=\"g2.1\"><gml:exterior>" + Ring("500200 600000 500200 600010 500210 600010 500200 600000") + "</gml:exterior></gml:Polygon></gml:surfaceMember>"
            + "<gml:surfaceMember><gml:Polygon gml:id=\"g2.2\"><gml:exterior>" + Ring("500300 600000 500300 600010 500310 600000 500300 600000") + "</gml:exterior></gml:Polygon></gml:surfaceMember>"
            + "</gml:MultiSurface>", "<ms:kod>BUD</ms:kod><ms:kond>2</ms:kond>");
        static readonly string LineString = Member("drogi", 3, "<gml:LineString gml:id=\"g3\"><gml:posList>500000 600200 500050 600250 500100 600200</gml:posList></gml:LineString>",
            "<ms:nazwa>Polna</ms:nazwa><ms:klasa>D</ms:klasa>");
        /// <summary>
        /// A LineString and a Curve made of one LineStringSegment; the expected drawing lists the
        /// Curve's polyline first within the group.
        /// </summary>
        static readonly string MultiCurve = Member("rzeki", 4, "<gml:MultiCurve gml:id=\"g4\">"
            + "<gml:curveMember><gml:LineString gml:id=\"g4.1\"><gml:posList>500000 600300 500100 600300</gml:posList></gml:LineString></gml:curveMember>"
            + "<gml:curveMember><gml:Curve gml:id=\"g4.2\"><gml:segments><gml:LineStringSegment><gml:posList>500000 600400 500050 600450 500100 600400</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></gml:curveMember>"
            + "</gml:MultiCurve>", "<ms:nazwa>Wisła</ms:nazwa>");
        static readonly string Point = Member("punkty", 5, "<gml:Point gml:id=\"g5\"><gml:pos>500500 600500</gml:pos></gml:Point>", "<ms:nr>17</ms:nr><ms:opis>słup</ms:opis>");

        static string File(params string[] members)
        {
            // Created on each call because the test for a non-GML file also writes here.
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".gml");
            // The &amp; in schemaLocation is XML escaping: readers see a plain "&", which is the
            // form the assertions expect.
            System.IO.File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<wfs:FeatureCollection xmlns:wfs=\"http://www.opengis.net/wfs/2.0\" xmlns:gml=\"" + Gml
                + "\" xmlns:ms=\"" + Ms + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"" + Ms + " http://127.0.0.1/wfs?SERVICE=WFS&amp;REQUEST=DescribeFeatureType\">\n"
                + string.Join("\n", members) + "\n</wfs:FeatureCollection>");
            return path;
        }

        // Runs the command on a new drawing; returns what it printed.
        static string Import(string path, string order)
        {
            Cad.Host.NewDrawing();
            return Cad.Host.Run("GML_Import", path, order);
        }

        // Model space as "C x,y …" (closed polyline), "O x,y …" (open), "P x,y" (point); a group's entities in [ ], in drawing order.
        static List<string> Drawing()
        {
            // Entities are keyed by their first persistent reactor (their group), and ungrouped
            // ones by their own ObjectId, so each stands alone. GroupBy keeps first-seen order, so
            // the list follows drawing order. Brackets appear only for groups of two or more, e.g.
            // "[C … | C …]" for the polygon with its hole.
            return Cad.Host.Invoke(() => Read(tr => Entities(tr).Select(e => (e, g: e.GetPersistentReactorIds().Cast<ObjectId>().FirstOrDefault()))
                .GroupBy(x => x.g.IsNull ? (object)x.e.ObjectId : x.g).Select(g => (g.Count() > 1 ? "[" : "") + string.Join(" | ", g.Select(x => Describe(x.e))) + (g.Count() > 1 ? "]" : "")).ToList()));
        }

        static string Describe(Entity e)
        {
            string xy(double x, double y) => x + "," + y;
            if (e is DBPoint p) return "P " + xy(p.Position.X, p.Position.Y);
            // Anything that is not a DBPoint is taken to be a Polyline; any other entity type
            // makes the cast throw.
            var pl = (Polyline)e;
            return (pl.Closed ? "C " : "O ") + string.Join(" ", Enumerable.Range(0, pl.NumberOfVertices).Select(i => xy(pl.GetPoint2dAt(i).X, pl.GetPoint2dAt(i).Y)));
        }

        static T Read<T>(Func<Transaction, T> f)
        {
            // The transaction is never committed, so disposing it aborts it and the read leaves
            // the database unchanged.
            using (var tr = Cad.Host.Invoke(() => ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database).TransactionManager.StartTransaction())
                return f(tr);
        }

        /// <summary>
        /// ToList reads every entity while the transaction is still open.
        /// </summary>
        static IEnumerable<Entity> Entities(Transaction tr) =>
            ((BlockTableRecord)tr.GetObject(ZWLibrary.Blocks.ModelSpace(tr), OpenMode.ForRead)).Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();

        static List<string> Record(Transaction tr, DBObject o, string key) { ZWLibrary.XRecord.Read(o, key, tr, out var l); return l; }

        [Fact]
        public void Import_draws_each_feature_grouped_with_its_xml_and_zooms()
        {
            string output = Import(File(PolygonWithHole, MultiSurface, LineString, MultiCurve, Point), "Normal");
            // 8 = 2 polygon rings + 2 surfaces + 1 road + 2 curves + 1 point.
            Assert.Contains("8 items drawn", output);
            Assert.Equal(new[] {
                "[C 500000,600000 500000,600100 500100,600100 500100,600000 500000,600000 | C 500040,600040 500060,600040 500060,600060 500040,600040]",
                "[C 500200,600000 500200,600010 500210,600010 500200,600000 | C 500300,600000 500300,600010 500310,600000 500300,600000]",
                "O 500000,600200 500050,600250 500100,600200",
                "[O 500000,600400 500050,600450 500100,600400 | O 500000,600300 500100,600300]",
                "P 500500,600500" }, Drawing());
            Cad.Host.Invoke(() => Read(tr =>
            {
                var ms = tr.GetObject(ZWLibrary.Blocks.ModelSpace(tr), OpenMode.ForRead);
                // Each namespace declared on the collection is expected as "prefix|uri", in
                // declaration order.
                Assert.Equal(new[] { "wfs|http://www.opengis.net/wfs/2.0", "gml|" + Gml, "ms|" + Ms, "xsi|http://www.w3.org/2001/XMLSchema-instance" }, Record(tr, ms, "TorsaTor_GML_Namespaces"));
                // The schemaLocation pair is expected under the prefix of its namespace, here
                // "ms".
                Assert.Equal(new[] { "ms|http://127.0.0.1/wfs?SERVICE=WFS&REQUEST=DescribeFeatureType" }, Record(tr, ms, "TorsaTor_GML_Schemas"));
                // Only the multi-entity features form groups, and each group holds one "TorsaTor"
                // XRecord with its feature's XML; the road and the point have no group.
                var groups = Entities(tr).Select(e => e.GetPersistentReactorIds().Cast<ObjectId>().FirstOrDefault()).Where(g => !g.IsNull).Distinct().ToList();
                Assert.Equal(new[] { "dzialki.1", "budynki.2", "rzeki.4" }, groups.Select(g => Record(tr, tr.GetObject(g, OpenMode.ForRead), "TorsaTor").Single())
                    .Select(x => Regex.Match(x, "gml:id=\"(\\w+\\.\\d)\"").Groups[1].Value));
                return 0;
            }));
            var view = Cad.Host.Invoke(() => ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView());
            // The centre of the extents: X from 500000 to 500500 gives 500250, and Y from 600000
            // to 600500 gives 600250.
            Assert.Equal(500250, view.CenterPoint.X, 6);
            Assert.Equal(600250, view.CenterPoint.Y, 6);
        }

        // Each drawer swaps X and Y on its own: "Inverted" gives the same entities with every X,Y swapped.
        [Fact]
        public void Inverted_swaps_x_and_y_in_every_geometry_kind()
        {
            string path = File(PolygonWithHole, MultiSurface, LineString, MultiCurve, Point);
            Import(path, "Normal");
            var normal = Drawing();
            Import(path, "Inverted");
            // Swaps the two digit runs in every pair, e.g. "O 500000,600200" becomes "O
            // 600200,500000".
            Assert.Equal(normal.Select(s => Regex.Replace(s, @"(\d+),(\d+)", "$2,$1")), Drawing());
        }

        // The palette and the GML export read the features back from the XRecords and model space's namespaces and schemas.
        [Fact]
        public void Stored_xml_reads_back_as_the_source_features()
        {
            string path = File(PolygonWithHole, MultiSurface, LineString, MultiCurve, Point);
            Import(path, "Normal");
            Cad.Host.Invoke(() => Read(tr =>
            {
                var ids = new ObjectIdCollection(Entities(tr).Select(e => e.ObjectId).ToArray());
                var doc = (XmlDocument)new TORSATOR.GML_FeatureCollection_Reader(ids, tr).AsXMLNode();
                // The attribute holds a "namespace location" pair, so element [1] is the location.
                Assert.Equal("http://127.0.0.1/wfs?SERVICE=WFS&REQUEST=DescribeFeatureType", doc.DocumentElement.GetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance").Split(' ')[1]);
                var source = new XmlDocument();
                source.Load(path);
                // Each member is re-serialised without formatting and stripped of xmlns
                // declarations, so only where those declarations sit may differ between source and
                // read-back.
                Func<XmlNode, IEnumerable<string>> members = d => d.ChildNodes.Cast<XmlNode>().Select(m => Regex.Replace(XElement.Parse(m.OuterXml).ToString(SaveOptions.DisableFormatting), " xmlns:\\w+=\"[^\"]*\"", ""));
                Assert.Equal(members(source.DocumentElement), members(doc.DocumentElement));
                Assert.Equal("", new TORSATOR.GML_Entity_Reader(ids[0], tr).AsText()); // a grouped feature's XML is on its group
                return 0;
            }));
        }

        // coordinates laid out over lines and with runs of spaces, or as "x,y" pairs, are read as written
        [Fact]
        public void Coordinates_over_lines_or_as_pairs_draw_the_same_geometry()
        {
            // Adds newlines, doubled spaces and tabs to the posLists, plus a third feature written
            // as comma-separated gml:coordinates pairs.
            Import(File(LineString.Replace("500000 600200 500050 600250", "\n    500000 600200\n    500050  600250\n   "), MultiCurve.Replace(" 500050 600450", "\n\t500050\t600450"),
                Member("rowy", 6, "<gml:LineString gml:id=\"g6\"><gml:coordinates>500000,600500 500100,600500</gml:coordinates></gml:LineString>", "<ms:nazwa>Rów</ms:nazwa>")), "Normal");
            Assert.Equal(new[] { "O 500000,600200 500050,600250 500100,600200", "[O 500000,600400 500050,600450 500100,600400 | O 500000,600300 500100,600300]", "O 500000,600500 500100,600500" }, Drawing());
        }

        [Fact]
        public void A_file_that_is_not_gml_ends_with_import_failed()
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, "bad.gml");
            // WKT text, not XML at all.
            System.IO.File.WriteAllText(path, "POLYGON((0 0, 1 0, 1 1, 0 0))");
            Assert.Contains("Import failed", Import(path, "Normal"));
            // A failed import must leave model space empty.
            Assert.Empty(Drawing());
        }
    }
}
