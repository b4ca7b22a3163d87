/*
 * Imports every feature of the BUTR point shapefile in the same draw, append and assert loop as
 * the line test. Only the shapefile path and the point feature type, both overridden here, differ
 * from it.
 */
using System;

using DotSpatial.Data;

using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUTR_P : t_i_377_import_BUTR_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUTR\PL.PZGiK.283.BDOT10k.1261__OT_BUTR_P.shx";
        public override void Evaluate()
        {
            var features = sf.Features;
            foreach (var feature in features)
            {
                var shape = feature.ToShape();

                // Taken once per feature and shared by all of that feature's parts.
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
        /// <summary>
        /// Overrides the base's feature type with Point, where the line test overrides it with
        /// Line.
        /// </summary>
        protected override FeatureType FeatureType => FeatureType.Point;
    }
}
