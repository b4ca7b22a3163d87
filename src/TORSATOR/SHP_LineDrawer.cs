/*
 * Turns one shapefile part into an unsaved ZwCAD lightweight polyline. It reads the part's
 * vertices in order and stores the result in Drawn.
 */
namespace TORSATOR
{
    using System.Linq;
    using DotSpatial.Data;

    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.EditorInput;
    using ZwSoft.ZwCAD.Geometry;

    internal class SHP_LineDrawer : SHP_Drawer
    {
        public SHP_LineDrawer(PartRange part) : base(part)
        { }

        public override void Draw()
        {
            Polyline polyline = new Polyline();           
            for(int i = 0; i < _part.NumVertices; i++)
            {
                Vertex v = _part.ElementAt(i);
                // Index i appends at the end, and zero bulge and widths keep each segment straight
                // and unwidened.
                polyline.AddVertexAt(i, new Point2d(v.X, v.Y), 0,0,0);
            }
            Drawn = polyline;
        }       
    }
}
