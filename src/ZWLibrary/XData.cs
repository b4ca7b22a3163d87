/*
 * Reads and writes an object's extended data for one application. It works by object, by id in a
 * caller's transaction, or by id in a transaction of its own from ZWTransaction.Run. Save
 * registers the application name in the drawing before assigning the buffer, because extended data
 * must name a registered application. Remove and Register need the caller's transaction.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    // Extended data of an object by application name; the buffer starts with the application name (1001).
    public static class XData
    {
        public static ResultBuffer Get(DBObject obj, string appName)
        {
            if (obj == null) return null;
            // Returns only that application's part of the extended data, or null when the object
            // has none, including for a null object.
            return obj.GetXDataForApplication(appName);
        }

        public static ResultBuffer Get(ObjectId id, string appName, Transaction tr)
        {
            return Get(tr.GetObject(id, OpenMode.ForRead), appName);
        }

        public static ResultBuffer Get(ObjectId id, string appName)
        {
            return ZWTransaction.Run(tr => Get(id, appName, tr));
        }

        public static ErrorStatus Save(DBObject obj, ResultBuffer data, string appName, Transaction tr)
        {
            if (obj == null || data == null) return ErrorStatus.NullObjectPointer;
            // An object not yet added to a database has no Database, so ZWTransaction.Db is used
            // for registration.
            Register(obj.Database ?? ZWTransaction.Db, appName, tr);
            // An object opened for read is upgraded so the assignment is allowed.
            if (!obj.IsWriteEnabled) obj.UpgradeOpen();
            obj.XData = data;
            return ErrorStatus.OK;
        }

        public static ErrorStatus Save(ObjectId id, ResultBuffer data, string appName, Transaction tr)
        {
            // A null id is rejected before any object is opened.
            if (id.IsNull) return ErrorStatus.NullObjectId;
            return Save(tr.GetObject(id, OpenMode.ForWrite), data, appName, tr);
        }

        public static ErrorStatus Save(ObjectId id, ResultBuffer data, string appName)
        {
            return ZWTransaction.Run(tr => Save(id, data, appName, tr));
        }

        // XData holding only the application name removes the application's data
        public static ErrorStatus Remove(ObjectId id, string appName, Transaction tr)
        {
            DBObject obj = tr.GetObject(id, OpenMode.ForWrite);
            // Nothing is written when the application has no data on the object.
            if (obj.GetXDataForApplication(appName) == null) return ErrorStatus.OK;
            obj.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName));
            return ErrorStatus.OK;
        }

        // registers the application name in the drawing
        public static void Register(Database db, string appName, Transaction tr)
        {
            RegAppTable table = tr.GetObject(db.RegAppTableId, OpenMode.ForRead) as RegAppTable;
            // An existing name is left as it is, so repeated saves register it only once.
            if (table.Has(appName)) return;
            table.UpgradeOpen();
            RegAppTableRecord record = new RegAppTableRecord();
            record.Name = appName;
            table.Add(record);
            tr.AddNewlyCreatedDBObject(record, true);
        }
    }
}
