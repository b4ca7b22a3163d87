/*
 * A base store with no-op members: Append ignores its input, and Read always yields a new empty
 * list.
 */
using System.Collections.Generic;

namespace TORSATOR
{
    class DataStore
    {
        public virtual void Append(string v)
        {
        }

        public virtual void Read(out List<string> data)
        {
            data = new List<string>();
        }
    }
}
