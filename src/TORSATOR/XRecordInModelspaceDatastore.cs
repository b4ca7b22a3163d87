using System.Collections.Generic;
using GIS;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;


namespace TORSATOR
{

	/// <summary>
	/// A datastore connected with xrecord object.
	/// You need to pass transaction in the constructor.
	/// The store for xrecord is model space.
	/// </summary>
	internal class XRecordInModelSpaceDataStore : DataStore
	{
		/// <summary>
		/// The transaction belongs to the caller; this store neither commits nor disposes it.
		/// </summary>
		private Transaction _tr;
		private readonly string _key;

		public XRecordInModelSpaceDataStore (Transaction tr, string key)
		{
			_tr = tr;
			_key = key;
		}


		/// <summary>
		/// Resolved on every access through the caller's transaction.
		/// </summary>
		private ObjectId Store {get {return Blocks.ModelSpace(_tr);}}


		public override void Append (string v)
		{
			// Opened for write, so the caller's transaction must allow changes to model space.
			var modelSpace = _tr.GetObject (Store, OpenMode.ForWrite);
			XRecord.Append (modelSpace, _key, v, _tr);
		}


		public override void Read (out List<string> data)
		{
			var modelSpace = _tr.GetObject (Store, OpenMode.ForRead);
			XRecord.Read (modelSpace, _key, _tr, out data);
		}
	}
}
