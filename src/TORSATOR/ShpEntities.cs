/*
 * Collects the drawing objects in a set that carry attribute records in their xdata, and turns
 * those records into a table or into one merged summary. Each id goes through ShpEntityFactory.
 * Objects of an unrecognized type, or without TORSATOR xdata, are dropped. The Create overload
 * that takes a transaction leaves reading to the caller's transaction. The overload without one
 * opens its own transaction and forces every entity's Data to load before committing. Table and
 * Data then work only from those cached records.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Data;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace TORSATOR
{
    public class ShpEntities : List<ShpEntity>
    {
		public const string HANDLECOLUMN = "HANDLE";

        public ShpEntities() : base() { }
		public static ShpEntities Create(ObjectIdCollection items, Transaction tr)
		{
			ShpEntities ret = new ShpEntities();
			ret.init(items, tr);
			return ret;
		}

		public static ShpEntities Create(ObjectIdCollection items)
		{
			ShpEntities ret = new ShpEntities();
			Document doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			TransactionManager tm = doc.Database.TransactionManager;
			using (Transaction tr = tm.StartTransaction())
			{
				ret.init(items, tr);
				//the entities read their data while the transaction lasts
				foreach (ShpEntity ent in ret) { var data = ent.Data; }
				tr.Commit();
			}
			return ret;
		}

		internal ObjectIdCollection Ids
		{
			get
			{
				ObjectIdCollection ret = new ObjectIdCollection();
				foreach (ShpEntity ent in this)
				{
					ret.Add(ent.Id);
				}
				return ret;
			}
		}

		private void init(ObjectIdCollection selected, Transaction tr)
		{
			// A null selection leaves the list empty rather than failing.
			if (selected == null) { return; }
			for (int i = 0; i < selected.Count; i++)
			{
				ShpEntity ent = ShpEntityFactory.Create(selected[i], tr);
				// The factory returns null for unsupported object types, and IsInitialized rejects
				// null ids and objects without TORSATOR xdata. Both are skipped silently.
				if (ent != null && ent.IsInitialized()) Add(ent);
			}
		}

		public ShpEntities(ShpEntity ent) : base()
        {
            Add(ent);
        }

        public DataTable Table
        {
            get
            {
                // An empty list yields null, not an empty table, so callers must check for null.
                if (this.Count == 0) return null;

                DataTable dt = new DataTable();

                dt.Columns.Add(HANDLECOLUMN);

                ZWLibrary.ProgressBar pb = new ZWLibrary.ProgressBar(TorsaTor_Text.Get("IDS_Processing"), this.Count);

                //adding columns
                foreach (ShpEntity item in this)
                {
                    pb.Step();
                    // Columns are gathered only when the table name differs from the previous
                    // item's. For items from tables A, A, B, the first A adds its keys, the second
                    // A adds none, and B adds only keys not already present. The first item always
                    // enters because TableName starts empty.
                    if (string.IsNullOrEmpty(dt.TableName) || !item.Tablename.Equals(dt.TableName))
                    {

                        Dictionary<string, object> rowData = item.Data;

                        foreach (KeyValuePair<string, object> pair in rowData)
                        {
                            if (dt.Columns.Contains(pair.Key)) continue;
                            // A null value gives no type for the column, so the key waits for a
                            // later item whose value is not null. The first non-null value fixes
                            // the column type.
                            if (pair.Value == null) continue;

                            dt.Columns.Add(pair.Key, pair.Value.GetType());
                        }

                        dt.TableName = item.Tablename;
                    }

                    DataRow row = dt.NewRow();
                    // FillRow also writes the handle, which links each row back to its drawing
                    // object.
                    item.FillRow(ref row);
                    dt.Rows.Add(row);
                }
                pb.Stop();
                return dt;
            }
        }
        internal Dictionary<string, object> Data
        {
            get
            {
                if (this.Count == 0) return null;
                Dictionary<string, object> ret = new Dictionary<string, object>();
                foreach (ShpEntity item in this)
                {
                    if (item == null) continue;
                    var data = item.Data;
                    foreach (KeyValuePair<string, object> pair in data)
                    {
                        if (!ret.ContainsKey(pair.Key)) ret.Add(pair.Key, pair.Value);
                        else
                        {
                            var t = ret[pair.Key];
                            // Keys that agree keep their value, while differing ones become the
                            // localized "varies" text. For example, Name="A" and Name="B" give
                            // "varies". Keys present in only some entities keep the value of the
                            // entities that have them.
                            if (!object.Equals(t, pair.Value)) ret[pair.Key] = TorsaTor_Text.Get("IDS_Varies");
                        }
                    }
                }
                return ret;
            }
        }
    }
}
