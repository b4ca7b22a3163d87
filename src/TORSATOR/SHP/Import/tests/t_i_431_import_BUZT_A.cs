/*
 * Imports every feature of a polygon shapefile into the drawing and checks each drawn part.
 * Evaluate walks the inherited sf.Features and turns each feature into a Shape. For each part it
 * asks the inherited drawersFactory for a drawer, draws it, and appends the feature's attributes
 * to the drawn object within transaction tr. It then asserts that a GML_Entity built from the
 * drawn ObjectId is initialized.
 */
using DotSpatial.Data;
using System.Linq;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_BUZT_A : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUZT\PL.PZGiK.283.BDOT10k.1261__OT_BUZT_A.shx";

        public override void Evaluate()
        {
            var featureList = sf.Features;
            // The bar's total is the feature count, so it steps once per feature whatever the
            // number of parts.
            var progressBar = new ProgressBar($"{nameof(t_i_431_import_BUZT_A)}", featureList.Count);
            foreach (var feat in featureList)
            {
                Shape? shape = feat.ToShape();
                AllDrawersFactory? factory = drawersFactory;

                foreach (var p in shape.Range.Parts)
                {
                    SHP_Drawer? drawer = factory.CreateDrawer(p, shape);
                    // A null drawer skips this part: nothing is drawn, appended or asserted for
                    // it.
                    if (drawer == null)
                        continue;

                    drawer.Draw();

                    // The appender takes drawer.Drawn, so it has to run after Draw.
                    var appender = new ShpDataAppender(drawer.Drawn, tr);
                    appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

                    ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
                progressBar.Step();
            }
            progressBar.Stop();
        }

        /// <summary>
        /// Returns the column's position in the shapefile's DataTable; DataColumnCollection.IndexOf
        /// gives -1 for a name it lacks.
        /// </summary>
        protected int IndexOf(string column)
        {
            var columns = sf.DataTable.Columns;
            return columns.IndexOf(column);
        }

        protected override FeatureType FeatureType => FeatureType.Polygon;
    }
}
