/*
 * Tests the polygon import of one building layer in three ways. The first draws every feature with
 * a progress bar and rethrows on error. The second draws the first feature of each distinct code
 * and prints errors instead of failing. The third checks single codes through small subclasses.
 * All share one shapefile, the polygon kind, and the cached shapefile and factory from the common
 * base.
 */
using DotSpatial.Data;
using System.Collections.Generic;
using ZWLibrary;

namespace TORSATOR.SHP.Import.tests
{
    internal abstract class t_i_431_import_BUBD_base : t_i_431_import_base
    {

        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUBD\PL.PZGiK.283.BDOT10k.1261__OT_BUBD_A.shx";

        protected override FeatureType FeatureType => FeatureType.Polygon;

        /// <summary>
        /// Settable label for the progress bar shown by the full import.
        /// </summary>
        internal string ProgressLabel { get; set; } = "BUBD";
    }

    internal class t_i_431_import_BUBD : t_i_431_import_BUBD_base
    {

        public override void Evaluate()
        {
            IFeatureList features = sf.Features;
            // The bar is sized by feature count and advanced once per feature, not per part.
            var progress = new ProgressBar(ProgressLabel, features.Count);
            // The column set is read once and reused for every append in the loop.
            var cols = sf.DataTable.Columns;
            AllDrawersFactory dFactory = drawersFactory;
            foreach (IFeature f in features)
            {
                var shape = f.ToShape();

                foreach (var part in shape.Range.Parts)
                {
                    // On any failure the feature's attributes are printed and the exception is
                    // rethrown with throw;, which keeps its stack trace, so the failing row is
                    // visible while the test still fails.
                    try
                    {
                        SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                        if (drawer == null) continue;
                        drawer.Draw();
                        var app = new ShpDataAppender(drawer.Drawn, tr);
                        app.AppendData(sf.Name, cols, shape.Attributes);

                        ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized()
                            );
                    }
                    catch (System.Exception)
                    {
                        Print(shape.Attributes.ToString());
                        throw;
                    }
                }
                progress.Step();
            }
            progress.Stop();
        }
    }

    internal class t_i_431_import_BUBD_eachCodeOnce : t_i_431_import_BUBD_base
    {
        public override void Evaluate()
        {
            // Codes yields each distinct KOD10K value once, in table order. A null cell comes back
            // as an empty string and is skipped below.
            List<string> symbols = Codes;
            foreach (string symbol in symbols)
            {
                if (string.IsNullOrEmpty(symbol) == true) continue;
                // Any failure for a code, such as an empty selection or a null drawer, is caught
                // and printed, and the loop moves on to the next code.
                try
                {


                    // Single quotes are doubled so that a code containing one still forms a valid
                    // string literal in the filter.
                    List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('{symbol.Replace("'", "''")}')");

                    IFeature f = allFeatures[0];
                    var shape = f.ToShape();

                    var part = shape.Range.Parts[0];
                    SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);
                    drawer.Draw();
                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

                    // The code is printed only after its draw and append succeeded, so printed
                    // codes mark the ones that worked.
                    Print($"\n.{symbol}");
                }
                catch (System.Exception ex)
                {

                    Print(ex.ToString());
                }
            }
        }
    }


    /// <summary>
    /// Each subclass supplies one code. The first feature with it has its first part drawn and
    /// given attributes, and the only check is that nothing throws.
    /// </summary>
    internal abstract class t_i_431_import_BUBD_item_base : t_i_431_import_BUBD_base
    {
        protected abstract string symbol { get; }

        public override void Evaluate()
        {
            List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('{symbol}')");

            IFeature f = allFeatures[0];
            var shape = f.ToShape();


            var part = shape.Range.Parts[0];
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);
            drawer.Draw();
            var app = new ShpDataAppender(drawer.Drawn, tr);
            app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
        }
    }

    internal class t_i_431_import_BUBD_0010_327_2 : t_i_431_import_BUBD_item_base
    {
        protected override string symbol => "0010_327_2";
    }
    internal class t_i_431_import_BUBD_0010_328_1 : t_i_431_import_BUBD_item_base
    {
        protected override string symbol => "0010_328_1";
    }
    internal class t_i_431_import_BUBD_0010_329_1 : t_i_431_import_BUBD_item_base
    {
        protected override string symbol => "0010_329_1";
    }
    internal class t_i_431_import_BUBD_0010_329_2 : t_i_431_import_BUBD_item_base
    {
        protected override string symbol => "0010_329_2";
    }
}
