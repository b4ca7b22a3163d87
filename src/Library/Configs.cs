using System;
using System.Collections.Generic;

namespace Library
{
    public class Configs : List<Config>
    {
        // all sections of the given name (a name may repeat)
        public List<Config> Get(string name)
        {
            return FindAll(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
