/*
 * Puts each imported entity on a layer named after one of its attribute values. For example, field
 * "ZONE" holding "A1" sends the entity to layer "A1", which the base decorator creates if it is
 * missing.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    public class SHP_Importer_ByFieldLayerDecorator : SHP_Importer_LayerDecorator
    {
        private string _field;
        public SHP_Importer_ByFieldLayerDecorator(string field,bool randomColors) : base("0") 
        {
            _field = field;
            _randomColors = randomColors;
        }

        public override ErrorStatus Evaluate(ObjectId id)
        {
            if (string.IsNullOrEmpty(_field)) {
                return ErrorStatus.InvalidInput;
            };
            var sh = ShpEntityFactory.Create(id, Tr);
            var val = sh.Data[_field];
            // A null value leaves the entity's layer as it was.
            if (val == null) {
                return ErrorStatus.NotApplicable;
            }
            _layerName = val.ToString();
            return base.Evaluate(id);
        }
    }
}
