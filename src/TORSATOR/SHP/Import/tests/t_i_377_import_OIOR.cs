/*
 * Runs one import test per geometry kind of the same dataset family (polygons, lines and points)
 * plus one single-symbol line check. The three per-kind tests open the shapefile themselves, walk
 * its rows by index, and build a drawer factory that is told the kind they expect. For every part
 * they draw an entity and attach the row's attributes to it. They share the symbol folder from
 * their common base, and pass null to the factory where the other base passes its configs. The
 * single-symbol test instead uses the cached shapefile and factory of t_i_431_import_base and
 * asserts on the result.
 */
using DotSpatial.Data;
using System.Collections.Generic;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    /// <summary>
    /// Only the symbol folder is set here; each subclass supplies its own shapefile path.
    /// </summary>
    abstract class t_i_377_import_OIOR_base : t_i_377_import_base
    {
        public override string SymbolsPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\BDOT 10k\";
    }

    internal class t_i_377_import_OIOR_A : t_i_377_import_OIOR_base
    {
        public override string SHPPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\OT_OIOR\PL.PZGiK.238.BDOT10k.2461__OT_OIOR_A.shx";

        public override void Evaluate()
        {
            // The current space is opened for write once, and the same record is handed by ref to
            // each factory the loop builds.
            var model = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;
            Shapefile openFile = Shapefile.OpenFile(SHPPath);
            for (int i = 0; i < openFile.NumRows(); i++)
            {
                // Passing true to GetShape also loads the row's attributes, which AppendData later
                // reads from shape.Attributes.
                var shape = openFile.GetShape(i,true);
                // A new factory is built for every row, with the polygon kind, KOD10K as the
                // column that selects the symbol, and a log named after this class.
                AllDrawersFactory dFactory = new AllDrawersFactory(SymbolsPath, openFile.DataTable, column: "KOD10K", null, ref model, tr, FeatureType.Polygon,
                    new SHP_ImportLog(new ZWLibrary.Logger_Command(), this.GetType().FullName));
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                    // When the factory returns null the part is skipped and nothing is appended
                    // for it.
                    if (drawer == null) continue;
                    drawer.Draw();
                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(openFile.Name, openFile.DataTable.Columns, shape.Attributes);
                }
            }

        }
    }

    internal class t_i_377_import_OIOR_L : t_i_377_import_OIOR_base
    {
        public override string SHPPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\OT_OIOR\PL.PZGiK.238.BDOT10k.2461__OT_OIOR_L.shx";

        public override void Evaluate()
        {
            Shapefile openFile = Shapefile.OpenFile(SHPPath);
            var model = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;


            for (int i = 0; i < openFile.NumRows(); i++)
            {
                var shape = openFile.GetShape(i, true);
                // Same flow as the polygon test, but the factory is told to expect lines.
                AllDrawersFactory dFactory = new AllDrawersFactory(SymbolsPath, openFile.DataTable, column: "KOD10K", null, ref model, tr, FeatureType.Line,
                    new SHP_ImportLog(new ZWLibrary.Logger_Command(), GetType().FullName));
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                    if (drawer == null) continue;
                    drawer.Draw();
                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(openFile.Name, openFile.DataTable.Columns, shape.Attributes);

                }
            }
        }
    }
    internal class t_i_377_import_OIOR_P : t_i_377_import_OIOR_base
    {
        public override string SHPPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\OT_OIOR\PL.PZGiK.238.BDOT10k.2461__OT_OIOR_P.shx";

        public override void Evaluate()
        {
            Shapefile openFile = Shapefile.OpenFile(SHPPath);
            var model = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;


            for (int i = 0; i < openFile.NumRows(); i++)
            {
                var shape = openFile.GetShape(i, true);
                // Point variant of the same flow; only the FeatureType passed to the factory
                // differs.
                AllDrawersFactory dFactory = new AllDrawersFactory(SymbolsPath, openFile.DataTable, column: "KOD10K", null, ref model, tr, FeatureType.Point,
                    new SHP_ImportLog(new ZWLibrary.Logger_Command(), GetType().FullName));
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                    if (drawer == null) continue;
                    drawer.Draw();

                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(openFile.Name, openFile.DataTable.Columns, shape.Attributes);
                }
            }
        }
    }


    /// <summary>
    /// Checks one code end to end through the shared base. It picks the first feature whose KOD10K
    /// equals symbol, draws only its first part, and attaches attributes. It then requires an
    /// initialized ShpEntity with non-null Data.
    /// </summary>
    internal class t_i_377_import_OIOR_L_0010_629_1 : t_i_431_import_base
    {
        public override void Evaluate()
        {
            List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('{symbol}')");

            // If no feature carries the code the list is empty, and indexing [0] throws, which
            // ends the test with an exception.
            IFeature f = allFeatures[0];
            var shape = f.ToShape();


            // Only the first part is drawn, so other parts of a multipart feature are ignored.
            // There is no null check, so a part the factory cannot draw makes Draw throw.
            var part = shape.Range.Parts[0];
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);
            drawer.Draw();

            var app = new ShpDataAppender(drawer.Drawn, tr);
            app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

            // The wrapper is created from the drawn entity's id after AppendData has run on that
            // entity.
            ShpEntity shp = ShpEntityFactory.Create(drawer.Drawn.ObjectId,tr);
            ZWTests.ZWAssert.True(shp.IsInitialized());
            ZWTests.ZWAssert.NotNull(shp.Data);
        }

        protected string symbol => "0010_629_1";
        protected override FeatureType FeatureType => FeatureType.Line;

        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_OIOR\PL.PZGiK.283.BDOT10k.1261__OT_OIOR_L.shx";
    }

}
