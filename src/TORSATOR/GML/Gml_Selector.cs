/*
 * Reduces a set of object ids to those the GML entity reader reports as GML, reading each one
 * through the transaction given at construction. A null input gives null, and an empty input gives
 * an empty collection.
 */
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.GML
{
    internal class Gml_Selector : IFilterable
    {
        private ObjectIdCollection _all;
        private Transaction _tr;

        public Gml_Selector(ObjectIdCollection items, Transaction tr)
        {
            _all = items;
            _tr = tr;
        }

        public ObjectIdCollection Filter()
        {
            if (_all == null)
                return null;
            ObjectIdCollection result = new ObjectIdCollection();
            foreach (ObjectId id in _all) {
                if (isGmlEntity(id))
                    result.Add(id);
            }
            return result;
        }

        private bool isGmlEntity(ObjectId id)
        {
            // A fresh reader is built for every id, so the transaction must stay open for the
            // whole Filter call.
            return new GML_Entity_Reader(id, _tr).IsGml();
        }
    }
}
