/*
 * Asks for the second corner of a rectangle rubber-banded from a fixed base point, and keeps the
 * picked point.
 */
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Asks the user for the opposite corner of a rectangle from a base point.
    public class CornerSelector
    {
        string _prompt;
        Point3d _base;

        public CornerSelector(string prompt, Point3d basePoint)
        {
            _prompt = prompt;
            _base = basePoint;
        }

        public Point3d Selected { get; private set; }

        public ErrorStatus Evaluate()
        {
            Editor ed = Core.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult res = ed.GetCorner(new PromptCornerOptions(_prompt, _base));
            // Any status other than OK, a cancel included, is reported as UserExit, and Selected
            // keeps its earlier value.
            if (res.Status != PromptStatus.OK) return ErrorStatus.UserExit;
            Selected = res.Value;
            return ErrorStatus.OK;
        }
    }
}
