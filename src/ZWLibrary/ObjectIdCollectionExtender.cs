/*
 * Add overloads append ids from any enumerable or from another collection. A null source leaves
 * the target unchanged.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public static class ObjectIdCollectionExtender
    {
        public static void Add(this ObjectIdCollection collection, IEnumerable<ObjectId> ids)
        {
            if (ids == null) return;
            foreach (ObjectId id in ids) collection.Add(id);
        }

        public static void Add(this ObjectIdCollection collection, ObjectIdCollection ids)
        {
            if (ids == null) return;
            foreach (ObjectId id in ids) collection.Add(id);
        }
    }
}
