/*
 * Prompts on the active editor for one point and keeps it in Selected when the user gives one.
 */
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Asks the user for a point.
    public class PointSelector
    {
        string _prompt;

        public PointSelector(string prompt)
        {
            _prompt = prompt;
        }

        public Point3d Selected { get; private set; }

        public ErrorStatus Evaluate()
        {
            Editor ed = Core.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult res = ed.GetPoint(new PromptPointOptions(_prompt));
            // Any status other than OK, such as a cancel, becomes UserExit and leaves Selected as
            // it was.
            if (res.Status != PromptStatus.OK) return ErrorStatus.UserExit;
            Selected = res.Value;
            return ErrorStatus.OK;
        }
    }
}
