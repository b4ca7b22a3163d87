using System.Linq;
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Draw SHP_Part as polylines offset from the axis
    /// by each polyline contained in format block
    /// </summary>
    class SHP_Contours_AsInBlock : SHP_FormatedPolyLineDrawer
    {
        internal SHP_Contours_AsInBlock(PartRange part, BlockTableRecord format, ref BlockTableRecord space, BlockReference drawnReference, ref Transaction tr) : base(part, format, ref space, ref tr)
        {
            Drawn = drawnReference;
        }

        /// <summary>
        /// Draws a clone of the axis per each polyline of format in draw order,
        /// falls back to base drawing when nothing drawn
        /// </summary>
        public override void Draw()
        {
            // Without a format block the plain base drawing is used.
            if (shpformat == null)
            {
                base.Draw();
                return;
            }

            drawAxis();

            DrawOrderTable drawOrder = tr.GetObject(shpformat.DrawOrderTableId, OpenMode.ForRead) as DrawOrderTable;
            // Polylines are processed in the format's draw order, so the first usable one becomes
            // Drawn.
            ObjectIdCollection ordered = drawOrder.GetFullDrawOrder(1);
            foreach (ObjectId oid in ordered)
            {
                // The class is tested on the ObjectId before opening, so non-polylines are never
                // opened.
                if (!oid.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline))))
                    continue;

                Polyline px = tr.GetObject(oid, OpenMode.ForRead) as Polyline;
                if (px == null)
                    continue;

                Polyline clone = createClone(px);
                if (clone == null)
                    continue;

                // A reference passed to the constructor keeps priority; otherwise the first clone
                // becomes Drawn.
                if (Drawn == null)
                    Drawn = clone;
                AllDrawns.Add(clone.ObjectId);
            }

            // Falls back only when no polyline produced a clone.
            if (AllDrawns.Count == 0)
                base.Draw();
        }

        /// <summary>
        /// Draws hidden axis unless format holds a single entity
        /// </summary>
        private void drawAxis()
        {
            // A format holding a single entity gets no hidden axis.
            if (shpformat.Cast<ObjectId>().Count() == 1)
                return;

            Polyline axis = sketch();
            SHP_HiddenAxis hidden = new SHP_HiddenAxis(axis, tr);
            hidden.Format();
        }

        /// <summary>
        /// Sketches the axis, formats it by px and offsets it
        /// </summary>
        protected virtual Polyline createClone(Polyline px)
        {
            Polyline clone = sketch();
            Format(clone, px);

            double distance = OffsetDistance(px);
            // Offsets under 0.01 leave the clone on the axis.
            if (distance < 0.01)
                return clone;

            try
            {
                // The sign comes from the format polyline, e.g. start Y -2.5 gives distance 2.5
                // and offset -2.5.
                DBObjectCollection offsets = clone.GetOffsetCurves(distance * offsetDirectrion(px));
                if (offsets.Count == 0)
                    return clone;

                // The clone is erased only after an offset exists; only the first offset curve is
                // used.
                clone.Erase();
                Polyline offset = offsets[0] as Polyline;
                Add(offset);
                return offset;
            }
            catch (System.Exception)
            {
                // If offsetting throws, the un-offset clone is kept.
                return clone;
            }
        }

        /// <summary>
        /// Offset magnitude is the distance of format polyline start from X axis
        /// </summary>
        protected virtual double OffsetDistance(Polyline px)
        {
            return System.Math.Abs(px.StartPoint.Y);
        }

        /// <summary>
        /// Offset side by format polyline start above or below X axis
        /// </summary>
        protected virtual double offsetDirectrion(Polyline px)
        {
            return px.StartPoint.Y > 0 ? 1 : -1;
        }
    }
}
