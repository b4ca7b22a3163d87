/*
 * Stores namespace bindings as "prefix|uri" strings through the subclass's Save and readData, and
 * rebuilds an XmlNamespaceManager from them. Read returns false only when readData gives null.
 */
using System.Collections.Generic;
using System.Xml;

namespace GML
{
    public abstract class GML_NamespaceStore
    {
        private const char SEPARATOR = '|';

        public abstract void Save(string prefix, string location);

        public abstract List<string> readData();

        public void Save(XmlNamespaceManager namespaces)
        {
            // Enumerating the manager also yields the default and reserved prefixes. They are
            // passed to Save and only dropped later, when Read filters them out.
            foreach (string prefix in namespaces)
                Save(prefix, namespaces.LookupNamespace(prefix));
        }

        public bool Read(out XmlNamespaceManager namespaces)
        {
            namespaces = new XmlNamespaceManager(new NameTable());
            List<string> data = readData();
            if (data == null)
                return false;
            foreach (string txt in data)
            {
                // A URI containing '|' splits into more than two parts and is skipped, as is any
                // line without the separator.
                string[] arr = txt.Split(SEPARATOR);
                if (arr.Length == 2 && !PrefixIsForbiden(arr[0]))
                    namespaces.AddNamespace(arr[0], arr[1]);
            }
            return true;
        }

        protected bool PrefixIsForbiden(string prefix)
        {
            return string.IsNullOrEmpty(prefix) || prefix == "xml" || prefix == "xmlns";
        }

        protected string AsTxt(string prefix, string location)
        {
            // For example, prefix gml and urn:x give "gml|urn:x".
            return prefix + SEPARATOR + location;
        }
    }
}
