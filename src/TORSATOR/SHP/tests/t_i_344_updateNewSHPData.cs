/*
 * Writes a value into the "przeznaczenie" attribute of one entity, then reads it back through a
 * second wrapper from the same factory and transaction and asserts that the text matches.
 */
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.tests
{
    class t_i_344_updateNewSHPData : T_TestCase
    {
        ObjectId id;

        public override ErrorStatus Initialize()
        {
            startTransaction();
            id = new ZWLibrary.ZWObjectId("356").Id;
            return ErrorStatus.OK;
        }

        public override void Evaluate()
        {
            var entity = ShpEntityFactory.Create(id, tr);
            entity.Update("przeznaczenie", "t_i_344_updateNewSHPData");

            // A second Create call builds a new wrapper, so the check does not reuse the object
            // that made the update.
            var entity2 = ShpEntityFactory.Create(id, tr);
            var data = entity2.Data;

            ZWAssert.NotNull(data["przeznaczenie"]);
            ZWAssert.Equals("t_i_344_updateNewSHPData", data["przeznaczenie"].ToString());
        }

        public override ErrorStatus Finalize()
        {
            // Committing keeps the written value in the drawing after the test ends.
            tr.Commit();
            return base.Finalize();
        }
    }
}
