/*
 * Reads the attribute data attached to one drawing entity and checks that its "przeznaczenie"
 * value is not empty. Initialize opens a transaction and gets the ObjectId, Evaluate uses both,
 * and Finalize commits.
 */
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.tests
{
    class t_i_344_read_AttachedData : T_TestCase
    {
        ObjectId id;

        public override ErrorStatus Initialize()
        {
            startTransaction();
            // The entity is picked by the string given to ZWObjectId, so it must exist in the open
            // drawing.
            id = new ZWLibrary.ZWObjectId("356").Id;
            return ErrorStatus.OK;
        }

        public override void Evaluate()
        {
            var entity = ShpEntityFactory.Create(id, tr);
            var data = entity.Data;
            ZWAssert.False(string.IsNullOrEmpty(data["przeznaczenie"].ToString()));
        }

        public override ErrorStatus Finalize()
        {
            // Commit runs before base.Finalize so the transaction started in Initialize is closed
            // first.
            tr.Commit();
            return base.Finalize();
        }
    }
}
