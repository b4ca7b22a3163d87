/*
 * Finds every group that contains an entity by scanning all entries of its database's group
 * dictionary and each group's member list.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Groups an entity belongs to.
    public static class GroupReader
    {
        public static ObjectIdCollection GetGroups(ObjectId id, Transaction tr)
        {
            ObjectIdCollection result = new ObjectIdCollection();
            DBDictionary groups = tr.GetObject(id.Database.GroupDictionaryId, OpenMode.ForRead) as DBDictionary;
            foreach (DBDictionaryEntry entry in groups)
            {
                Group g = tr.GetObject(entry.Value, OpenMode.ForRead) as Group;
                // Dictionary entries that are not groups are skipped.
                if (g == null) continue;
                foreach (ObjectId member in g.GetAllEntityIds())
                {
                    // Stops at the first match, so each group is added at most once.
                    if (member == id) { result.Add(entry.Value); break; }
                }
            }
            return result;
        }
    }
}
