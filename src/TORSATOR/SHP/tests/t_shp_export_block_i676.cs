/*
 * Exports two drawing entities to a shapefile in chain selection mode and asserts that the
 * exporter reports an error status. Initialize opens the transaction, and Evaluate uses it to find
 * the entities, hands it to the exporter and commits it after Run.
 */
using System.IO;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using DotSpatial.Projections;

namespace TORSATOR.SHP.tests
{
    class t_shp_export_block_i676 : T_TestCase
    {
        public override ErrorStatus Initialize()
        {
            startTransaction();
            return ErrorStatus.OK;
        }

        public override void Evaluate()
        {

            ObjectIdCollection collection = new ObjectIdCollection();
            collection.Add(new ZWObjectId("1167", tr).Id);
            collection.Add(new ZWObjectId("E2F", tr).Id);

            // The exporter gets the same transaction that was used to resolve both ObjectIds.
            ZWSHP_Exporter exporter = new ZWSHP_Exporter(collection, options, tr);
            var status = exporter.Run();

            tr.Commit();

            // The status is checked after Commit, so committing does not depend on the outcome of
            // the assertion.
            ZWAssert.Error(status);
        }

        /// <summary>
        /// Every read of this property builds a new options object, with the current and target
        /// projections taken from the same EPSG code.
        /// </summary>
        GIS.Gis_Export_options options {
            get {
                return new GIS.Gis_Export_options() {
                    Path = @"b:\NortaVel\2026\SP1\development\#676 eksport SHP\result\t_shp_export_block_i676.shp",
                    CurentProjection = ProjectionInfo.FromEpsgCode(2179),
                    Mode = GIS.Gis_Export_options.SelectionMode.Chain,
                    TargetProjection = ProjectionInfo.FromEpsgCode(2179),
                };
            }
        }
    }
}
