/*
 * Imports the single feature whose KOD10K equals 0010_726 and checks the entity built from it.
 * Evaluate selects by attribute, takes the first matching feature and its first part, and draws
 * that part. It appends the feature's attributes within tr, then asserts that
 * ShpEntityFactory.Create gives an initialized entity with non-null Data.
 */
using DotSpatial.Data;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_IOMK_A_0010_726 : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_OIMK\PL.PZGiK.283.BDOT10k.1261__OT_OIMK_A.shx";

        public override void Evaluate()
        {
            // With symbol 0010_726 the filter reads [KOD10K] IN('0010_726').
            var selectedList = sf.SelectByAttribute($"[KOD10K] IN('{symbol}')");
            // Indexing the first hit relies on at least one feature having that code; an empty
            // selection throws here.
            var feature = selectedList[0];
            Shape? shape = feature.ToShape();
            // Only the first part range is drawn, even if the shape has more.
            PartRange? part = shape.Range.Parts[0];
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);

            drawer.Draw();

            var appender = new ShpDataAppender(drawer.Drawn, tr);
            appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);

            var entity = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            ZWAssert.True(entity.IsInitialized());
            ZWAssert.NotNull(entity.Data);
        }

        protected string symbol => "0010_726";

        protected override FeatureType FeatureType => FeatureType.Polygon;
    }
}
