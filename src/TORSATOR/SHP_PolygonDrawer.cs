/*
 * Reuses the line drawer's polyline and marks it closed, so a segment joins the last vertex back
 * to the first without repeating it.
 */
namespace TORSATOR
{
    using DotSpatial.Data;

    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.EditorInput;
    using ZwSoft.ZwCAD.Geometry;

    internal class SHP_PolygonDrawer : SHP_LineDrawer
    {
        public SHP_PolygonDrawer(PartRange part) : base(part)
        {
        }

        public override void Draw()
        {
            base.Draw();
            (Drawn as Polyline).Closed = true;
        }
    }
}
