/*
 * Draws the first part of the first line feature with code 0010_446 and appends its attributes. It
 * makes no assertion, so it passes as long as selection, drawing and appending throw nothing.
 */
using DotSpatial.Data;
using TORSATOR.SHP;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_431_import_SULN_L_0010_446 : t_i_431_import_base
    {
        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_SULN\\PL.PZGiK.283.BDOT10k.1261__OT_SULN_L.shx"; }
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Line; }
        }

        public override void Evaluate()
        {
            var features = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            IFeature target = features[0];
            Shape shape = target.ToShape();
            PartRange part = shape.Range.Parts[0];
            // The inherited factory is used as is. drawersFactory is not overridden, so no
            // config.ini is loaded here.
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);

            drawer.Draw();
            ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);

            appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
        }

        protected string symbol
        {
            get { return "0010_446"; }
        }
    }
}
