/*
 * Holds two import tests for one polygon layer. The first walks every feature and every part. It
 * draws each part through the factory, attaches the feature's attributes to the drawn entity and
 * asserts that a GML_Entity built from it is initialised. Parts for which the factory returns null
 * are skipped, and the progress bar steps once per feature. The second test selects features by
 * one KOD10K code, draws only the first part of the first match, and checks that ShpEntityFactory
 * yields an initialised entity with data.
 */
using System.Linq;
using DotSpatial.Data;
using TORSATOR.SHP;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.model;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_431_import_PTLZ_A : t_i_431_import_base
    {
        public override void Evaluate()
        {
            var features = sf.Features;
            ZWLibrary.ProgressBar progressBar = new ZWLibrary.ProgressBar(nameof(t_i_431_import_PTLZ_A), features.Count);
            foreach (IFeature target in features)
            {
                Shape shape = target.ToShape();
                var factory = drawersFactory;
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = factory.CreateDrawer(part, shape);
                    if (drawer == null)
                        continue;
                    // Drawn is read only after Draw, and the assertion runs after the attributes
                    // are appended.
                    drawer.Draw();
                    ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);
                    appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
                    ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
                progressBar.Step();
            }
            progressBar.Stop();
        }

        public override string SHPPath
        {
            // Absolute path to the source .shx, so the test runs only where that file exists.
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_PTLZ\\PL.PZGiK.283.BDOT10k.1261__OT_PTLZ_A.shx"; }
        }

        protected string symbol
        {
            get { return ""; }
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Polygon; }
        }
    }

    class t_i_431_import_PTLZ_0010_703 : t_i_431_import_base
    {
        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_PTLZ\\PL.PZGiK.283.BDOT10k.1261__OT_PTLZ_A.shx"; }
        }

        public override void Evaluate()
        {
            // The code is placed between single quotes in an IN filter. Indexing [0] throws if no
            // feature carries that code.
            var features = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            IFeature target = features[0];
            Shape shape = target.ToShape();
            PartRange part = shape.Range.Parts[0];
            // Draw is called without a null check, so the factory must return a drawer for this
            // code.
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);

            drawer.Draw();
            ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);

            appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
            ShpEntity newEntity = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            ZWAssert.True(newEntity.IsInitialized());
            ZWAssert.NotNull(newEntity.Data);
        }

        protected string symbol
        {
            get { return "0010_703"; }
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Polygon; }
        }
    }
}
