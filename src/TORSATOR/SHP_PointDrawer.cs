/*
 * Builds a single ZwCAD point entity from a shapefile part and exposes it through Drawn, with Z
 * set to zero.
 */
namespace TORSATOR { 
    using System.Linq;

    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.EditorInput;
    using ZwSoft.ZwCAD.Geometry;
    using DotSpatial.Data;

    internal class SHP_PointDrawer : SHP_Drawer
    {
        public SHP_PointDrawer(PartRange part) : base(part)
        {
        }

        public override void Draw()
        {
            DBPoint point = new DBPoint();           

            point.SetDatabaseDefaults();           
            // Each finite vertex overwrites the position, so the last finite vertex is the one
            // kept; vertices with an infinite X or Y are skipped.
            for (int i = 0; i < _part.NumVertices; i++)
            {
                Vertex v = _part.ElementAt(i);
                if (double.IsInfinity(v.X) || double.IsInfinity(v.Y)) continue;
                    point.Position = new Point3d(v.X, v.Y, 0);
                Drawn = point;
                
            }
        }
    }
}
