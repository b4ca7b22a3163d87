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
            var progress = new ZWLibrary.ProgressBar(ProgressLabel, features.Count);
            var dt = sf.DataTable.Columns;
            var drf = drawersFactory;
            foreach (IFeature feature in features)
            {
                Shape shape = feature.ToShape();
                foreach (var part in shape.Range.Parts)
                {
                    try
                    {
                        SHP_Drawer model = drf.CreateDrawer(part, shape);

                        if (model == null)
                            continue;
                        model.Draw();

                        ShpDataAppender appender = new ShpDataAppender(model.Drawn, tr);

                        appender.AppendData(sf.Name, dt, shape.Attributes);
                        progress.Step();
                        ZWAssert.True(new GML_Entity(model.Drawn.ObjectId).IsInitialized());
                    }
                    catch (Exception)
                    {
                        Print(shape.Attributes.ToString());
                    }
                }
            }
            progress.Stop();
        }
        internal string ProgressLabel { get; set; } = "PTWZ";
    }
}
