/*
 * Provides four reusable Evaluate bodies over the cached shapefile and factory of the common base.
 * Subclasses pick one by inheritance and supply a path, a FeatureType and, for two of them, a
 * code. They differ in scope: the first part of the first feature with one code, every part of
 * every feature, one drawer per whole shape, or every part of features with one code. The first
 * three store attributes through saveData on each id in drawer.Items, and the last through a
 * ShpDataAppender on Drawn.
 */
using DotSpatial.Data;
using System.Collections.Generic;
using System.Linq;

namespace TORSATOR.SHP.Import.tests
{
    abstract class t_i_431_importSymbol_base : t_i_431_import_base
    {

        /// <summary>
        /// The KOD10K value to select; it is placed between quotes in the filter text as given.
        /// </summary>
        protected abstract string symbol { get; }

        public override void Evaluate()
        {
            List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('{symbol}')");

            // First throws when no feature has the code, and again on Parts for a shape without
            // parts; either way the test fails.
            IFeature f =  allFeatures.First();
            var shape = f.ToShape();
            AllDrawersFactory dFactory = drawersFactory;
            var part = shape.Range.Parts.First();
            // Unlike the loops below there is no null check, so an unmatched code makes Draw
            // throw.
            SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
            
            drawer.Draw();

            // Append data
            saveData(shape, drawer.Items);

            // This base checks initialization through ShpEntity, while the other three use
            // GML_Entity.
            ZWTests.ZWAssert.True(new ShpEntity(drawer.Drawn.ObjectId,tr).IsInitialized());
        }
    }

    /// <summary>
    /// Draws every part of every feature with a single factory built before the loop. Parts the
    /// factory returns null for are skipped.
    /// </summary>
    abstract class t_i_431_import_AllSymbols_base : t_i_431_import_base
    {
        public override void Evaluate()
        {
            AllDrawersFactory dFactory = drawersFactory;
            IFeatureList features = sf.Features;
            foreach (IFeature f in features)
            {
                var shape = f.ToShape();
                foreach (var part in shape.Range.Parts)
                {
                    SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                    if (drawer == null) continue;
                    drawer.Draw();

                    // Append data
                    saveData(shape, drawer.Items);

                    ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized()
                    );
                }

            }
        }
    }

    abstract class t_i_431_import_ByShapes_base : t_i_431_import_base
    {
        public override void Evaluate()
        {
            AllDrawersFactory dFactory = drawersFactory;
            IFeatureList features = sf.Features;
            foreach (IFeature f in features)
            {
                var shape = f.ToShape();

                // The shape-only overload asks for one drawer per feature, so a multipart feature
                // yields at most one drawn result.
                SHP_Drawer drawer = dFactory.CreateDrawer(shape);
                if (drawer == null) continue;
                drawer.Draw();
                // Append data
                saveData(shape, drawer.Items);



                ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized()
                );
            }
        }
    }

    /// <summary>
    /// Like the all-symbols loop, but limited to features whose KOD10K matches symbol, and
    /// attributes go to Drawn directly rather than through saveData.
    /// </summary>
    abstract class t_i_431_import_SymbolsByCode_base : t_i_431_import_base
    {
        protected abstract string symbol { get; }
        public override void Evaluate()
        {
            AllDrawersFactory dFactory = drawersFactory;
            // An empty selection runs no iterations, so a code with no features passes without any
            // assertion.
            List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('{symbol}')");
            for (int i = 0; i < allFeatures.Count; i++)
            {
                IFeature f = allFeatures[i];
                var shape = f.ToShape();


                foreach (var part in shape.Range.Parts)
                {

                    SHP_Drawer drawer = dFactory.CreateDrawer(part, shape);
                    if (drawer == null)
                    {
                        continue;
                    }

                    drawer.Draw();

                    var app = new ShpDataAppender(drawer.Drawn, tr);
                    app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

                    ZWTests.ZWAssert.True(new GML_Entity(drawer.Drawn.ObjectId).IsInitialized());
                }
            }
        }
    }
}
