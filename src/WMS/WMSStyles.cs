/*
 * Holds the STYLES parameter of a WMS request: style names kept in the order they were added,
 * written as one comma-separated value.
 */
using GIS.Model;
using System.Collections.Generic;

namespace WMS
{
    public class WMSStyles : GisParam
    {
        private List<WMSStyle> _styles = new List<WMSStyle>();

        public int Count => _styles.Count;

        public void Add(WMSStyle style)
        {
            _styles.Add(style);
        }

        public void Add(string name)
        {
            _styles.Add(new WMSStyle(name));
        }

        // a layer's styles: the request takes one style per layer, its first (default) one
        public void Add(WMSStyles layerStyles)
        {
            // A layer without styles still adds an empty name, so the list keeps one entry per
            // layer; for example, two layers where the second has no styles give "a,".
            _styles.Add(layerStyles.Count > 0 ? layerStyles._styles[0] : new WMSStyle(""));
        }

        public override string Label()
        {
            return "STYLES";
        }

        public override string Value()
        {
            // Names are joined in the order they were added, and empty names leave empty slots, as
            // in "a,,b".
            return string.Join(",", _styles);
        }
    }

    public class WMSStyle
    {
        public string Name { get; private set; }

        public WMSStyle(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
