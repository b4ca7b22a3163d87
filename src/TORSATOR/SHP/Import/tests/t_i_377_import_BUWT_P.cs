/*
 * Imports every feature of a point shapefile part by part. Each part gets a drawer from the
 * factory, is drawn, and receives the feature's attribute row. The resulting entity must then be
 * reported as initialized by GML_Entity, and parts the factory returns null for are skipped.
 */
using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUWT_P : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUWT\PL.PZGiK.283.BDOT10k.1261__OT_BUWT_P.shx";

        public override void Evaluate()
        {
            IFeatureList features = sf.Features;
            foreach (IFeature f in features)
            {
                var shape = f.ToShape();

                // Reading drawersFactory builds a new factory each time, so one is built per
                // feature here.
                AllDrawersFactory dFactory = drawersFactory;
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                    if (drawer == null) continue;
                    drawer.Draw();
                    var app = new ShpDataAppender(drawer.Drawn,tr);
                    app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

                    ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized()
                        );
                }
            }
        }

        protected override FeatureType FeatureType => FeatureType.Point;
    }
}
