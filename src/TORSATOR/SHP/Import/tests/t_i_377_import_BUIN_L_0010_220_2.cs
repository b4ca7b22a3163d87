/*
 * Draws symbol 0010_220_2 from the inherited config. It then checks the drawn entity's coordinate
 * count and first point against the shape's first part.
 */
using DotSpatial.Data;

using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUIN_L_0010_220_2 : t_i_377_import_BUIN_L_draw_item
    {
        public override void Evaluate()
        {
            // The checks below run only once this call has returned.
            draw(cfg_0010_220_2);

            var part = shape.Range.Parts[0];
            var gmlEntity = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            var coordinates = gmlEntity.Coordinates;
            ZWAssert.Equals(coordinates.Count, part.NumVertices);
            // For example, a first point at (100.00005, 50.0, 0) passes against Vertices starting
            // 100.0, 50.0, since the distance is 0.00005.
            ZWAssert.True(coordinates[0].DistanceTo(new ZwSoft.ZwCAD.Geometry.Point3d(part.Vertices[0], part.Vertices[1], 0)) < 0.0001);
        }

        /// <summary>
        /// Depends on shape already being set.
        /// </summary>
        protected override SHP_Drawer createDrawer()
        {
            var part = shape.Range.Parts[0];
            return drawersFactory.CreateDrawer(part, shape);
        }

        protected override string symbol => "0010_220_2";
    }
}
