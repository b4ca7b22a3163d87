/*
 * Reads, or checks for, the GML text stored with one drawing object through GMLXRecordDataStore.
 * Both methods treat an invalid id, a missing or erased object, or any exception as having no
 * data. In those cases AsText returns an empty string and IsGml returns false, and exception
 * messages are printed first.
 */
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;


namespace TORSATOR
{
	public class GML_Entity_Reader
    {
        protected Transaction _tr;
		private ObjectId _id;



		public virtual ObjectId id => _id;

		public GML_Entity_Reader(ObjectId id,Transaction tr)
		{

			_id = id;
			_tr = tr;
		}


		public string AsText()
        {

			try 
			{
				ObjectId eid = id;
				if (!eid.IsValid)
					return "";
				DBObject obj = _tr.GetObject(eid,OpenMode.ForRead,openErased:false);
				if (obj == null)
					return "";

                GMLDataStore ds = new GMLXRecordDataStore(obj,_tr);

				return ds.ReadText();
			}
            catch (Exception ex)
            {
                ZWPrinter.Print(ex.Message);
            }


			return "";
		}

		internal bool IsGml()
        {
			try
			{
				ObjectId eid = id;
				if (!eid.IsValid)
					return false;
				DBObject obj = _tr.GetObject(eid,OpenMode.ForRead,openErased:false);
				if (obj == null)
					return false;
				GMLDataStore ds = new GMLXRecordDataStore(obj, _tr);

				return ds.HasData();

			}
			catch (Exception ex)
			{
				ZWPrinter.Print(ex.Message);
			}


			return false;

		}
	}
}
