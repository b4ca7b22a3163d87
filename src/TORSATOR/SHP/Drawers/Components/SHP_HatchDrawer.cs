/*
 * Builds a hatch inside a single polyline contour, taking its pattern and properties from a source
 * hatch. Draw creates the hatch and registers it through Add, sets the contour as its outermost
 * loop and evaluates it as SOLID. It then tries the source pattern, keeping SOLID and printing the
 * error if that fails. Next it puts the pattern origin at the contour's start point, copies the
 * source properties and brings the contour to the top of the draw order. For a non-SOLID pattern
 * with a configured FillWidth, the pattern is also drawn as wide polylines; any error in Draw is
 * printed, not thrown.
 */
using Library;
using System;
using System.Collections.Generic;
using ZWLibrary;
using ZWLibrary.Decorators;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    class SHP_HatchDrawer : SHP_Drawer
    {
        /// <summary>
        /// The hatch created by Draw and returned by Drawn; it stays null until Draw runs.
        /// </summary>
        private Hatch Fill;
        private Hatch origin;
        private ObjectId contour;

        public SHP_HatchDrawer(Hatch org, ObjectId contour, Config config, DotSpatial.Data.PartRange part,
            ref BlockTableRecord space, ref Transaction tr)
            : base(part, config, ref space, ref tr)
        {
            this.origin = org;
            this.contour = contour;
        }

        public override void Draw()
        {
            try
            {
                Fill = new Hatch();
                Add(Fill);

                ObjectIdCollection loopWays = new ObjectIdCollection { contour };
                Fill.AppendLoop(HatchLoopTypes.Outermost, loopWays);

                Fill.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                // The hatch is first evaluated as SOLID, so if the source pattern below throws,
                // the fill is left solid rather than unevaluated.
                Fill.EvaluateHatch(true);
                try
                {
                    Fill.SetHatchPattern(origin.PatternType, origin.PatternName);
                    Fill.EvaluateHatch(true);
                }
                catch (Exception patternError)
                {
                    ZWPrinter.Print(patternError);
                }

                // The contour must be a Polyline; for any other entity the cast yields null, the
                // property access throws, and the outer handler prints the error. This local point
                // shadows the field of the same name.
                Point3d origin = (tr.GetObject(contour, OpenMode.ForRead) as Polyline).StartPoint;
                Fill.Origin = origin.As2D();

                // this.origin is the source hatch field, not the point declared just above.
                format(Fill, this.origin);
                moveOriginAbove();

                if (needToExplodeHatch())
                    formatFillLines();
            }
            catch (Exception error)
            {
                ZWPrinter.Print(error);
            }
        }

        public override Entity Drawn => Fill;

        private void formatFillLines()
        {
            var entities = new DBObjectCollection();
            Fill.Explode(entities);

            var fillEnumerator = entities.GetEnumerator();
            var linesDrawn = new List<Polyline>();

            while (fillEnumerator.MoveNext())
            {
                var line = fillEnumerator.Current as Line;
                Polyline polyline;
                // Each exploded segment is redrawn in space as a two-vertex polyline, with
                // properties copied from the hatch.
                ZWDrawer.AddPolyline(line.StartPoint, line.EndPoint, tr, out polyline, space);
                PropertiesClone.Format(polyline, Fill);
                linesDrawn.Add(polyline);
            }

            double fillWeight = config.AsDouble("FillWidth");
            // A width of zero, a negative width or any value up to 0.0001 leaves the polylines at
            // their default width.
            if (fillWeight > 0.0001)
                linesDrawn.ForEach(l => l.ConstantWidth = fillWeight);
        }

        private bool needToExplodeHatch()
        {
            // A SOLID hatch is never exploded, whatever the width is.
            if (string.Compare(Fill.PatternName, "SOLID") == 0) return false;

            if (config == null) return false;
            if (config.AsDouble("FillWidth") > 0.0001) return true;

            return false;
        }

        public void moveOriginAbove()
        {
            // The contour is moved above everything else in the space's draw order, so it is drawn
            // on top of the hatch.
            var drawOrderTable = tr.GetObject(space.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
            ObjectIdCollection objToMove = new ObjectIdCollection();
            objToMove.Add(contour);
            drawOrderTable.MoveToTop(objToMove);
        }

        private void format(Hatch hatch, Hatch origin)
        {
            PropertiesClone.Format(hatch, origin);
        }
    }
}
