/*
 * Keeps a list of texts per key in an Xrecord stored in an object's extension dictionary, creating
 * the dictionary and record on the first Append. Read returns the stored values as strings, Remove
 * drops the key and erases its record, and Has tells whether the key exists. All of them work in
 * the caller's transaction.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Texts kept in an Xrecord under a key of the object's extension dictionary.
    public static class XRecord
    {
        public static void Append(DBObject obj, string key, string text, Transaction tr)
        {
            // The extension dictionary must exist before a record can be stored in it, and
            // creating it needs the object open for write.
            if (obj.ExtensionDictionary.IsNull)
            {
                if (!obj.IsWriteEnabled) obj.UpgradeOpen();
                obj.CreateExtensionDictionary();
            }
            DBDictionary dict = tr.GetObject(obj.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
            Xrecord record;
            if (dict.Contains(key))
            {
                record = tr.GetObject(dict.GetAt(key), OpenMode.ForWrite) as Xrecord;
            }
            else
            {
                record = new Xrecord();
                dict.SetAt(key, record);
                tr.AddNewlyCreatedDBObject(record, true);
            }
            // Existing values are kept and the new text is added at the end. Calls with "a" and
            // then "b" store a, b, and a repeated text is stored again.
            ResultBuffer data = record.Data ?? new ResultBuffer();
            data.Add(new TypedValue((int)DxfCode.Text, text));
            record.Data = data;
        }

        public static void Read(DBObject obj, string key, Transaction tr, out List<string> data)
        {
            data = new List<string>();
            // Read always gives a list, empty when the object, dictionary or key is missing.
            if (!Has(obj, key, tr)) return;
            DBDictionary dict = tr.GetObject(obj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
            Xrecord record = tr.GetObject(dict.GetAt(key), OpenMode.ForRead) as Xrecord;
            if (record.Data == null) return;
            foreach (TypedValue value in record.Data)
            {
                // Values become strings whatever their type code, and null values are skipped.
                if (value.Value != null) data.Add(value.Value.ToString());
            }
        }

        public static void Remove(DBObject obj, string key, Transaction tr)
        {
            if (!Has(obj, key, tr)) return;
            DBDictionary dict = tr.GetObject(obj.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
            ObjectId id = dict.GetAt(key);
            // The key is removed first, and then the record, no longer held by the dictionary, is
            // erased.
            dict.Remove(key);
            tr.GetObject(id, OpenMode.ForWrite).Erase();
        }

        public static bool Has(DBObject obj, string key, Transaction tr)
        {
            // A null object returns false, so Read and Remove do nothing for it.
            if (obj == null || obj.ExtensionDictionary.IsNull) return false;
            DBDictionary dict = tr.GetObject(obj.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
            return dict.Contains(key);
        }
    }
}
