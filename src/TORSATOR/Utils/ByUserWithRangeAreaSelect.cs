/*
 * Lets the user pick a rectangular area while the allowed data range is shown in the drawing.
 * Select draws a closed frame and a half-transparent solid hatch over Range and commits them, asks
 * for a first point and an opposite corner, then erases both preview entities in a second
 * transaction. The picked box is kept and returned by Selected, which gives null if either pick
 * fails and null before Select has run.
 */
using Library;
using System;
using System.Collections.Generic;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Interop.Common;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace TORSATOR.Utils
{
    public class ByUserWithRangeAreaSelect:Library.UserInput.IAreaSelector
    {
        public BBox Range;
        private Logger _log;
        private string _prompt1, _prompt2;
        Polyline frame;
        Hatch hatch;
        Transaction _tr;
        int color;
        BBox _result;
        public ByUserWithRangeAreaSelect(string prompt1
            , string prompt2
            , ref Logger log
            , BBox dataRange)
        {
            _prompt1 = prompt1;
            _prompt2 = prompt2;
            _log = log;
            // An invalid range is only logged; it is still stored and drawn.
            if (!BBox.IsValid(dataRange))
                _log.Print("invalid dataRange ");
            color = 150;
            Range = dataRange;
        }
        public BBox Selected()
        {
            return _result;
        }
        public void Select()
        {
            Draw();
            _result = ask();
            CleanUp();
        }


        private void Draw()
        {
            var db = Application.DocumentManager.MdiActiveDocument.Database;

            // _tr is shared with DrawPolyline and DrawHatch, which add entities through it; the
            // frame must be drawn first because the hatch loop is built from its ObjectId.
            using (var tr = _tr = db.TransactionManager.StartTransaction())
            {
                DrawPolyline();
                DrawHatch();
                _tr.Commit();

            }
        }
        void DrawPolyline()
        {
            List<Point2d> points = new List<Point2d>();
            // Corners go counter-clockwise from Range.Min; for min (0,0) and max (100,50) they are
            // (0,0), (100,0), (100,50), (0,50).
            points.Add(new Point2d(Range.Min.X, Range.Min.Y));
            points.Add(new Point2d(Range.Max.X, Range.Min.Y));
            points.Add(new Point2d(Range.Max.X, Range.Max.Y));
            points.Add(new Point2d(Range.Min.X, Range.Max.Y));
            frame = new Polyline();
            var es = ZWDrawer.AddPolyline(points, _tr, ref frame);
            frame.ColorIndex = color;
            frame.Closed = true;
        }
        void DrawHatch()
        {
            hatch = new Hatch();
            hatch.SetDatabaseDefaults();
            hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            hatch.Associative = true;

            ZWDrawer.Add(hatch, _tr);
            ObjectIdCollection ids = new ObjectIdCollection();
            ids.Add(frame.ObjectId);
            hatch.AppendLoop(HatchLoopTypes.Outermost, ids);
            hatch.EvaluateHatch(true);
            hatch.Transparency = new Transparency(50);
            hatch.ColorIndex = color;
        }
        void CleanUp()
        {
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // Entities are reopened by ObjectId in a new transaction because the one used in
                // Draw has already been committed and disposed.
                var ent = tr.GetObject(frame.ObjectId, OpenMode.ForWrite) as Entity;
                ent.Erase();

                ent = tr.GetObject(hatch.ObjectId, OpenMode.ForWrite) as Entity;
                ent.Erase();

                tr.Commit();
            }
        }
        protected virtual BBox ask()
        {
            PointSelector ps = new PointSelector(_prompt1);
            ErrorStatus es = ps.Evaluate();
            if (es != ErrorStatus.OK)
            {
                // Returning null here leaves Selected null, which callers test to detect a
                // cancelled pick.
                Log("Point 1 not selected!");
                return null;
            }
            else
                Log("Point 1 selected: " + ps.Selected);
            CornerSelector cs = new CornerSelector(_prompt2, ps.Selected);
            es = cs.Evaluate();
            if (es != ErrorStatus.OK)
            {
                Log("Point 2 not selected!");
                return null;
            }
            else
                Log("Point 2 selected: " + cs.Selected);
            // Building extents from both picks makes the result independent of pick order: (10,20)
            // then (5,30) gives min (5,20) and max (10,30).
            Extents3d ex = new Extents3d(ps.Selected, ps.Selected);
            ex.AddPoint(cs.Selected);
            return ex.ToBBox();
        }
        void Log(string v)
        {
            _log.Print(v);
        }
    }
}
