/*
 * Carries a transaction to event handlers. The property is set once, in the constructor.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public class TransactionEventArgs : EventArgs
    {
        public TransactionEventArgs(Transaction tr)
        {
            Transaction = tr;
        }

        public Transaction Transaction { get; private set; }
    }
}
