/*
 * Test case that opens a transaction, filters shape entities by a table name, builds an entity set
 * from them and reads its table. The transaction is committed in Finalize.
 */
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.tests
{
	internal class t_i_602_ReadData : T_TestCase
	{
		ObjectId id;
		public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
		{
			startTransaction();
			id = new ZWObjectId("3C8").Id;
			return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
		}
		public override void Evaluate()
		{
			var name = @"PL.PZGiK.336.BDOT10k.2262__OT_SWRS_L";
			var l = ShpFilterByTableName.Filter(name);
			var all = ShpEntities.Create(l, tr);
			var dt = all.Table;
		}

		public override ZwSoft.ZwCAD.Runtime.ErrorStatus Finalize()
		{
			tr.Commit();
			return base.Finalize();
		}
	}
}
