/*
 * Imports every feature of the shapefile set in the BUSP area base. Each part with a drawer is
 * drawn and given the feature's attribute row, and must then form an initialized GML entity.
 */
using DotSpatial.Data;

using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUSP_A : t_i_377_import_BUSP_A_base
    {
        public override void Evaluate()
        {
            var features = sf.Features;
            foreach (var feature in features)
            {
                var shape = feature.ToShape();

                // Taken once per feature; the base property builds a new factory and re-reads the
                // configs on each access.
                var factory = drawersFactory;
                foreach (var part in shape.Range.Parts)
                {
                    var drawer = factory.CreateDrawer(part, shape);
                    // A part with no drawer is skipped without an assertion.
                    if (drawer == null)
                        continue;
                    drawer.Draw();

                    var populator = new ShpDataAppender(drawer.Drawn, tr);
                    populator.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
                    ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
            }
        }
    }
}
