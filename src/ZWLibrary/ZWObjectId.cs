using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // An object of the working drawing by its handle (hexadecimal text) and back.
    public class ZWObjectId
    {
        public ZWObjectId(ObjectId id)
        {
            Id = id;
        }

        public ZWObjectId(string handle)
        {
            Database db = ZWTransaction.Db;
            Id = db.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0);
        }

        public ZWObjectId(string handle, Transaction tr) : this(handle) { }

        public ObjectId Id { get; private set; }

        public string Handle => Id.Handle.ToString();
    }
}
