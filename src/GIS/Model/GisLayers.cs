/*
 * Holds an ordered list of layers and renders it as the LAYERS parameter. Names and the name
 * indexer also look inside entries that are themselves GisLayers. Select builds a new list from
 * names found by that indexer. Value uses only the top-level names.
 */
using System.Collections.Generic;
using System.Linq;

namespace GIS.Model
{
    public class GisLayers : GisParam
    {
        List<IGisLayer> _layers = new List<IGisLayer>();

        public GisLayers()
        {
        }

        public GisLayers(IGisLayer layer)
        {
            Add(layer);
        }

        public void Add(IGisLayer layer)
        {
            _layers.Add(layer);
        }

        public int Count => _layers.Count;

        public List<IGisLayer> Layers => _layers;

        public List<string> Names
        {
            get
            {
                List<string> result = new List<string>();
                foreach (IGisLayer l in _layers)
                {
                    // An entry with a null or empty name adds nothing itself, but an entry that is
                    // also a GisLayers still adds its inner names.
                    if (!string.IsNullOrEmpty(l.Name))
                        result.Add(l.Name);
                    if (l is GisLayers group)
                        result.AddRange(group.Names);
                }
                return result;
            }
        }

        public IGisLayer this[string name]
        {
            get
            {
                foreach (IGisLayer l in _layers)
                {
                    if (l.Name == name)
                        return l;
                    // The search is depth first in list order, and the first match wins. A missing
                    // name gives null.
                    if (l is GisLayers group && group[name] is IGisLayer found)
                        return found;
                }
                return null;
            }
        }

        /// <summary>
        /// Names that are not found are skipped. The result holds the same layer objects, in the
        /// order of the names, and a name given twice is added twice.
        /// </summary>
        public GisLayers Select(List<string> names)
        {
            GisLayers result = new GisLayers();
            foreach (string name in names)
            {
                IGisLayer l = this[name];
                if (l != null)
                    result.Add(l);
            }
            return result;
        }

        public override string Label()
        {
            return "LAYERS";
        }

        public override string Value()
        {
            // With layers roads and rivers, ToString gives LAYERS=roads,rivers. Inner names are
            // not expanded.
            return string.Join(",", _layers.Select(l => l.Name));
        }
    }
}
