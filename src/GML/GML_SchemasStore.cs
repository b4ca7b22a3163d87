/*
 * Abstract store for the schema locations that GMLDocBuilder reads to write xsi:schemaLocation.
 */
using System.Collections.Generic;

namespace GML
{
    public abstract class GML_SchemasStore
    {
        public abstract void Save(Dictionary<string, string> schemas);

        public abstract Dictionary<string, string> Read();
    }
}
