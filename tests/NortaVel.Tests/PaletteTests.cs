using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DotSpatial.Projections;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR;
using static NortaVel.Tests.Shapefiles;

namespace NortaVel.Tests
{
    // The "TorsaTor" palette: what a selection shows in its GIS tab (attribute grid) and GML tab (feature tree), edits in the grid, TorsaTor_Panel
    public class PaletteTests
    {
        /// <summary>
        /// Files[2] is the GML path, written by the static constructor, not a shapefile. KOD A
        /// occurs in both tables, so it is the value they share.
        /// </summary>
        static readonly string[] Files = {
            Shp("pal_a", ProjectionInfo.FromEpsgCode(2180), (Sq(0, 0, 100), "A", "a1"), (Sq(200, 0, 100), "A", "a2"), (Sq(400, 0, 100), "B", "b1")),
            Shp("pal_b", ProjectionInfo.FromEpsgCode(2180), (Sq(600, 0, 100), "A", "c1")), Path.Combine(Dir, "pal.gml") };

        /// <summary>
        /// This runs once before any test uses Files. The road is a LineString; the plot is a
        /// polygon with a hole, which the import draws as an outline and a hole.
        /// </summary>
        static PaletteTests() => File.WriteAllText(Files[2], "<wfs:FeatureCollection xmlns:wfs=\"http://www.opengis.net/wfs/2.0\" xmlns:gml=\"http://www.opengis.net/gml/3.2\" xmlns:ms=\"ms\">"
            + "<wfs:member><ms:drogi gml:id=\"drogi.3\"><ms:geom><gml:LineString gml:id=\"g3\"><gml:posList>0 200 50 250</gml:posList></gml:LineString></ms:geom><ms:nazwa>Polna</ms:nazwa></ms:drogi></wfs:member>"
            + "<wfs:member><ms:dzialki gml:id=\"dzialki.1\"><ms:geom><gml:Polygon gml:id=\"g1\"><gml:exterior><gml:LinearRing><gml:posList>0 300 0 400 100 400 0 300</gml:posList></gml:LinearRing></gml:exterior>"
            + "<gml:interior><gml:LinearRing><gml:posList>10 340 10 380 40 380 10 340</gml:posList></gml:LinearRing></gml:interior></gml:Polygon></ms:geom><ms:nr>1/1</ms:nr></ms:dzialki></wfs:member></wfs:FeatureCollection>");

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a drawing of its own.
        /// </summary>
        readonly ZwSoft.ZwCAD.ApplicationServices.Document doc = Cad.Host.NewDrawing();

        // a drawing with both shapefiles and the GML file imported; the handles in drawing order: a1 a2 b1 c1, the road, the plot's outline and hole
        List<string> Imported()
        {
            Cad.Host.Run("TorsaTor_Panel");
            foreach (var f in Files.Take(2))
                ShpImportTests.Import(f, "[library_list]=", "[useFieldValuesForLayer_check]=false", "[layers_list]=0", "[label_check]=false", "[fillByHatch_check]=false", "[targetCRC_list]=");
            Cad.Host.Run("GML_Import", Files[2], "Normal");
            return Read(tr => Space(tr).Select(i => i.Handle.ToString()).ToList());
        }

        /// <summary>
        /// Read commits nothing. A function that writes commits itself, as the BDOT500 test does.
        /// </summary>
        T Read<T>(Func<Transaction, T> f) => Cad.Host.Invoke(() => { using (var tr = doc.Database.TransactionManager.StartTransaction()) return f(tr); });
        IEnumerable<ObjectId> Space(Transaction tr) => ((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>();
        static ObjectId Id(string h) => new ZWLibrary.ZWObjectId(h).Id;
        static void Select(params string[] h) => Cad.Host.Run("SELECT " + string.Join(" ", h));

        /// <summary>
        /// The palette is found by its title. First throws when it is not open, so TorsaTor_Panel
        /// must have run.
        /// </summary>
        static Form Palette => Application.OpenForms.Cast<Form>().First(f => f.Text == "TorsaTor");
        /// <summary>
        /// The tab page's first control holds its content.
        /// </summary>
        static Control Tab(string name) => Palette.Controls.OfType<TabControl>().Single().TabPages[name].Controls[0];
        static PropertyGrid Grid => Tab("GIS").Controls.OfType<PropertyGrid>().Single();
        /// <summary>
        /// Depth first, each control before its children.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        static IEnumerable<GridItem> Items(GridItem g) => g.GridItems.Cast<GridItem>().SelectMany(i => new[] { i }.Concat(Items(i)));
        /// <summary>
        /// Walks up from the selected item to the root. The result is null when the grid shows
        /// nothing, and Rows turns that into "".
        /// </summary>
        static GridItem Root() { var g = Grid.SelectedGridItem; while (g?.Parent != null) g = g.Parent; return g; }

        // the grid's rows as shown: categories, then "label=value"
        static string Rows() => Cad.Host.Invoke(() => Root() == null ? "" : string.Join("|", Items(Root()).Select(i => i.GridItemType == GridItemType.Category ? i.Label : i.Label + "=" + i.Value)));

        // the tree's nodes, each after its depth
        static string Tree() => Cad.Host.Invoke(() => string.Join("|", Nodes(All(Tab("GML")).OfType<TreeView>().Single().Nodes, 0)));
        /// <summary>
        /// The depth is prefixed to the text, so "2id: drogi.3" sits at depth 2.
        /// </summary>
        static IEnumerable<string> Nodes(TreeNodeCollection n, int d) => n.Cast<TreeNode>().SelectMany(t => new[] { d + t.Text }.Concat(Nodes(t.Nodes, d + 1)));

        // as a user: picks the row, types the value in its box, presses Enter: its key message is posted (Mono's XplatUI.PostMessage,
        // as Windows' PostMessage) and the host's message loop delivers it
        static void Edit(string label, string value) => Cad.Host.Run(() =>
        {
            Items(Root()).Single(i => i.Label == label).Select();
            var box = All(Grid).OfType<TextBox>().Single();
            // Setting Text alone does not commit the value; the Enter key does.
            box.Text = value;
            // XplatUI is internal to Mono's forms assembly, so it is reached by reflection. The
            // message parameter's enum type is internal too, so it is taken from the method.
            var post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Single(m => m.Name == "PostMessage" && m.GetParameters().Length == 4);
            post.Invoke(null, new[] { box.Handle, Enum.ToObject(post.GetParameters()[1].ParameterType, 0x100), (IntPtr)Keys.Enter, IntPtr.Zero });   // WM_KEYDOWN
        });

        // as a user: picks the row and clicks its "..." button; the prompts take the lines
        static void Pick(string label, params string[] lines) => Cad.Host.Run(() =>
        {
            Items(Root()).Single(i => i.Label == label).Select();
            // The grid holds other buttons that are hidden; only the row's "..." button is
            // visible.
            All(Grid).OfType<Button>().Single(b => b.Visible).PerformClick();
        }, lines);

        [Fact]
        public void Selection_shows_the_shp_attributes_in_the_grid_and_the_gml_feature_in_the_tree()
        {
            var h = Imported();
            Select(h[0]);
            // Rows and tree are compared as a pair, so one assertion checks both panels.
            Assert.Equal(("Category:pal_a|KOD=A|NAZWA=a1|NR=1|POW=1.25|General|Count=1", ""), (Rows(), Tree()));
            Select(h[0], h[1]);
            // With two entities, values that differ show as Varies, the shared KOD shows as A, and
            // Count is the number of selected entities.
            Assert.Equal("Category:pal_a|KOD=A|NAZWA=Varies|NR=Varies|POW=Varies|General|Count=2", Rows());
            Select(h[4]);
            // A GML entity has no shapefile data, so the grid is empty.
            Assert.Equal(("", "0member|1drogi|2id: drogi.3|2geom|3LineString|4id: g3|4posList: 0 200 50 250|2nazwa: Polna"), (Rows(), Tree()));
            Select();
            Assert.Equal("", Rows());
            Select(h[1]);   // the GML tab is emptied (GmlPanel.Display with no selection first), the reactor runs on
            Assert.Equal(("Category:pal_a|KOD=A|NAZWA=a2|NR=2|POW=2.25|General|Count=1", ""), (Rows(), Tree()));
        }

        [Fact]
        public void An_edit_in_the_grid_rewrites_the_value_on_every_selected_entity()
        {
            var h = Imported();
            // b1 (h[2]) is left out so its value must stay; h[3] belongs to the other table,
            // pal_b.
            Select(h[0], h[1], h[3]);
            Edit("NAZWA", "Łąka");
            Assert.Contains("|NAZWA=Łąka|", Rows());
            // The values are read back from the entities' own data, not only from the grid.
            Assert.Equal(new[] { "Łąka", "Łąka", "b1", "Łąka" }, Read(tr => h.Take(4).Select(i => ShpEntityFactory.Create(Id(i), tr).Data["NAZWA"]).ToList()));
        }

        // Closing the palette is remembered (HKEY_CURRENT_USER\Environment, Mono's emulated registry here) until TorsaTor_Panel
        [Fact]
        public void A_palette_closed_before_quit_stays_hidden_at_the_next_load_until_TorsaTor_Panel()
        {
            // The second session must run after the first: it starts from the state the first one
            // left.
            var first = Fresh("close", "QUIT");
            var second = Fresh("TorsaTor_Panel", "QUIT");
            Assert.Equal(new[] { "GIS|GML", "hidden", "hidden" }, first);
            Assert.Equal(new[] { "hidden", "GIS|GML", "GIS|GML" }, second);
        }

        // a fresh CAD in its own application domain: the palette's state at load and after each line
        static string[] Fresh(params string[] lines)
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // The new domain reuses this domain's setup, so it resolves the same assemblies.
            setup.ShadowCopyFiles = "false";
            AppDomain domain = AppDomain.CreateDomain("ZWCAD", null, setup);
            // PanelSession is a MarshalByRefObject, so Run executes inside the new domain and only
            // the string array comes back.
            try { return ((PanelSession)domain.CreateInstanceAndUnwrap(typeof(PanelSession).Assembly.FullName, typeof(PanelSession).FullName)).Run(Cad.PluginPath, lines); }
            finally { AppDomain.Unload(domain); }
        }

        // shp entities of two tables and a gml one: the grid shows the values common to both tables, the tree the gml feature
        [Fact]
        public void Values_shared_across_tables_are_shown_the_others_vary()
        {
            var h = Imported();
            // a1 (pal_a), c1 (pal_b) and the road: Count is 2 because only shapefile entities
            // count. NR 1 and POW 1.25 are the same in both first rows, and Category varies
            // because the tables differ.
            Select(h[0], h[3], h[4]);
            Assert.Equal("Category:Varies|KOD=A|NAZWA=Varies|NR=1|POW=1.25|General|Count=2", Rows());
            Assert.StartsWith("0member|1drogi|", Tree());
        }

        // a grouped feature (plot with a hole) selected whole is read from its group once, beside another feature
        [Fact]
        public void The_tree_shows_each_selected_feature_once()
        {
            var h = Imported();
            // h[5] and h[6] are the outline and the hole of one plot, yet the plot appears once.
            Select(h[4], h[5], h[6]);
            Assert.Equal("0member|1drogi|2id: drogi.3|2geom|3LineString|4id: g3|4posList: 0 200 50 250|2nazwa: Polna|0member|1dzialki|2id: dzialki.1|2geom|3Polygon|4id: g1"
                + "|4exterior|5LinearRing|6posList: 0 300 0 400 100 400 0 300|4interior|5LinearRing|6posList: 10 340 10 380 40 380 10 340|2nr: 1/1", Tree());
        }

        // BDOT500 features stored as the reader reads them (XRecord "BDOT500": GML feature elements) show in the grid;
        // a value typed in, a referenced object and a direction polyline picked in the drawing are stored back
        [Fact]
        public void Bdot500_features_show_in_the_grid_and_their_edits_are_stored()
        {
            Cad.Host.Run("TorsaTor_Panel");
            const string ns = " xmlns:b=\"urn:bdot500\" xmlns:gml=\"http://www.opengis.net/gml/3.2\" xmlns:xlink=\"http://www.w3.org/1999/xlink\"";
            var h = Read(tr =>
            {
                var ms = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite);
                // The null entry gets no XRecord: it is a plain polyline to pick as the direction
                // line.
                foreach (var xml in new[] { "<b:Schody" + ns + " gml:id=\"S1\"><b:rodzaj>zewn</b:rodzaj><b:budynek xlink:href=\"#X0\"/><b:poliliniaKierunkowa/></b:Schody>",
                    "<b:Budynek" + ns + " gml:id=\"B1\"><b:funkcja>dom</b:funkcja></b:Budynek>", null })
                {
                    var pl = new Polyline();
                    pl.AddVertexAt(0, new ZwSoft.ZwCAD.Geometry.Point2d(0, 5), 0, 0, 0);
                    pl.AddVertexAt(1, new ZwSoft.ZwCAD.Geometry.Point2d(10, 5), 0, 0, 0);
                    ms.AppendEntity(pl);
                    tr.AddNewlyCreatedDBObject(pl, true);
                    if (xml != null) ZWLibrary.XRecord.Append(pl, "BDOT500", xml, tr);
                }
                // The handles are read in the same transaction, before the commit.
                var handles = Space(tr).Select(i => i.Handle.ToString()).ToList();
                tr.Commit();
                return handles;
            });
            Select(h[0]);
            // The grid lists properties by name, while the stored XML keeps the element order. The
            // href "#X0" is shown without its '#'.
            Assert.Equal("Schody S1|budynek=X0|poliliniaKierunkowa=|rodzaj=zewn", Rows());
            Edit("rodzaj", "wewn");
            Pick("budynek", h[1]);
            Pick("poliliniaKierunkowa", h[2]);
            Assert.Equal("Schody S1|budynek=B1|poliliniaKierunkowa=0 5 10 5|rodzaj=wewn", Rows());
            string stored = Read(tr => { ZWLibrary.XRecord.Read(tr.GetObject(Id(h[0]), OpenMode.ForRead), "BDOT500", tr, out var l); return string.Join("", l); });
            // The picked building's gml:id goes into the href, and the picked polyline's vertices
            // become a LineString whose id is the feature id plus the property name.
            Assert.Equal("<b:Schody" + ns + " gml:id=\"S1\"><b:rodzaj>wewn</b:rodzaj><b:budynek xlink:href=\"#B1\" /><b:poliliniaKierunkowa>"
                + "<gml:LineString gml:id=\"S1_poliliniaKierunkowa\"><gml:posList>0 5 10 5</gml:posList></gml:LineString></b:poliliniaKierunkowa></b:Schody>", stored);
        }
    }

    public class PanelSession : MarshalByRefObject
    {
        public string[] Run(string plugin, string[] lines)
        {
            var host = ZwCADHost.Host.Start(plugin);
            // FirstOrDefault, unlike Palette, because in a fresh session the palette may not be
            // open.
            Func<string> palette = () => host.Invoke(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "TorsaTor") is Form f && f.Visible
                ? string.Join("|", f.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text)) : "hidden");
            var seen = new List<string> { palette() };
            foreach (string l in lines)
            {
                if (l == "close") host.Invoke(() => Application.OpenForms.Cast<Form>().First(f => f.Text == "TorsaTor").Close());   // its close box
                else host.Run(l);
                seen.Add(palette());
            }
            // The CAD quits before returning, so the domain can be unloaded.
            host.Quit();
            return seen.ToArray();
        }
    }
}
