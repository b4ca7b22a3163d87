/*
 * Labels each imported entity. A fresh labeler built from the label options gets the current
 * transaction and space and labels the wrapped entity, and the result is always reported as OK.
 */
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{

    public class SHP_Importer_LabelingDecorator : TorsaTorDecorator
    {

        private Label_options _opts;
        public SHP_Importer_LabelingDecorator( Label_options opts)
        {
            _opts = opts;
        }
        public override ErrorStatus Evaluate(ObjectId id)
        {
            ShpLabeler lb = new ShpLabeler(_opts);
            ShpEntity ph = ShpEntityFactory.Create(id,Tr);
            lb.tr = Tr;
            lb.ActiveSpace = Space;
            lb.Label(ph);
            return ErrorStatus.OK;
        }
    }
}
