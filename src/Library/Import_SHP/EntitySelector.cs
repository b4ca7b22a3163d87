/*
 * Prompts in the active drawing's editor for one entity and keeps its ObjectId; the caller checks
 * the returned status before reading Selected.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace Library.Import_SHP
{
    // asks the user for one entity of the active drawing
    public class EntitySelector
    {
        private string _prompt, _rejectMessage;

        /// <summary>
        /// Stays ObjectId.Null until a pick succeeds, and keeps the previous pick after a failed or
        /// cancelled attempt.
        /// </summary>
        public ObjectId Selected { get; private set; } = ObjectId.Null;

        public EntitySelector(string prompt, string rejectMessage)
        {
            _prompt = prompt;
            _rejectMessage = rejectMessage;
        }

        public ErrorStatus AskForEntity()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityOptions options = new PromptEntityOptions(_prompt);
            // With an empty reject message, no message is set on the options.
            if (!string.IsNullOrEmpty(_rejectMessage))
                options.SetRejectMessage(_rejectMessage);
            PromptEntityResult result = ed.GetEntity(options);
            // Cancel is reported apart from other failures, so callers can tell a user abort from
            // bad input.
            if (result.Status == PromptStatus.Cancel) return ErrorStatus.Cancel;
            if (result.Status != PromptStatus.OK) return ErrorStatus.InvalidInput;
            Selected = result.ObjectId;
            return ErrorStatus.OK;
        }
    }
}
