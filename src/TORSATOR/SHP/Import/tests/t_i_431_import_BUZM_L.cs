/*
 * Tests the line import of one layer. One class draws every part of every feature with a progress
 * bar. Four small classes each check a single code through the shared single-symbol Evaluate,
 * which draws only the first part of the first feature with that code.
 */
using DotSpatial.Data;
using ZWLibrary;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_BUZM_L : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUZM\PL.PZGiK.283.BDOT10k.1261__OT_BUZM_L.shx";

        
        public override void Evaluate()
        {
            IFeatureList features = sf.Features;
            var progress = new ProgressBar("BUZM_L", features.Count);
            foreach (IFeature f in features)
            {
                var shape = f.ToShape();
                
                // drawersFactory is read inside the feature loop, so each feature gets a new
                // factory and a fresh write open of the current space.
                AllDrawersFactory dFactory = drawersFactory;
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = dFactory.CreateDrawer( part, shape);
                    if(drawer == null) continue;
                    drawer.Draw();
                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

                    ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized()
                    );
                }
                // The bar advances per feature, matching the count it was created with.
                progress.Step();
            }
            progress.Stop();
        }

        protected override FeatureType FeatureType => FeatureType.Line;
    }



    /// <summary>
    /// Fixes the line kind and the shapefile, so the subclasses below only name the code they
    /// check.
    /// </summary>
    internal abstract class t_i_431_import_BUZM_base : t_i_431_importSymbol_base
    {
        protected override FeatureType FeatureType => FeatureType.Line;

        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUZM\PL.PZGiK.283.BDOT10k.1261__OT_BUZM_L.shx";
    }

    internal class t_i_431_import_BUZM_L_0010_808 : t_i_431_import_BUZM_base
    {
        protected override string symbol => "0010_808";
    }
    internal class t_i_431_import_BUZM_L_0010_809_2 : t_i_431_import_BUZM_base
    {
        protected override string symbol => "0010_809_2";
    }
    internal class t_i_431_import_BUZM_L_0010_810_2 : t_i_431_import_BUZM_base
    {
        protected override string symbol => "0010_810_2";
    }
    internal class t_i_431_import_BUZM_L_0010_811_2 : t_i_431_import_BUZM_base
    {
        protected override string symbol => "0010_811_2";
    }


}
