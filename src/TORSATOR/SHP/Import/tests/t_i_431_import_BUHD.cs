/*
 * Two checks on one building-area shapefile for a single code. The first is a plain
 * draw-and-append of the first matching feature. The second draws that feature's first part as a
 * polyline, computes its rotation, leaves a red marker line turned by that angle, and compares the
 * angle with an expected value.
 */
using DotSpatial.Data;
using System.Collections.Generic;
using TORSATOR.SHP.Drawers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Import.tests
{
    internal class t_i_431_import_BUHD_0010_617_1 : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUHD\PL.PZGiK.283.BDOT10k.1261__OT_BUHD_A.shx";

        protected override FeatureType FeatureType => FeatureType.Polygon;

        public override void Evaluate()
        {
            // Indexing [0] throws when no feature carries the code.
            List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('{symbol}')");

            IFeature f = allFeatures[0];
            var shape = f.ToShape();


            var part = shape.Range.Parts[0];
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);
            drawer.Draw();

            var app = new ShpDataAppender(drawer.Drawn, tr);
            app.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
        }

        protected string symbol => "0010_617_1";
    }

    internal class t_i_431_import_BUHD_0010_617_1_calculateAngle : t_i_431_import_base
    {
        public override string SHPPath => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\OT_BUHD\PL.PZGiK.283.BDOT10k.1261__OT_BUHD_A.shx";

        protected override FeatureType FeatureType => FeatureType.Line;

        public override void Evaluate()
        {
            List<IFeature> allFeatures = sf.SelectByAttribute($"[KOD10K] IN('0010_617_1')");

            IFeature f = allFeatures[0];
            var shape = f.ToShape();


            var part = shape.Range.Parts[0];
            var model = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            // The polygon drawer is built directly instead of through the factory, so configs and
            // FeatureType play no part in this draw.
            SHP_Drawer drawer = new SHP_PolygonDrawer(part, ref model,ref tr);
            drawer.Draw();

            var pline = drawer.Drawn as Polyline;
            Line line = null;
            // A unit line along +X starting at the polyline's start point; AddLine returns the
            // created line through the ref argument.
            ZWLibrary.ZWDrawer.AddLine(pline.StartPoint, pline.StartPoint + Vector3d.XAxis, tr, ref line, null);
            var calculator = new Drawers.LockRotationCalculator(pline, tr);
            var angle = calculator.CalRotation(); // in radians
            // Rotating about Z at the start point by the computed angle turns the marker to the
            // direction the calculator found. ColorIndex 1 makes the marker red.
            line.TransformBy(Matrix3d.Rotation(angle, Vector3d.ZAxis, pline.StartPoint));
            line.ColorIndex = 1;
            // The expected 2.6592 rad is about 152.4 degrees, and the result is accepted within
            // 0.01 rad of it.
            ZWTests.ZWAssert.Equals(angle, 2.6592, 0.01);

            
        }
    }

}
