/*
 * Base of a test: the suite calls Initialize, Evaluate and Finalize in that order and then abort,
 * which disposes any transaction opened by startTransaction without committing it, so the test's
 * drawing changes are discarded.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace ZWTests
{
    public class T_TestCase
    {
        protected Transaction tr;
        protected void startTransaction()
        {
            tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction();
        }
        public virtual ErrorStatus Initialize() { return ErrorStatus.OK; }
        public virtual void Evaluate() { }
        public virtual ErrorStatus Finalize() { return ErrorStatus.OK; }
        public void Print(object o) { ZWPrinter.Print(o == null ? "null" : o.ToString()); }
        internal void abort()
        {
            if (tr != null) tr.Dispose();
        }
    }
}
