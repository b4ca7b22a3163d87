/*
 * Asks for one pick restricted to curve entities and keeps the ObjectId of the picked entity.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Asks the user to pick a curve (line, polyline, circle …).
    public class CurveSelector
    {
        string _prompt;
        string _rejectMessage;

        public CurveSelector(string prompt, string rejectMessage)
        {
            _prompt = prompt;
            _rejectMessage = rejectMessage;
        }

        public ObjectId Selected { get; private set; }

        public ErrorStatus Evaluate()
        {
            Editor ed = Core.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityOptions peo = new PromptEntityOptions(_prompt);
            peo.SetRejectMessage(_rejectMessage);
            // Passing false admits subclasses of Curve as well, so lines, arcs, circles and
            // polylines qualify; the editor shows the reject message for other picks.
            peo.AddAllowedClass(typeof(Curve), false);
            PromptEntityResult res = ed.GetEntity(peo);
            // Cancel and every other failure both return UserExit, leaving Selected unchanged.
            if (res.Status != PromptStatus.OK) return ErrorStatus.UserExit;
            Selected = res.ObjectId;
            return ErrorStatus.OK;
        }
    }
}
