/*
 * Lets the user pick an entity and then gives the id of the first map feature stored on it.
 * Initialize must run first to prompt and remember the picked object; OnTransactionStarted, which
 * has the signature of a transaction event handler, reads the entity's features inside that
 * transaction and sets Referenced_gml_ID.
 */
using System.Linq;
using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace ZW_Maps.services
{
    // asks the user for the object a feature refers to and gives the gml:id of its feature
    public class ReferencedSelector
    {
        private readonly ITextProvider _txts;
        private ObjectId _selected = ObjectId.Null;

        public string Referenced_gml_ID { get; private set; }

        public ReferencedSelector(ITextProvider txts)
        {
            _txts = txts;
        }

        public ErrorStatus Initialize()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityResult result = ed.GetEntity(new PromptEntityOptions(_txts.get("IDS_ReferencedSelector_prompt")));
            // Cancel is reported apart from other failed prompts, which become InvalidInput.
            if (result.Status == PromptStatus.Cancel) return ErrorStatus.Cancel;
            if (result.Status != PromptStatus.OK) return ErrorStatus.InvalidInput;
            _selected = result.ObjectId;
            return ErrorStatus.OK;
        }

        public void OnTransactionStarted(object sender, TransactionEventArgs e)
        {
            // Without a pick the id keeps its previous value, null at first.
            if (_selected.IsNull) return;
            // Only the first stored feature is used; any others are ignored.
            var feature = Map_DataStoreByXRecord.Read(e.Transaction.GetObject(_selected, OpenMode.ForRead), e.Transaction).FirstOrDefault();
            if (feature == null)
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + _txts.get("IDS_ReferencedSelector_noFeature"));
            // Null when the entity holds no feature, after the message is printed.
            Referenced_gml_ID = feature?.Id;
        }
    }
}
