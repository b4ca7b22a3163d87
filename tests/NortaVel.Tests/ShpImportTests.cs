/*
 * Tests the shapefile import through its scripted dialog. Import feeds the dialog's fields to
 * Cad.Host.Run. Check opens model space in a transaction and maps each entity that
 * ShpEntityFactory recognizes as a feature to its NAZWA, so assertions look features up by name.
 * Inside lists what a block definition holds, and Grouped lists what shares a group with an
 * entity. The tests build shapefiles, import them into new drawings and check layers, drawers,
 * labels, hatches, coordinates and table schemas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using TORSATOR;
using static NortaVel.Tests.Shapefiles;

namespace NortaVel.Tests
{
    // Gis_Import: the dialog (script lines), the drawers chosen by the symbol library, layers, labels, hatches, reprojection, attributes.
    public class ShpImportTests
    {
        static readonly ProjectionInfo Wgs84 = ProjectionInfo.FromEpsgCode(4326), Cs92 = ProjectionInfo.FromEpsgCode(2180);

        // the dialog filled line by line; the options of the last import stay, so each import sets what it relies on
        internal static string Import(string shp, params string[] lines) =>
            Cad.Host.Run(new[] { "Gis_Import", "[file_edit]=" + shp }.Concat(lines).Concat(new[] { "[OK]" }).ToArray());

        // the imported features (entities with attributes) of model space by NAZWA, read back through ShpEntityFactory
        static void Check(Document doc, Action<Transaction, Dictionary<string, (Entity e, ShpEntity s)>> check) => Cad.Host.Invoke(() =>
        {
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead);
                // Entities with no factory result or no table name are left out, so labels,
                // hatches and plain entities never appear. ToDictionary throws on a repeated
                // NAZWA, so each test keeps its names unique.
                var features = ms.Cast<ObjectId>().Select(id => ((Entity)tr.GetObject(id, OpenMode.ForRead), ShpEntityFactory.Create(id, tr)))
                    .Where(f => f.Item2?.Tablename != null).ToDictionary(f => (string)f.Item2.Data["NAZWA"]);
                check(tr, features);
            }
        });

        /// <summary>
        /// Lists the entities of the definition a reference points to, opened for read in the
        /// caller's transaction.
        /// </summary>
        static List<Entity> Inside(BlockReference b, Transaction tr) =>
            ((BlockTableRecord)tr.GetObject(b.BlockTableRecord, OpenMode.ForRead)).Cast<ObjectId>().Select(i => (Entity)tr.GetObject(i, OpenMode.ForRead)).ToList();

        /// <summary>
        /// Follows the entity's persistent reactors to the groups among them and returns all
        /// members of those groups, the entity itself included.
        /// </summary>
        static IEnumerable<Entity> Grouped(Entity e, Transaction tr) => e.GetPersistentReactorIds().Cast<ObjectId>().Select(i => tr.GetObject(i, OpenMode.ForRead))
            .OfType<Group>().SelectMany(g => g.GetAllEntityIds()).Select(i => (Entity)tr.GetObject(i, OpenMode.ForRead));

        [Fact]
        public void Gis_Import_draws_points_lines_and_areas_with_attributes_on_layers_by_field_labelled_hatched_and_reprojected()
        {
            var files = new[] {
                Shp("punkty", Wgs84, (G.CreatePoint(new Coordinate(21, 52)), "PT01", "Łódź"), (G.CreatePoint(new Coordinate(21.001, 52.001)), "PT02", "Źródło")),
                Shp("linie", Wgs84, (Ls(21, 52, 21.001, 52, 21.001, 52.001), "LN01", "Żółta"),
                    (G.CreateMultiLineString(new[] { Ls(21, 52.002, 21.001, 52.002), Ls(21, 52.003, 21.001, 52.003) }), "LN02", "Ścieżka")),
                Shp("obszary", Wgs84, (Sq(21, 52, .001, true), "AR01", "Jezioro Śniardwy"), (Sq(21.002, 52, .001), "AR02", "Łąka")) };
            var doc = Cad.Host.NewDrawing();
            // Every import sets layers from KOD, labels from NAZWA at height 5, an ANSI37 hatch
            // and reprojection to PUWG 2000 zone 7. The lines between [label_options] and
            // [OK_btn], and between [hatch_advanced_button] and [OK_button], fill sub-dialogs
            // before the main dialog continues.
            foreach (var f in files)
                Import(f, "[library_list]=", "[useFieldValuesForLayer_check]=true", "[layers_list]=KOD", "[label_check]=true",
                    "[label_options]", "[attributes_list]=NAZWA", "[height_edit]=5", "[multilabel_check]=true", "[multilabel_distance]=1000", "[OK_btn]",
                    "[fillByHatch_check]=true", "[hatch_advanced_button]", "[pattern_list]=ANSI37", "[OK_button]", "[targetCRC_list]=PUWG 2000 strefa 7");
            Check(doc, (tr, f) =>
            {
                Assert.Equal(new[] { "Jezioro Śniardwy", "Łąka", "Łódź", "Ścieżka", "Źródło", "Żółta" }.OrderBy(k => k), f.Keys.OrderBy(k => k));
                foreach (var (e, s) in f.Values)
                {
                    Assert.Equal(s.Data["KOD"], e.Layer);
                    // NR is the row number 1 or 2, so POW must be NR + 0.25, which shows both
                    // columns kept their numeric types. A non-integer NR gives -1, which no POW
                    // equals.
                    Assert.Equal(s.Data["NR"] is int nr ? nr + 0.25 : -1, s.Data["POW"]);
                    Assert.Single(Grouped(e, tr), g => g is MText m && m.Contents == (string)s.Data["NAZWA"] && m.TextHeight == 5);   // one label, one group: lines shorter than the multilabel distance too
                }
                // Tablename is the shapefile's name without its extension, the same for both
                // features of a file.
                Assert.Equal(new[] { "punkty", "punkty", "linie", "linie", "obszary", "obszary" }, new[] { "Łódź", "Źródło", "Żółta", "Ścieżka", "Łąka", "Jezioro Śniardwy" }.Select(n => f[n].s.Tablename));
                // 21°E, 52°N lies on the central meridian of PUWG 2000 zone 7: x = 7 500 000, y = 0.999923 × meridian arc (GRS 80)
                var p = ((DBPoint)f["Łódź"].e).Position;
                Assert.Equal(7500000, p.X, 3);
                Assert.InRange(p.Y, 5762899.72, 5762899.82);
                Assert.IsType<Polyline>(f["Żółta"].e);
                // A multi-line feature becomes a block reference whose definition holds one
                // polyline per part.
                Assert.Equal(2, Inside((BlockReference)f["Ścieżka"].e, tr).OfType<Polyline>().Count());
                Assert.Equal("ShpAreaAsBlock", f["Jezioro Śniardwy"].s.GetType().Name);
                // The holed square becomes a block with its outer and inner ring as two closed
                // polylines, while the plain square stays a ShpPolygon.
                Assert.Equal(2, Inside((BlockReference)f["Jezioro Śniardwy"].e, tr).OfType<Polyline>().Count(l => l.Closed));
                Assert.Equal("ShpPolygon", f["Łąka"].s.GetType().Name);
                var ms = ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(i => tr.GetObject(i, OpenMode.ForRead)).ToList();
                // Only the hatch with at least one loop is inspected. It must carry the chosen
                // pattern, lie on the square's KOD layer and be associated with that square's
                // polyline.
                var hatch = ms.OfType<Hatch>().Single(h => h.NumberOfLoops > 0);
                Assert.Equal(("ANSI37", "AR02", f["Łąka"].e.ObjectId), (hatch.PatternName, hatch.Layer, hatch.GetAssociatedObjectIds()[0]));
                // ShpTables reads the table schemas kept with the current drawing.
                Assert.Equal(new[] { typeof(string), typeof(string), typeof(int), typeof(double) },   // the table schema on model space
                    new ShpTables().Tables.Single(t => t.TableName == "obszary").Columns.Cast<System.Data.DataColumn>().Select(c => c.DataType));
                Assert.All(ms.OfType<Curve>(), c => Assert.Contains(c, f.Values.Select(v => v.e)));   // no part left beside its feature
            });
        }

        // Symbols.ini and the blocks named after the KOD values choose the drawers (the stand-in reads no DWG: a .dwg gives an empty block)
        [Fact]
        public void The_symbol_library_makes_points_blocks_sends_a_line_class_through_a_BDOT10k_drawer_and_fills_an_area_class()
        {
            string lib = Path.Combine(Dir, "biblioteka");
            Directory.CreateDirectory(Path.Combine(lib, "Symbols"));
            File.WriteAllText(Path.Combine(lib, "Symbols.ini"), "[PT01]\n[LN01]\nIsLinear=+\n[LN03]\nIsEmbankment=+\nPerpLines=OneSideExternal\n[AR01]\nJoinAsBlock=+\n[BR01]\nIsBridge=+\nLENGTH=10\nWIDTH=4\n"
                + "[EM01]\nIsEmbankment=+\nPerpLines=OneSiedeExternal\n[EM02]\nIsEmbankment=+\nPerpLines=OneSiedeInternal\n");
            File.WriteAllText(Path.Combine(lib, "config.ini"), "[OT_SKDR_L]\nNumberOfLanes=NR\n");
            // Each of these codes gets an empty .dwg. PT02, LN02 and AR02 get none, and they stay
            // a point, a polyline and a ShpPolygon.
            foreach (var code in new[] { "PT01", "LN01", "LN03", "BR01", "EM01", "EM02" }) File.WriteAllText(Path.Combine(lib, "Symbols", code + ".dwg"), "");
            var files = new[] {
                Shp("s_punkty", Cs92, (G.CreatePoint(new Coordinate(500000, 500000)), "PT01", "Ławka"), (G.CreatePoint(new Coordinate(500100, 500050)), "PT02", "Słup")),
                Shp("s_linie", Cs92, (Ls(500000, 500000, 500100, 500000, 500100, 500100), "LN01", "Rów"), (Ls(500000, 500200, 500100, 500200), "LN02", "Miedza"),
                    (Ls(500000, 500300, 500100, 500300), "LN03", "Skarpa")),
                Shp("s_obszary", Cs92, (Sq(500000, 500000, 100), "AR01", "Staw"), (Sq(500200, 500000, 100), "AR02", "Łąka")),
                Shp("s_budowle", Cs92, (G.CreateMultiLineString(new[] { Ls(500000, 500300, 500050, 500300), Ls(500000, 500320, 500050, 500320) }), "BR01", "Most"),
                    (Ls(500000, 500400, 500050, 500400), "EM01", "Nasyp"), (Ls(500000, 500500, 500050, 500500), "EM02", "Wykop")) };
            var doc = Cad.Host.NewDrawing();
            Cad.Host.Invoke(() =>   // the fill of AR01: a block already in the drawing, with a contour and a hatch
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var block = new BlockTableRecord { Name = "AR01" };
                    ((BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForWrite)).Add(block);
                    tr.AddNewlyCreatedDBObject(block, true);
                    var contour = new Polyline();
                    // An open two-vertex contour from (0, 0) to (1, 0).
                    contour.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0); contour.AddVertexAt(1, new Point2d(1, 0), 0, 0, 0);
                    var fill = new Hatch();
                    // The hatch gets a pattern but no loop here.
                    fill.SetHatchPattern(HatchPatternType.PreDefined, "ANSI37");
                    foreach (Entity e in new Entity[] { contour, fill }) { block.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); }
                    foreach (var name in new[] { "EM01_l", "EM02_l" })   // the slope edge of an embankment: 2 beside its axis
                    {
                        var edge = new BlockTableRecord { Name = name };
                        ((BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForWrite)).Add(edge);
                        tr.AddNewlyCreatedDBObject(edge, true);
                        var line = new Polyline();
                        // The edge line runs from (0, 2) to (1, 2) in the block's own coordinates.
                        line.AddVertexAt(0, new Point2d(0, 2), 0, 0, 0); line.AddVertexAt(1, new Point2d(1, 2), 0, 0, 0);
                        edge.AppendEntity(line); tr.AddNewlyCreatedDBObject(line, true);
                    }
                    tr.Commit();
                }
            });
            // KOD selects the symbol, and every feature goes to layer SYMBOLE with no labels, no
            // hatch and no reprojection.
            foreach (var f in files)
                Import(f, "[library_list]=" + lib, "[formatColumn_list]=KOD", "[useFieldValuesForLayer_check]=false", "[layers_list]=SYMBOLE",
                    "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=");
            Check(doc, (tr, f) =>
            {
                // 10 features: 2 points, 3 lines, 2 areas and 3 structures.
                Assert.Equal(10, f.Count);
                Assert.All(f.Values, v => Assert.Equal("SYMBOLE", v.e.Layer));
                var pt = (BlockReference)f["Ławka"].e;
                Assert.Equal(("PT01", new Point3d(500000, 500000, 0)), (pt.Name, pt.Position));
                Assert.IsType<DBPoint>(f["Słup"].e);
                Assert.Equal("ShpLineAsBlock", f["Rów"].s.GetType().Name);
                // Coordinates are rebuilt from X and Y only, so any Z in the stored feature does
                // not affect the comparison with the source vertices.
                Assert.Equal(C(500000, 500000, 500100, 500000, 500100, 500100), f["Rów"].s.feature.Coordinates.Select(c => new Coordinate(c.X, c.Y)));
                Assert.IsType<Polyline>(f["Miedza"].e);
                Assert.Equal("ShpLineAsBlock", f["Skarpa"].s.GetType().Name);   // a PerpLines kind the drawer does not know: drawn without them
                Assert.Equal("ShpAreaAsBlock", f["Staw"].s.GetType().Name);
                Assert.Contains(Inside((BlockReference)f["Staw"].e, tr), e => e is Hatch h && h.PatternName == "ANSI37" && h.NumberOfLoops == 1);
                Assert.Equal("ShpPolygon", f["Łąka"].s.GetType().Name);
                // each part of a bridge: its 10 long axis offset 4 to both sides; an embankment: 6 slope lines across its edge, 2 beside the axis
                Assert.Equal(4, Inside((BlockReference)f["Most"].e, tr).OfType<BlockReference>().SelectMany(b => Inside(b, tr)).OfType<Polyline>().Count(p => Math.Abs(p.Length - 10) < 1e-9));
                foreach (var slope in new[] { "Nasyp", "Wykop" })
                    Assert.Equal(6, Inside((BlockReference)f[slope].e, tr).OfType<Polyline>().Count(p => Math.Abs(p.StartPoint.Y + 2) < 1e-9 && Math.Abs(p.StartPoint.X - p.EndPoint.X) < 1e-9));
            });
        }

        // a numeric field wider than 19 digits (as GDAL writes reals, N 24.15) comes as a decimal column: the table records its type as "null"
        [Fact]
        public void A_table_with_a_wide_numeric_field_is_read_back()
        {
            string shp = Path.Combine(Directory.CreateDirectory(Dir).FullName, "szerokie.shp");
            // The only field is numeric with width 24 and 15 decimals, and the one feature is a
            // polyline holding 100.5 as a decimal.
            using (var w = NetTopologySuite.IO.Esri.Shapefile.OpenWrite(shp, new NetTopologySuite.IO.Esri.Shapefiles.Writers.ShapefileWriterOptions(
                NetTopologySuite.IO.Esri.ShapeType.PolyLine, new NetTopologySuite.IO.Esri.Dbf.Fields.DbfNumericDecimalField("DLUGOSC", 24, 15))))
            {
                w.Fields[0].Value = 100.5m; w.Geometry = G.CreateMultiLineString(new[] { Ls(0, 0, 100, 0) }); w.Write();
            }
            Cad.Host.NewDrawing();
            Import(shp, "[library_list]=", "[useFieldValuesForLayer_check]=false", "[layers_list]=0", "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=");
            // Only the column name is checked, so the table only has to be read back, whatever
            // type it records.
            Assert.Equal("DLUGOSC", Cad.Host.Invoke(() => new ShpTables().Tables.Single(t => t.TableName == "szerokie").Columns[0].ColumnName));
        }

        [Fact]
        public void Without_a_file_the_dialog_asks_for_it_and_cancel_ends_the_command()
        {
            var doc = Cad.Host.NewDrawing();
            // An empty file field followed by OK leaves the dialog asking for the file, and Cancel
            // then ends the command.
            string printed = Cad.Host.Run("Gis_Import", "[file_edit]=", "[OK]", "[Cancel]");
            Assert.Contains("File:  ?", printed);
            // Model space must stay empty.
            Check(doc, (tr, f) => Assert.Empty(((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()));
        }
    }
}
