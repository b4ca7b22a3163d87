/*
 * Imports only the first feature whose KOD10K value is 0010_627, using the shapefile and line
 * drawer factory inherited from its parent. It draws the first part, appends the attributes and
 * checks for an initialized GML entity.
 */
using System;

using DotSpatial.Data;

using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUUO_L_0010_627 : t_i_377_import_BUUO
    {
        public override void Evaluate()
        {
            // The concatenation yields [KOD10K] IN('0010_627'), and the first match is used.
            var features = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            var feature = features[0];
            var shape = feature.ToShape();

            var factory = drawersFactory;
            // Only the first part of the shape is drawn.
            var part = shape.Range.Parts[0];
            var drawer = factory.CreateDrawer(part, shape);
            drawer.Draw();

            var populator = new ShpDataAppender(drawer.Drawn, tr);
            populator.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
            ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
        }

        private string symbol => "0010_627";
    }
}
