using System.Collections.Generic;
using BDOT500.DataModel;
using BDOT500.Reader;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZW_Maps.services
{
    // map features kept as GML text in the XRecord "BDOT500" of an entity, one or more feature elements in a row
    public static class Map_DataStoreByXRecord
    {
        public const string KEY = "BDOT500";

        // the features of the entities, keyed "<entity handle>_<feature id>"
        public static Dictionary<string, FeatureBase> GetFeatures(ObjectIdCollection ids, Transaction tr)
        {
            var result = new Dictionary<string, FeatureBase>();
            foreach (ObjectId id in ids)
            {
                int i = 0;
                foreach (FeatureBase f in Read(tr.GetObject(id, OpenMode.ForRead), tr))
                    result[id.Handle.ToString() + "_" + (f.Id ?? (i++).ToString())] = f;
            }
            return result;
        }

        public static List<FeatureBase> Read(DBObject obj, Transaction tr)
        {
            if (!XRecord.Has(obj, KEY, tr)) return new List<FeatureBase>();
            List<string> data;
            XRecord.Read(obj, KEY, tr, out data);
            return FeatureReader.Read(string.Join("", data));
        }

        public static void Write(DBObject obj, IEnumerable<FeatureBase> features, Transaction tr)
        {
            XRecord.Remove(obj, KEY, tr);
            XRecord.Append(obj, KEY, string.Concat(features), tr);
        }
    }
}
