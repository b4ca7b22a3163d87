/*
 * Imports every polygon of one layer, drawing each part through the factory and attaching the
 * feature's attributes to the result. Each part runs in its own try block. Any exception thrown
 * while creating, drawing, appending or asserting is caught, the feature's attributes are printed,
 * and the loop moves on to the next part.
 */
using System;
using System.Linq;
using DotSpatial.Data;
using TORSATOR.SHP;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.model;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_431_import_PTWZ_eWasErasedError : t_i_431_import_base
    {
        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_PTWZ\\PL.PZGiK.283.BDOT10k.1261__OT_PTWZ_A.shx"; }
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Polygon; }
        } 

        public override void Evaluate()
        {
            var features = sf.Features;
            // The bar's total is the feature count, while Step is called once per part that
            // reaches it.
            var progress = new ZWLibrary.ProgressBar(ProgressLabel, features.Count);
            var columns = sf.DataTable.Columns;
            var factory = drawersFactory;
            foreach (IFeature feature in features)
            {
                Shape shape = feature.ToShape();
                foreach (var part in shape.Range.Parts)
                {
                    try
                    {
                        SHP_Drawer drawer = factory.CreateDrawer(part, shape);

                        if (drawer == null)
                            continue;
                        drawer.Draw();

                        ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);

                        appender.AppendData(sf.Name, columns, shape.Attributes);
                        // Step comes after appending, so a part that throws earlier does not
                        // advance the bar.
                        progress.Step();
                        ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                    }
                    catch (Exception)
                    {
                        // Only the attributes' ToString output is printed. The exception object
                        // itself is discarded.
                        Print(shape.Attributes.ToString());
                    }
                }
            }
            progress.Stop();
        }
        /// <summary>
        /// Label shown on the progress bar. It defaults to PTWZ and is settable within the
        /// assembly.
        /// </summary>
        internal string ProgressLabel { get; set; } = "PTWZ";
    }
}
