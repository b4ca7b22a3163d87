/*
 * Reads the geometry of one drawing entity through the any-entity coordinates reader and checks
 * that it comes back as a MultiPolygon with two parts, inside a transaction opened in Initialize.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.tests
{
    class t_shp_featureFrom_block : T_TestCase
    {
        public override ErrorStatus Initialize()
        {
            startTransaction();
            return ErrorStatus.OK;
        }

        public override void Evaluate()
        {
            ObjectId id = new ZWObjectId("1167", tr).Id;
            TORSATOR.Model.Geometry.services.IZWGeometryReader reader = new TORSATOR.Model.Geometry.services.AnyEntityCoordinatesReader(id, tr);

            IGeometry entity = reader.Geometry();

            tr.Commit();

            // The as cast gives null for any other geometry type; NotNull catches that before
            // Count is read.
            var gm = entity as MultiPolygon;

            ZWAssert.NotNull(gm);

            // Count is the number of polygons in the collection, so the entity has to yield
            // exactly two parts.
            ZWAssert.Equals(gm.Count, 2);
        }
    }
}
