using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Work in the running transaction of the working drawing, or in a new one committed at once.
    internal static class ZWTransaction
    {
        internal static Database Db => HostApplicationServices.WorkingDatabase;

        internal static T Run<T>(Func<Transaction, T> work)
        {
            Transaction top = Db.TransactionManager.TopTransaction;
            if (top != null) return work(top);
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                T result = work(tr);
                tr.Commit();
                return result;
            }
        }

        internal static void Run(Action<Transaction> work)
        {
            Run<bool>(tr => { work(tr); return true; });
        }
    }
}
