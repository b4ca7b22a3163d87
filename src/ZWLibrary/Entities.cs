/*
 * Works on a fixed set of object ids given at construction, where a null set becomes empty.
 * Filtering and colouring use the caller's transaction, while Erase opens its own through
 * ZWTransaction.Run. Every loop skips null and erased ids.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Operations on a set of entities.
    public class Entities
    {
        ObjectIdCollection _ids;

        public Entities(ObjectIdCollection ids)
        {
            _ids = ids ?? new ObjectIdCollection();
        }

        public ObjectIdCollection Filter(Type type, Transaction tr)
        {
            ObjectIdCollection result = new ObjectIdCollection();
            foreach (ObjectId id in _ids)
            {
                if (id.IsNull || id.IsErased) continue;
                // Keeps ids whose opened object is of the given type or derives from it.
                if (type.IsInstanceOfType(tr.GetObject(id, OpenMode.ForRead))) result.Add(id);
            }
            return result;
        }

        public ObjectIdCollection Filter(ZWType type, Transaction tr)
        {
            // Point maps to DBPoint, and any other ZWType value falls through to Polyline.
            if (type == ZWType.Point) return Filter(typeof(DBPoint), tr);
            return Filter(typeof(Polyline), tr);
        }

        public void SetColor(int colorIndex, Transaction tr)
        {
            foreach (ObjectId id in _ids)
            {
                if (id.IsNull || id.IsErased) continue;
                // Objects that are not entities are opened for write but left unchanged.
                Entity ent = tr.GetObject(id, OpenMode.ForWrite) as Entity;
                if (ent != null) ent.ColorIndex = colorIndex;
            }
        }

        public void Erase()
        {
            ZWTransaction.Run(tr =>
            {
                foreach (ObjectId id in _ids)
                {
                    if (id.IsNull || id.IsErased) continue;
                    tr.GetObject(id, OpenMode.ForWrite).Erase();
                }
            });
        }
    }
}
