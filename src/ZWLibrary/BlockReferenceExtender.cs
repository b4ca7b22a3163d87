/*
 * Adds a new, not yet stored block reference to a space's record, registers it with the
 * transaction and returns its new id.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public static class BlockReferenceExtender
    {
        // appends the new block reference to the space
        public static ObjectId Insert(this BlockReference reference, ObjectId spaceId, Transaction tr)
        {
            BlockTableRecord space = tr.GetObject(spaceId, OpenMode.ForWrite) as BlockTableRecord;
            ObjectId id = space.AppendEntity(reference);
            tr.AddNewlyCreatedDBObject(reference, true);
            return id;
        }
    }
}
