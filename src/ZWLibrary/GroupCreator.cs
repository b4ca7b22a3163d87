/*
 * Puts entities into a drawing group. The group is either an existing one whose id is passed by
 * reference, or a new unnamed one stored in the group dictionary of the first entity's database.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    // Joins entities into an unnamed group of the drawing.
    public static class GroupCreator
    {
        /// <summary>
        /// Starts with a null id, so a new group is always made. This overload does not hand the
        /// new group's id back.
        /// </summary>
        public static ErrorStatus Join(ObjectIdCollection ids, Transaction tr)
        {
            ObjectId group = ObjectId.Null;
            return Join(ids, tr, ref group);
        }

        // a valid group gets the entities, otherwise a new group is made and returned
        public static ErrorStatus Join(ObjectIdCollection ids, Transaction tr, ref ObjectId group)
        {
            if (ids == null || ids.Count == 0) return ErrorStatus.InvalidInput;
            Group g;
            if (group.IsValid)
            {
                g = tr.GetObject(group, OpenMode.ForWrite) as Group;
            }
            else
            {
                Database db = ids[0].Database;
                DBDictionary groups = tr.GetObject(db.GroupDictionaryId, OpenMode.ForWrite) as DBDictionary;
                // Keys are tried from the dictionary count upward. With 4 groups the first
                // candidate is "*A4", then "*A5" if that one is taken.
                int n = groups.Count;
                while (groups.Contains("*A" + n)) n++;
                g = new Group("", true);
                // The new group's id is written into the ref argument for the caller.
                group = groups.SetAt("*A" + n, g);
                tr.AddNewlyCreatedDBObject(g, true);
            }
            g.Append(ids);
            return ErrorStatus.OK;
        }
    }
}
