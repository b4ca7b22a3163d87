using System.Collections.Generic;
using BDOT500.DataModel;
using ZW_Maps.services;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZW_Maps.model
{
    // an entity holding map features
    public class ZW_Feature
    {
        private readonly Entity _entity;
        private readonly Transaction _tr;

        public ZW_Feature(Entity entity, Transaction tr)
        {
            _entity = entity;
            _tr = tr;
        }

        // stores the feature in place of the entity's feature of the same id (adds it if there is none)
        public void Update(FeatureBase feature)
        {
            List<FeatureBase> features = Map_DataStoreByXRecord.Read(_entity, _tr);
            int at = features.FindIndex(f => f.Id == feature.Id);
            if (at < 0) features.Add(feature); else features[at] = feature;
            Map_DataStoreByXRecord.Write(_entity, features, _tr);
        }
    }
}
