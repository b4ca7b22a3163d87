/*
 * Draws every part of every feature in one layer's point file and checks each result through
 * GML_Entity. It also checks single codes from the same layer's area file through the shared
 * single-symbol Evaluate.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_BUZT_P : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUZT\PL.PZGiK.283.BDOT10k.1261__OT_BUZT_P.shx";

        public override void Evaluate()
        {

            IFeatureList features = sf.Features;
            foreach (IFeature f in features)
            {
                var shape = f.ToShape();
                foreach (var part in shape.Range.Parts)
                {
                    // drawersFactory is read once per part here, so each part is drawn by a newly
                    // built factory.
                    SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);
                    if (drawer == null) continue;
                    drawer.Draw();
                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

                    ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized()
                    );
                }
                
            }
        }

        protected override FeatureType FeatureType => FeatureType.Point;
    }


    /// <summary>
    /// Uses the layer's area file with the polygon kind, whereas the point class above uses a
    /// different file and kind.
    /// </summary>
    abstract class t_i_431_import_BUZT_symbol_base : t_i_431_importSymbol_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUZT\PL.PZGiK.283.BDOT10k.1261__OT_BUZT_A.shx";


        protected override FeatureType FeatureType => FeatureType.Polygon;
    }

    internal class t_i_431_import_BUZT_0010_414_1 : t_i_431_import_BUZT_symbol_base
    {
        protected override string symbol => "0010_414_1";
    }
    internal class t_i_431_import_BUZT_0010_431_1 : t_i_431_import_BUZT_symbol_base
    {
        protected override string symbol => "0010_431_1";
    }

}
