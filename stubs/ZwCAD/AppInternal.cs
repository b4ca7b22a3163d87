// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.Internal (undo marks) and the namespaces the plug-in imports but does not use.
namespace ZwSoft.ZwCAD.Internal
{
    public static partial class Utils
    {
        // Start (true) / end (false) of an undo group; the stand-in has no undo, it only keeps the nesting count.
        public static void SetUndoMark(bool yes) { UndoGroups += yes ? 1 : (UndoGroups > 0 ? -1 : 0); }
        internal static int UndoGroups;
    }

    public static partial class FeatureTestingCodeFlags { }
}

namespace ZwSoft.ZwCAD.LayerManager { internal class Placeholder { } }

namespace ZwSoft.ZwCAD.Interop.Common { internal class Placeholder { } }
