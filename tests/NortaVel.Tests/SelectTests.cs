using System.Collections.Generic;
using System.Linq;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR;
using static NortaVel.Tests.Shapefiles;

namespace NortaVel.Tests
{
    // TorsaTor_Select (attribute query in a dialog) and TorsaTor_Select_ByArea (what crosses an entity's buffered outline), over imported shapefiles
    public class SelectTests
    {
        static readonly ProjectionInfo Cs92 = ProjectionInfo.FromEpsgCode(2180);
        static readonly string[] Files = {
            Shp("sel_obszary", Cs92, (Sq(0, 0, 100), "A", "a1"), (Sq(200, 0, 100), "B", "b1"), (Sq(1000, 1000, 50), "A", "a2")),
            Shp("sel_linie", Cs92, (Ls(50, -50, 50, -0.1), "A", "l1"), (Ls(250, -50, 250, 50), "B", "l2"), (Ls(50, 100.2, 50, 150), "B", "l3")),
            Shp("sel_punkty", Cs92, (G.CreatePoint(new Coordinate(1020, 1020)), "P", "p1")) };
        readonly Document doc = Cad.Host.NewDrawing();
        readonly Dictionary<string, string> names;   // handle → NAZWA

        public SelectTests()
        {
            foreach (var f in Files)
                ShpImportTests.Import(f, "[library_list]=", "[useFieldValuesForLayer_check]=false", "[layers_list]=0", "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=");
            names = Cad.Host.Invoke(() =>
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                    return ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                        .ToDictionary(i => i.Handle.ToString(), i => (string)ShpEntityFactory.Create(i, tr).Data["NAZWA"]);
            });
        }

        /// <summary>
        /// Single: each NAZWA occurs once among the features.
        /// </summary>
        string H(string name) => names.Single(n => n.Value == name).Key;

        // the undo groups the commands have begun and not ended (the stand-in only counts them)
        static int UndoGroups() => (int)typeof(ZwSoft.ZwCAD.Internal.Utils).GetField("UndoGroups", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        // what was printed, and the pickfirst set afterwards by NAZWA
        (string printed, string selected) Run(params string[] lines)
        {
            string printed = Cad.Host.Run(lines);
            // SelectImplied has no value when nothing is selected; the empty array then gives "".
            var ids = Cad.Host.Invoke(() => doc.Editor.SelectImplied().Value?.GetObjectIds()) ?? new ObjectId[0];
            // Names are sorted so the result does not depend on selection order.
            return (printed, string.Join(",", ids.Select(i => names[i.Handle.ToString()]).OrderBy(n => n)));
        }

        (string printed, string selected) Select(params string[] dialog) =>
            Run(new[] { "TorsaTor_Select", "[tables_list]=sel_obszary" }.Concat(dialog).ToArray());

        [Fact]
        public void TorsaTor_Select_selects_the_features_of_the_chosen_table_matching_the_query_and_prints_it()
        {
            int groups = UndoGroups();
            var (printed, selected) = Select("[query_text]=[KOD] = 'A'", "[select_btn]");
            Assert.Equal("a1,a2", selected);   // not l1: KOD A too, in the lines table
            // "\r" is removed so line endings do not matter; the query is printed on a line of its
            // own.
            Assert.Contains("\n[KOD] = 'A'\n", printed.Replace("\r", ""));
            Assert.Equal("", Select("[query_text]=[KOD] = 'Z'", "[select_btn]").selected);
            (printed, selected) = Select("[query_text]=[KOD] = 'A'", "[cancel_btn]");
            // Cancel selects nothing and prints no query.
            Assert.Equal(("", false), (selected, printed.Replace("\r", "").Contains("\n[KOD] = 'A'\n")));
            Assert.Equal(groups, UndoGroups());   // each run ends its undo group
        }

        // the table keeps the fields' types; a query it cannot run is printed and the dialog waits for another
        [Fact]
        public void The_query_compares_numbers_as_numbers_and_a_wrong_query_is_printed_and_asked_again()
        {
            // The first query fails, and the second is typed into the same dialog.
            var (printed, selected) = Select("[query_text]=[NR] > 'x'", "[select_btn]", "[query_text]=[POW] < 10 AND [NAZWA] LIKE 'a*'", "[select_btn]");
            Assert.Contains("Cannot perform '>' operation on System.Int32 and System.String.", printed);
            Assert.Equal("a1,a2", selected);   // POW 1.25 and 3.25 (as text "3.25" > "10")
        }

        // the selector over entities that it reads in a transaction of its own
        [Fact]
        public void A_selector_made_from_entities_alone_keeps_their_table_and_selects_by_query()
        {
            // The selector is built on the CAD thread; it finds its table from the entities alone.
            var selector = Cad.Host.Invoke(() =>
            {
                var ids = new ObjectIdCollection();
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                    foreach (ObjectId i in (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead))
                        if (names[i.Handle.ToString()] is "a1" or "b1" or "a2") ids.Add(i);
                return new ZwShp_Selector(ids);
            });
            var selected = Cad.Host.Invoke(() => selector.Select("[KOD] = 'A'")).Cast<ObjectId>().Select(i => names[i.Handle.ToString()]);
            Assert.Equal(("sel_obszary", "a1,a2"), (selector.Table.TableName, string.Join(",", selected.OrderBy(n => n))));
        }

        [Fact]
        public void TorsaTor_Select_ByArea_selects_what_crosses_the_buffered_outline_of_the_preselected_or_picked_entity()
        {
            // The buffer is 0.1 % of the envelope's diagonal: for the 100 square that is 100·√2 ≈
            // 141, giving about 0.14. That covers l1's gap of 0.1 but not l3's gap of 0.2.
            Assert.Equal("a1,l1", Run("SELECT " + H("a1"), "TorsaTor_Select_ByArea").selected);   // the buffer: 0.1 % of 141; l1 ends 0.1 below a1, l3 starts 0.2 above
            // The line after the command is the pick it asks for: b1.
            Assert.Equal("b1,l2", Run("SELECT " + H("a1") + " " + H("b1"), "TorsaTor_Select_ByArea", H("b1")).selected);   // two preselected: it asks for one
        }

        // the outline of a hatch is its outer loop, whose type holds more flags than one (CAD reads a loop made of an entity back as External)
        [Fact]
        public void TorsaTor_Select_ByArea_takes_the_outline_of_a_hatch_from_its_outer_loop()
        {
            names[Cad.Host.Invoke(() =>
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var hatch = new Hatch();
                    ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(hatch);
                    tr.AddNewlyCreatedDBObject(hatch, true);
                    hatch.AppendLoop(HatchLoopTypes.External | HatchLoopTypes.Outermost,
                        new ObjectIdCollection { doc.Database.GetObjectId(false, new Handle(System.Convert.ToInt64(H("a1"), 16)), 0) });
                    tr.Commit();
                    return hatch.Handle.ToString();
                }
            })] = "h1";
            // "SELECT" with an empty answer clears the preselection, so the command asks for an
            // entity to pick.
            Assert.Equal("a1,h1,l1", Run("SELECT", "", "TorsaTor_Select_ByArea", H("h1")).selected);
        }

        // a picked text is no feature: the command fails and leaves no transaction open in the drawing
        [Fact]
        public void A_picked_text_leaves_no_transaction_open()
        {
            string text = Cad.Host.Invoke(() =>
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var t = new MText { Contents = "opis" };
                    ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(t);
                    tr.AddNewlyCreatedDBObject(t, true);
                    tr.Commit();
                    return t.Handle.ToString();
                }
            });
            // The failure message printed names the command.
            Assert.Contains("Command TORSATOR_SELECT_BYAREA", Run("SELECT", "", "TorsaTor_Select_ByArea", text).printed);
            // TopTransaction is null only when every transaction has ended.
            Assert.Null(Cad.Host.Invoke(() => doc.TransactionManager.TopTransaction));
        }

        // the envelope of an axis-parallel segment is a line, of a point a point
        [Fact]
        public void The_buffer_follows_the_size_of_an_axis_parallel_line_and_a_point_selects_nothing()
        {
            // For a point the envelope's diagonal is 0, so the buffer is 0 and nothing crosses it.
            Assert.Equal("l1", Run("SELECT", "", "TorsaTor_Select_ByArea", H("l1")).selected);   // 49.9 long: 0.05 does not reach a1, 0.1 away
            var (printed, selected) = Run("SELECT", "", "TorsaTor_Select_ByArea", H("p1"));
            // The point selects nothing, and no failure is printed.
            Assert.Equal(("", false), (selected, printed.Contains("failed")));
        }
    }
}
