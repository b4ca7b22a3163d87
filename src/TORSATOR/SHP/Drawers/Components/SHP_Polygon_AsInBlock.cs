/*
 * Draws a part as a polyline formatted like a template polyline from a block. The template's start
 * point also sets an offset: its distance from the X axis is the offset distance, and its sign is
 * the side. The polygon variant closes the result.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    class SHP_Contour_AsInBlock : SHP_FormatedPolyLineDrawer
    {
        internal SHP_Contour_AsInBlock(PartRange part, BlockTableRecord format, ref BlockTableRecord space, ref Transaction tr) : base(part, format, ref space, ref tr)
        { }
        public override void Draw()
        {
            base.Draw();
        }
        /// <summary>
        /// A template starting at (0,−2) gives offset 2 and direction −1, so the sketch is replaced
        /// by its offset at −2. Below 0.01 no offset is made. An empty offset result or an
        /// exception keeps the unoffset sketch, and only the first offset curve is used.
        /// </summary>
        protected virtual Polyline createClone(Polyline px)
        {
            var sketch = this.sketch();
            Format(sketch, px);
            var offset = OffsetDistance(px);
            if (offset < 0.01) return sketch;

            try
            {
                var cln = sketch.GetOffsetCurves(offset * offsetDirectrion(px));
                if (cln.Count == 0) return sketch;
                sketch.Erase();
                var pln = cln[0] as Polyline;
                Add(pln);

                return pln;
            }
            catch (System.Exception)
            {
                return sketch;
            }
        }
        protected virtual double OffsetDistance(Polyline px)
        {
            return System.Math.Abs(px.StartPoint.Y);
        }
        protected virtual double offsetDirectrion(Polyline px)
        {
            return px.StartPoint.Y > 0 ? 1 : -1;
        }
    }

    class SHP_Polygon_AsInBlock : SHP_Contour_AsInBlock
    {
        public SHP_Polygon_AsInBlock(PartRange part, BlockTableRecord format, ref BlockTableRecord space, ref Transaction tr):base(part,format, ref space, ref tr)
        { }

        /// <summary>
        /// The closing is applied to whichever polyline the base returned, offset or not.
        /// </summary>
        protected override Polyline createClone(Polyline px)
        {
            var sketch = base.createClone(px);
            sketch.Closed = true;
            return sketch;
        }
    }
}
