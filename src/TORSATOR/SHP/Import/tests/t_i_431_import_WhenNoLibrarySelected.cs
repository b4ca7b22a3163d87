/*
 * Checks the import path with no symbol library chosen: LibraryPath is overridden to an empty
 * string. The first line feature with code 0010_808 is drawn and its attributes appended. A
 * ShpEntity built directly from the drawn id must then report itself initialised. The linear
 * factory falls back to a plain polyline whenever its symbols folder is empty.
 */
using System.Linq;
using DotSpatial.Data;
using TORSATOR.SHP.Drawers.Components;
using TORSATOR.SHP.model;
using TORSATOR.SHP.services;
using Library;
using ZWLibrary;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWTests;
using TORSATOR.SHP.Drawers.BDOT10k;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_431_import_WhenNoLibrarySelected : t_i_431_import_base
    {
        protected string symbol
        {
            get { return "0010_808"; }
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Line; }
        }

        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_BUZM\\PL.PZGiK.283.BDOT10k.1261__OT_BUZM_L.shx"; }
        }
        /// <summary>
        /// The empty string stands for "no library selected" for every member of the base that
        /// reads LibraryPath.
        /// </summary>
        protected override string LibraryPath
        {
            get { return ""; }
        }

        public override void Evaluate()
        {
            var features = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            // First() throws when no feature has this code, so the layer must contain one.
            IFeature target = features.First();
            Shape shape = target.ToShape();
            SHP_Drawer drawer = drawersFactory.CreateDrawer(shape.Range.Parts.First(), shape);
            drawer.Draw();
            ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);
            appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
            ZWAssert.True(new ShpEntity(drawer.Drawn.ObjectId, tr).IsInitialized());
        }
    }
}
