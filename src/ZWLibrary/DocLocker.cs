using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Locks the active document for changes made outside a command (palettes, dialogs).
    public class DocLocker
    {
        DocumentLock _lock;

        public void Lock()
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            if (doc != null) _lock = doc.LockDocument();
        }

        public void Unlock()
        {
            if (_lock == null) return;
            _lock.Dispose();
            _lock = null;
        }
    }
}
