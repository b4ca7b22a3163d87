/*
 * Represents one drawing object whose attribute record lives in its xdata, read through the
 * transaction stored in Tr. Tablename and Data are read through ShpDataReader on first access and
 * then cached, so Tr must still be open at that moment. Update writes straight to xdata and does
 * not refresh the cached Data. Later reads on the same object therefore return the old values. The
 * geometry members are defaults that subclasses override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using System.Windows.Forms;

namespace TORSATOR
{
    public class ShpEntity
    {
        protected ObjectId _id;
        public Transaction Tr;
        private Dictionary<string, object> _data;
        private string _tablename;

        protected static string AppName = "NortaVel_SHP";

        public ShpEntity(ObjectId id)
        {
            this._id = id;
        }
        public ShpEntity(ObjectId id, Transaction tr) : this(id)
        {
            this.Tr = tr;
        }
        

        public virtual IGeometry feature { get; }
        public virtual Point3d Centroid() { return new Point3d(); }

        internal virtual bool IsInitialized()
        {
            if (this._id == null) return false;
            if (_id.IsNull) return false;
            // Only the presence of xdata registered under TORSATOR is checked; its contents are
            // not inspected.
            ResultBuffer rb = ZWLibrary.XData.Get(_id, "TORSATOR");

            if (rb == null) return false;
            return true;
        }
        public Dictionary<string, object> Data
        {
            get
            {
                // After the first read the cached dictionary is returned without touching Tr. This
                // lets callers use Data after the transaction has ended, provided it was loaded
                // earlier.
                if (_data != null) return _data;
                // The value is discarded, but reading the property fills the Tablename cache while
                // the transaction is still open.
                string tableName = Tablename;
                Entity ent = Tr.GetObject(_id, OpenMode.ForRead) as Entity;
                _data = new SHP.services.ShpDataReader(ent).Data;
                return _data;

            }
        }
        internal void FillRow(ref DataRow row)
        {
            row.BeginEdit();
            foreach (KeyValuePair<string, object> pair in Data)
            {
                // Null values and empty strings are skipped, so those cells keep the column
                // default, which is DBNull.
                if (pair.Value == null) continue;
                if (pair.Value is string)
                {
                    if (string.IsNullOrEmpty(pair.Value as string)) continue;
                }

                row[pair.Key] = pair.Value;
            }
            // The handle is written last, into the column that ShpEntities.Table always creates
            // first.
            row[ShpEntities.HANDLECOLUMN] = new ZWLibrary.ZWObjectId(_id).Handle;
            row.EndEdit();
        }
        public object Value(string selectedAttribute)
        {
            // The Data indexer throws KeyNotFoundException for an unknown attribute. A stored null
            // comes back as an empty string, and every other value comes back as its ToString
            // text.
            object ret = Data[selectedAttribute];
            if (ret == null) return "";
            return ret.ToString();
        }
        public void Update(object tag, object newVal)
        {
            Entity ent = Tr.GetObject(_id, OpenMode.ForWrite) as Entity;
            string tablename = this.Tablename;
            // The xdata is looked up with the entity's table name as the application name.
            ResultBuffer rb = ZWLibrary.XData.Get(_id, tablename);
            TypedValue[] tvs = rb.AsArray();
            bool modified = false;
            for (int i = 0; i < tvs.Length; i++)
            {
                // Tags are strings of the form "[name]", and each tag's value sits in the typed
                // value right after it.
                if (!SHP.services.ShpDataReader.IsTag(tvs[i])) continue;
                string val = tvs[i].Value as string;
                // This is a substring match, so tag NAME matches any tag string that contains
                // "[NAME]". Every matching pair gets the new value.
                if (val.Contains("[" + tag.ToString() + "]"))
                {
                    tvs[i + 1] = TorsaTorData.asTypedValue(newVal);
                    modified = true;
                }
            }
            if (!modified)
            {
                // If no tag matched, a new tag/value pair is appended at the end of the record.
                tvs = tvs.Concat(new TypedValue[] { new TypedValue((int)DxfCode.ExtendedDataAsciiString, "[" + tag.ToString() + "]"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, newVal) }).ToArray();
            }
            ResultBuffer rb2 = new ResultBuffer(tvs);
            // The object was opened for write above, and assigning XData replaces that
            // application's xdata with the edited array.
            ent.XData = rb2;
        }
        public List<string> Attributes
        {
            get
            {
                if (this.Data == null)
                    return null;

                List<string> attributes = new List<string>();
                foreach (KeyValuePair<string, object> pair in this.Data)
                {
                    attributes.Add(pair.Key);
                }

                return attributes;
            }
        }
        public ObjectId Id { get { return _id; } }
        public string Tablename
        {
            get
            {
                // A failed read stores null, which does not count as cached, so a failing object
                // is read again on every access.
                if (_tablename != null) return _tablename;
                string ret;
                try
                {
                    Entity ent = Tr.GetObject(_id, OpenMode.ForRead) as Entity;
                    ret = new SHP.services.ShpDataReader(ent).Tablename;
                }
                catch (System.Exception)
                {
                    ret = null;
                }
                _tablename = ret;
                return ret;
            }
        }
        /// <summary>
        /// The base class has no vertices; subclasses that have them override this.
        /// </summary>
        internal virtual Point3dCollection Coordinates { get { return null; } }
    }
}
