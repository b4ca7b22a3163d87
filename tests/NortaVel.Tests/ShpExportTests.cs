/*
 * Exercises the shapefile exporter end to end. Drawing imports three shapefiles into a new drawing
 * and adds plain CAD entities beside them. Export collects model-space ids with a predicate, runs
 * ZWSHP_Exporter in one transaction and commits it. The optional before hook runs in that same
 * transaction just before the exporter, so whatever it edits is what the exporter reads. Each test
 * reads the written file back with Shapefile.OpenFile and compares its rows, through Row, and its
 * geometries with the sources.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using GIS;
using TORSATOR;
using static NortaVel.Tests.Shapefiles;
using CadPoint = ZwSoft.ZwCAD.Geometry.Point3d;
using CadPolyline = ZwSoft.ZwCAD.DatabaseServices.Polyline;

namespace NortaVel.Tests
{
    // ZWSHP_Exporter (a public call, no command) and its wizard TorsaTor_Export_dlg; the files are read back through the program's Shapefile.OpenFile
    public class ShpExportTests
    {
        static readonly ProjectionInfo Cs92 = ProjectionInfo.FromEpsgCode(2180), Wgs84 = ProjectionInfo.FromEpsgCode(4326);
        static Geometry Pt(double x, double y) => G.CreatePoint(new Coordinate(x, y));
        static readonly (string name, string shp)[] Sources = {
            ("punkty", Shp("e_punkty", Cs92, (Pt(500000, 500000), "PT01", "Łódź"), (Pt(500100, 500050), "PT02", "Źródło"))),
            ("linie", Shp("e_linie", Cs92, (Ls(500000, 500000, 500100, 500000, 500100, 500100), "LN01", "Żółta"), (Ls(500000, 500200, 500100, 500200), "LN02", "Miedza"))),
            ("obszary", Shp("e_obszary", Cs92, (Sq(500000, 500000, 100), "AR01", "Łąka"), (Sq(500200, 500000, 100), "AR02", "Staw"))) };
        /// <summary>
        /// Points are DBPoints or block references, because an imported symbol is a block. Lines
        /// are open curves and areas are closed polylines. The plain point, line and triangle drawn
        /// by Drawing also fall into these sets.
        /// </summary>
        static readonly Func<Entity, bool> Points = e => e is DBPoint || e is BlockReference, Lines = e => e is Curve c && !c.Closed, Areas = e => e is CadPolyline p && p.Closed;

        // the three shapefiles imported as they are (CS92; PT01 as its symbol, a block), then a plain point, line and closed polyline drawn beside them
        static Document Drawing()
        {
            // The library has one section, PT01, and an empty PT01.dwg, so the feature with KOD
            // PT01 is drawn as a block while PT02 stays a DBPoint.
            string lib = Path.Combine(Dir, "symbole");
            Directory.CreateDirectory(Path.Combine(lib, "Symbols"));
            File.WriteAllText(Path.Combine(lib, "Symbols.ini"), "[PT01]\n");
            File.WriteAllText(Path.Combine(lib, "Symbols", "PT01.dwg"), "");
            var doc = Cad.Host.NewDrawing();
            // KOD selects the symbol. The target CRS is left empty, so the drawing stays in the
            // CS92 that Export later passes as the current projection.
            foreach (var s in Sources)
                ShpImportTests.Import(s.shp, "[library_list]=" + lib, "[formatColumn_list]=KOD", "[useFieldValuesForLayer_check]=false", "[layers_list]=0", "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=");
            Cad.Host.Invoke(() =>
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var area = new CadPolyline { Closed = true };
                    // Three vertices of a closed polyline make a right triangle with legs of 100,
                    // an area of 5000.
                    foreach (var (x, y) in new[] { (500500.0, 500000.0), (500600.0, 500000.0), (500600.0, 500100.0) }) area.AddVertexAt(area.NumberOfVertices, new ZwSoft.ZwCAD.Geometry.Point2d(x, y), 0, 0, 0);
                    var ms = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite);
                    foreach (Entity e in new Entity[] { new DBPoint(new CadPoint(500300, 500300, 0)), new Line(new CadPoint(500300, 500000, 0), new CadPoint(500400, 500000, 0)), area })
                    { ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); }
                    tr.Commit();
                }
            });
            return doc;
        }

        // the exporter run as its callers run it: the selected ids and the options, in the caller's transaction
        static (ErrorStatus status, string path) Export(Document doc, string name, Func<Entity, bool> which, ProjectionInfo target = null, Action<Transaction, ObjectIdCollection> before = null) => Cad.Host.Invoke(() =>
        {
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead);
                // Entities are opened for read only to test them with the predicate. The ids keep
                // model-space order.
                var ids = new ObjectIdCollection(ms.Cast<ObjectId>().Where(i => which((Entity)tr.GetObject(i, OpenMode.ForRead))).ToArray());
                before?.Invoke(tr, ids);
                string path = Path.Combine(Dir, name + ".shp");
                // A null target means the file is written in CS92, which the first test expects
                // for points and lines.
                var status = new ZWSHP_Exporter(ids, new Gis_Export_options { Path = path, CurentProjection = Cs92, TargetProjection = target }, tr).Run();
                tr.Commit();
                return (status, path);
            }
        });

        /// <summary>
        /// Renders one feature's attributes as name=value:type joined by '|', so a comparison
        /// checks the CLR type each value is read back as, not only the value. A missing value
        /// prints empty with type DBNull, e.g. "UWAGI=:DBNull".
        /// </summary>
        static string Row(IFeature f) => string.Join("|", f.DataRow.Table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName + "=" + f.DataRow[c] + ":" + f.DataRow[c].GetType().Name));

        [Fact]
        public void Export_writes_the_imported_points_lines_and_areas_with_their_attributes_and_projection_once_reprojected()
        {
            var doc = Drawing();
            // Points and lines are exported without a target and areas to WGS 84. Each is checked
            // against its own source reprojected the same way.
            foreach (var (kind, which, target, type) in new[] { ("punkty", Points, null, typeof(PointShapefile)), ("linie", Lines, null, typeof(LineShapefile)), ("obszary", Areas, Wgs84, typeof(PolygonShapefile)) })
            {
                var (status, path) = Export(doc, "out_" + kind, which, target);
                Assert.Equal(ErrorStatus.OK, status);
                var source = Shapefile.OpenFile(Sources.Single(s => s.name == kind).shp);
                // Reproject changes the opened source in memory, so its geometries and projection
                // can be compared with the written file.
                source.Reproject(target ?? Cs92);
                var result = Shapefile.OpenFile(path);
                Assert.IsType(type, result);
                Assert.Equal(target ?? Cs92, result.Projection);
                // Sorting by NR restores the source order 1, 2, whatever order the features were
                // written in.
                var features = result.Features.OrderBy(f => f.DataRow["NR"]).ToList();   // the points as points first, then the blocks
                Assert.Equal(source.Features.Select(Row), features.Select(Row));   // the plain entities are left out
                // Normalizing first makes ring start and direction irrelevant. The 1e-7 tolerance
                // allows for the small differences two reprojections leave.
                foreach (var (s, r) in source.Features.Zip(features, (s, r) => (s, r)))
                    Assert.True(s.Geometry.Normalized().EqualsExact(r.Geometry.Normalized(), 1e-7), s.Geometry + " != " + r.Geometry);
            }
        }

        // the rule of ZWSHP_Exporter.initFile: only points -> points, only areas -> areas, any curves -> lines; points with curves, or nothing -> its status, no file
        [Fact]
        public void The_file_type_follows_the_selection_and_points_with_curves_or_nothing_end_with_the_exporters_status()
        {
            var doc = Drawing();
            // Every Curve, open or closed, is selected, so the imported lines and areas are mixed
            // with the drawn line and triangle. The mix of curves makes a line file, and only the
            // four imported features come out.
            var (status, path) = Export(doc, "krzywe", e => e is Curve);
            Assert.Equal(ErrorStatus.OK, status);
            var lines = Shapefile.OpenFile(path);
            Assert.IsType<LineShapefile>(lines);
            Assert.Equal(new[] { "Żółta", "Miedza", "Łąka", "Staw" }, lines.Features.Select(f => f.DataRow["NAZWA"]));
            // Feature 2 is the first area. Its ring's coordinates, made into a polygon again, must
            // equal the source square topologically, wherever the ring starts.
            Assert.True(Sq(500000, 500000, 100).EqualsTopologically(G.CreatePolygon(lines.Features[2].Geometry.Coordinates)));   // an area as its ring
            // The expected statuses are what the exporter returns: NoFileName when points are
            // mixed with curves, and Unimplemented for an empty selection.
            foreach (var (name, which, expected) in new[] { ("wszystko", (Func<Entity, bool>)(e => true), ErrorStatus.NoFileName), ("nic", e => false, ErrorStatus.Unimplemented) })
            {
                (status, path) = Export(doc, name, which);
                Assert.Equal((expected, false), (status, File.Exists(path)));
            }
        }

        // a file that cannot be written (no such folder), or a value its column cannot hold (NR, an integer, edited to text), is no OK and leaves no file
        [Fact]
        public void A_file_that_cannot_be_written_or_a_value_its_column_cannot_hold_is_not_reported_as_written()
        {
            var doc = Drawing();
            // Export combines the name with Dir, so "brak" would be a new folder under Dir. The
            // check shows the exporter did not create it.
            Assert.Equal((ErrorStatus.Default, false), (Export(doc, Path.Combine("brak", "linie"), Lines).status, Directory.Exists(Path.Combine(Dir, "brak"))));
            // The hook runs in the exporter's transaction, so the second line's NR is already the
            // text "2a" when the exporter reads it.
            var (status, path) = Export(doc, "nr_tekst", Lines, null, (tr, ids) => ShpEntityFactory.Create(ids[1], tr).Update("NR", "2a"));
            Assert.Equal((ErrorStatus.Default, false), (status, File.Exists(path)));
        }

        // an area of two parts, one with a hole, is kept as a block; a block of two parts put in it: the hole is exported as its part's and the nested block's loops with the area's
        [Fact]
        public void An_area_block_is_exported_with_the_loops_of_a_block_nested_in_it()
        {
            var doc = Cad.Host.NewDrawing();
            // A multipolygon whose first part is a square with a hole and whose second part is a
            // plain square. Import turns it into one block.
            ShpImportTests.Import(Shp("e_czesci", Cs92, (G.CreateMultiPolygon(new[] { Sq(500000, 500000, 100, true), Sq(500200, 500000, 100) }), "AR01", "Wyspy")), "[library_list]=", "[useFieldValuesForLayer_check]=false", "[layers_list]=0", "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=");
            // Only block references are selected, and ids is collected before the hook runs.
            // ids[0] is therefore the area's reference, and the nested reference added by the hook
            // lives inside its definition, not in model space.
            var (status, path) = Export(doc, "czesci", e => e is BlockReference, null, (tr, ids) =>
            {
                var part = new BlockTableRecord { Name = "CZESC" };
                ((BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForWrite)).Add(part);
                foreach (var dx in new[] { 0.0, 10.0 })
                {
                    var ring = new CadPolyline { Closed = true };
                    // Each ring is a right triangle with legs of 5, at x 0 and x 10, so each has
                    // an area of 12.5.
                    foreach (var (x, y) in new[] { (dx, 0.0), (dx + 5, 0.0), (dx + 5, 5.0) }) ring.AddVertexAt(ring.NumberOfVertices, new ZwSoft.ZwCAD.Geometry.Point2d(x, y), 0, 0, 0);
                    part.AppendEntity(ring);
                }
                var area = (BlockTableRecord)tr.GetObject(((BlockReference)tr.GetObject(ids[0], OpenMode.ForRead)).BlockTableRecord, OpenMode.ForWrite);
                // The nested reference is placed at (500400, 500000), so its triangles lie beside
                // the two squares.
                area.AppendEntity(new BlockReference(new CadPoint(500400, 500000, 0), part.ObjectId));
            });
            Assert.Equal(ErrorStatus.OK, status);
            // The holed square gives 10000 - 400 for its 20 by 20 hole, the second square adds
            // 10000, and the two nested triangles add 2 × 12.5. The total is checked to 6 decimal
            // places.
            Assert.Equal(10000 - 400 + 10000 + 2 * 12.5, Shapefile.OpenFile(path).Features.Single().Geometry.Area, 6);
        }

        // the attributes as the entity holds them now (one added in the palette's way becomes a column, empty for the others), typed, under a Polish culture
        [Fact]
        public void Attributes_are_written_with_their_types_and_an_attribute_of_one_entity_becomes_a_column_left_empty_for_the_others()
        {
            var doc = Drawing();
            var culture = Cad.Host.Invoke(() => System.Threading.Thread.CurrentThread.CurrentCulture);
            // The culture is changed on the CAD thread, where the exporter runs, and restored
            // there in finally so later tests keep the old one. pl-PL uses a decimal comma, yet
            // POW must still come back as the double 1.25.
            Cad.Host.Invoke(() => System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pl-PL"));
            try
            {
                // UWAGI is added to the second line only, so the first line's row holds DBNull in
                // that column.
                var (_, path) = Export(doc, "atrybuty", Lines, null, (tr, ids) => ShpEntityFactory.Create(ids[1], tr).Update("UWAGI", "brzeg rowu"));
                Assert.Equal(new[] { "KOD=LN01:String|NAZWA=Żółta:String|NR=1:Int32|POW=1.25:Double|UWAGI=:DBNull", "KOD=LN02:String|NAZWA=Miedza:String|NR=2:Int32|POW=2.25:Double|UWAGI=brzeg rowu:String" },
                    Shapefile.OpenFile(path).Features.Select(Row));
            }
            finally { Cad.Host.Invoke(() => System.Threading.Thread.CurrentThread.CurrentCulture = culture); }
        }

        // the .prj written is the one the import reads: the areas exported to PUWG 2000 zone 6 and imported back to PUWG 1992 lie where they were
        [Fact]
        public void An_export_to_another_CRS_is_imported_back_onto_the_original_areas()
        {
            // The areas are written in EPSG 2177 and then imported into a fresh drawing with PUWG
            // 1992 chosen as the target. The positions can only match if the written .prj is read
            // correctly.
            var (status, path) = Export(Drawing(), "strefa6", Areas, ProjectionInfo.FromEpsgCode(2177));
            Assert.Equal(ErrorStatus.OK, status);
            var doc = Cad.Host.NewDrawing();
            ShpImportTests.Import(path, "[library_list]=", "[useFieldValuesForLayer_check]=false", "[layers_list]=0", "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=PUWG 1992");
            var back = Cad.Host.Invoke(() =>
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                    return ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(i => tr.GetObject(i, OpenMode.ForRead)).OfType<CadPolyline>()
                        .Select(l => Enumerable.Range(0, l.NumberOfVertices).Select(k => (Math.Round(l.GetPoint3dAt(k).X, 6), Math.Round(l.GetPoint3dAt(k).Y, 6))).Distinct().OrderBy(p => p).ToArray()).ToList();
            });
            // Two squares of side 100 at x 500000 and 500200, each with its corners sorted by x
            // then y. The first is (500000, 500000), (500000, 500100), (500100, 500000), (500100,
            // 500100).
            Assert.Equal(new[] { 500000.0, 500200.0 }.Select(x => new[] { (x, 500000.0), (x, 500100.0), (x + 100, 500000.0), (x + 100, 500100.0) }).ToList(), back);
        }

        // no command opens the wizard: it is opened here on the CAD thread and driven through its controls
        [Fact]
        public void The_wizard_shows_its_pages_warns_of_an_empty_selection_and_gives_the_file_the_layers_entities_and_the_CRS()
        {
            var doc = Drawing();
            var options = new Gis_Export_options { CurentProjection = Cs92 };
            Cad.Host.Invoke(() =>
            {
                // The wizard gets the named projections read from Configuration/Projections.cfg
                // beside the plugin. Show opens it modeless, so this code can keep driving its
                // controls on the same thread.
                using (var dlg = new TorsaTor_Export_dlg(options, GIS.CRC.NamedProjections.Read(Path.Combine(Path.GetDirectoryName(Cad.PluginPath), "Configuration", "Projections.cfg")), null))
                {
                    dlg.Show();
                    // Finds a control by name anywhere in the dialog's tree. Single fails if the
                    // name is missing or repeated.
                    T C<T>(string name) where T : Control => (T)dlg.Controls.Find(name, true).Single();
                    string Page() => C<Label>("header_label").Text + " / " + C<Label>("subtitle_label").Text;
                    Assert.Equal(("Export", "Path page / Export path page sub title", "Next"), (dlg.Text, Page(), C<Button>("next_btn").Text));
                    C<TextBox>("path_edit").Text = Path.Combine(Dir, "kreator");
                    C<Button>("next_btn").PerformClick();
                    Assert.Equal("Entities page / Export entities page sub title", Page());
                    C<RadioButton>("selectChoose").Checked = true;
                    C<Button>("selectEntites_btn").PerformClick();   // the prompt gets no answer: nothing selected
                    C<Button>("next_btn").PerformClick();            // the warning box (closed by the host) and the page stays
                    Assert.Equal("Entities page / Export entities page sub title", Page());
                    C<RadioButton>("selectOnLayer").Checked = true;
                    // Layer 0 holds everything Drawing made, since its imports used layer 0 with
                    // no labels or hatches.
                    C<ComboBox>("layers_list").SelectedItem = "0";
                    C<Button>("next_btn").PerformClick();
                    Assert.Equal("CRC page / Export CRC page sub title", Page());
                    // The base CRS comes from options.CurentProjection and is shown by name.
                    Assert.Equal("PUWG 1992", C<ComboBox>("baseCRC_list").SelectedItem);
                    C<ComboBox>("targetCRC_list").SelectedItem = "WGS 84";
                    C<Button>("finish_btn").PerformClick();
                    // 9 entities are selected: the 6 imported features (one of them a PT01 block)
                    // and the 3 drawn entities.
                    Assert.Equal((DialogResult.OK, 9), (dlg.DialogResult, dlg.Selected.Count));
                }
            });
            // The wizard fills the options object: .shp is appended to the path, the mode records
            // selection by layer, and the chosen names become ProjectionInfo values equal to EPSG
            // 2180 and 4326.
            Assert.Equal((Path.Combine(Dir, "kreator.shp"), Gis_Export_options.SelectionMode.Layer, Cs92, Wgs84),
                (options.Path, options.Mode, options.CurentProjection, options.TargetProjection));
        }
    }
}
