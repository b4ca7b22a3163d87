/*
 * Checks the entity drawn by the inherited setup. Its coordinate count must match the first part's
 * vertex count, and its first point must lie within 0.0001 of the first two values of
 * part.Vertices, read as X and Y with Z set to 0.
 */
using ZWTests;

namespace TORSATOR.SHP.Import.tests
{
    class t_i_377_import_BUIN_L_0010_133_2_readCoordinates : t_i_377_import_BUIN_L_0010_133_2
    {
        protected override void assert()
        {
            var gmlEntity = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            var coordinates = gmlEntity.Coordinates;

            var part = shape.Range.Parts[0];
            ZWAssert.Equals(coordinates.Count, part.NumVertices);
            ZWAssert.True(coordinates[0].DistanceTo(new ZwSoft.ZwCAD.Geometry.Point3d(part.Vertices[0], part.Vertices[1], 0)) < 0.0001);
        }
    }
}
