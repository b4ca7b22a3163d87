/*
 * Draws the first part of the first line feature carrying one code and appends its attributes. It
 * then asserts that the entity built by ShpEntityFactory is initialised and holds data. The code
 * property is virtual, so a subclass can run the same steps against another code.
 */
using DotSpatial.Data;
using TORSATOR.SHP;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.model;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_431_import_SWRM_0010_606 : t_i_431_import_base
    {
        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_SWRM\\PL.PZGiK.283.BDOT10k.1261__OT_SWRM_L.shx"; }
        }
        public override void Evaluate()
        {
            var features = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            IFeature target = features[0];
            Shape shape = target.ToShape();
            PartRange part = shape.Range.Parts[0];
            // Uses the inherited factory unchanged. No config.ini is loaded into TypesConfigs.
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);

            drawer.Draw();
            ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);

            appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
            ShpEntity newEntity = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            ZWAssert.True(newEntity.IsInitialized());
            ZWAssert.NotNull(newEntity.Data);
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Line; }
        }

        /// <summary>
        /// Virtual, so a derived test can replace the code while keeping Evaluate.
        /// </summary>
        protected virtual string symbol
        {
            get { return "0010_606"; }
        }
    }
}
