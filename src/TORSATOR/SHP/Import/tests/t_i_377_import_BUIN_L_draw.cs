/*
 * Tests that draw single line records of one KOD10K symbol from the BUIN line shapefile, built on
 * t_i_377_import_BUIN_base. The abstract item class selects the first row whose KOD10K equals the
 * subclass's symbol, gets a drawer from the overridable createDrawer, sets its config, draws, and
 * appends the row's attributes. Subclasses then assert on the drawer type, or on coordinates read
 * back through ShpEntityFactory. The default createDrawer builds an SHP_BDOT10k_0010_131_1_drawer,
 * one subclass builds an SHP_BDOT10k_bridge_drawer, and others take the drawer from the shared
 * factory; one test instead loops over every matching row.
 */
using DotSpatial.Data;
using Library;
using System;
using System.Linq;
using TORSATOR.SHP.Drawers.BDOT10k;
using TORSATOR.SHP.Import;
using TORSATOR.SHP.model;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Import.tests
{
    internal abstract class t_i_377_import_BUIN_L_draw_item: t_i_377_import_BUIN_base
    {

        /// <summary>
        /// Both fields are set by draw and read by the subclasses' Evaluate and createDrawer, so
        /// draw must run before any of those reads.
        /// </summary>
        protected SHP_Drawer drawer;
        protected Shape shape;

        /// <summary>
        /// Only rows[0] is used, so at least one row must carry the symbol or the index throws.
        /// shape is assigned before createDrawer because every override reads shape.Range.Parts[0].
        /// drawer.config receives the argument even when it is null, and a null drawer from
        /// createDrawer throws at that assignment.
        /// </summary>
        protected void draw(Config config = null)
        {
            // The filter is plain concatenation; for example, symbol 0010_131_1 gives [KOD10K]
            // IN('0010_131_1').
            var rows = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            shape = rows[0].ToShape();
            drawer = createDrawer();
            drawer.config = config;
            drawer.Draw();
            ShpDataAppender apdr = new ShpDataAppender(drawer.Drawn, tr);
            apdr.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
        }

        /// <summary>
        /// Builds an SHP_BDOT10k_0010_131_1_drawer for the first part, with the block definition
        /// from def and with ms and tr passed by ref.
        /// </summary>
        protected virtual SHP_Drawer createDrawer() {
            var ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            return new SHP_BDOT10k_0010_131_1_drawer(shape.Range.Parts[0], shape, sf.DataTable, def, ref ms, ref tr);
        }
    }

    /// <summary>
    /// Checks that the default drawer is an SHP_LineAsBlockDrawer and that its drawn entity is a
    /// BlockReference.
    /// </summary>
    internal class t_i_377_import_BUIN_L_draw : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {
            // cfg_0010_131_1 supplies the WIDTH and IsBridge entries that draw assigns to the
            // drawer.
            draw(cfg_0010_131_1);
            ZWAssert.IsKindOf(drawer, typeof(SHP_LineAsBlockDrawer));
            ZWAssert.IsKindOf(drawer.Drawn, typeof(BlockReference));
        }

        protected override string symbol => "0010_131_1";
    }

    internal class t_i_377_import_BUIN_L_read : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {

            draw(cfg_0010_131_1);
            // Reads the drawn entity back by its id; the factory must return a ShpLinear for it.
            var e = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            ZWAssert.IsKindOf(e, typeof(ShpLinear));
        }
        protected override string symbol => "0010_131_1";
    }
    internal class t_i_377_import_BUIN_L_readCoordinates : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {
            
            draw(cfg_0010_131_1);
            var e = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            var coordinates = e.Coordinates;
            var prt = shape.Range.Parts[0];
            // The read-back coordinate count must equal the part's vertex count.
            ZWAssert.Equals(coordinates.Count, prt.NumVertices);
            // Vertices is DotSpatial's flat x,y array, so indexes 0 and 1 are the first vertex;
            // with z set to 0 it must lie within 0.0001 of the first read-back coordinate.
            ZWAssert.True(coordinates[0].DistanceTo(new Point3d(prt.Vertices[0], prt.Vertices[1], 0)) < 0.0001);
        }
        protected override string symbol => "0010_131_1";
    }


    internal class t_i_377_import_BUIN_L_0010_133_1_readCoordinates : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {

            draw(cfg_0010_133_1);
            var e = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            var coordinates = e.Coordinates;
            var prt = shape.Range.Parts[0];
            ZWAssert.Equals(coordinates.Count, prt.NumVertices);
            ZWAssert.True(coordinates[0].DistanceTo(new Point3d(prt.Vertices[0], prt.Vertices[1], 0)) < 0.0001);
        }
        /// <summary>
        /// Replaces the default drawer with an SHP_BDOT10k_bridge_drawer built on the same first
        /// part and block definition.
        /// </summary>
        protected override SHP_Drawer createDrawer()
        {
            var ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            return new SHP_BDOT10k_bridge_drawer(shape.Range.Parts[0], shape, sf.DataTable, def, ref ms, ref tr);
        }
        protected override string symbol => "0010_133_1";
    }

    /// <summary>
    /// Derives from the base rather than the item class, so it bypasses draw: every matching row
    /// and every part goes through the factory, and no config is assigned to the drawers.
    /// </summary>
    internal class t_i_377_import_BUIN_L_0010_131_1 : t_i_377_import_BUIN_base
    {
        public override void Evaluate()
        {
            var rows = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            foreach (var row in rows)
            {
                var shape = row.ToShape();
                // drawersFactory builds a new factory on each read, so each row gets its own
                // instance.
                AllDrawersFactory fctry = drawersFactory;
                foreach(var prt in shape.Range.Parts)
                {
                    var drawer = fctry.CreateDrawer(prt, shape);
                    if (drawer == null)
                        continue;
                    drawer.Draw();
                    ShpDataAppender apdr = new ShpDataAppender(drawer.Drawn, tr);
                    apdr.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
                    ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
            }
        }

        protected override string symbol => "0010_131_1";
    }

    internal class t_i_377_import_BUIN_L_0010_133_1 : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {
            draw(cfg_0010_133_1);
            var e = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            var coordinates = e.Coordinates;
            var prt = shape.Range.Parts[0];
            ZWAssert.Equals(coordinates.Count, prt.NumVertices);
            ZWAssert.True(coordinates[0].DistanceTo(new Point3d(prt.Vertices[0], prt.Vertices[1], 0)) < 0.0001);

        }
        /// <summary>
        /// Takes the drawer from the shared factory, which can return null; draw would then throw
        /// when it sets config.
        /// </summary>
        protected override SHP_Drawer createDrawer()
        {
            var prt = shape.Range.Parts[0];
            return drawersFactory.CreateDrawer(prt, shape);
        }
        protected override string symbol => "0010_133_1";
    }

    internal class t_i_377_import_BUIN_L_0010_133_2 : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {
            draw(cfg_0010_133_2);
            assert();
        }

        /// <summary>
        /// Virtual, so a subclass can replace these checks while keeping the same draw step.
        /// </summary>
        protected virtual void assert()
        {
            var prt = shape.Range.Parts[0];
            var e = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            var coordinates = e.Coordinates;
            ZWAssert.Equals(coordinates.Count, prt.NumVertices);
            ZWAssert.True(coordinates[0].DistanceTo(new Point3d(prt.Vertices[0], prt.Vertices[1], 0)) < 0.0001);
        }

        protected override SHP_Drawer createDrawer()
        {
            var prt = shape.Range.Parts[0];
            return drawersFactory.CreateDrawer(prt, shape);
        }

        protected override string symbol => "0010_133_2";
    }
}
