using System.Collections.Generic;

namespace ZW_Maps.services
{
    // the texts of the map feature tools; an unknown id is returned as it is
    public class ZWMapsTexts : Library.ITextProvider
    {
        static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            ["IDS_ReferencedSelector_prompt"] = "Select the referenced object: ",
            ["IDS_ReferencedSelector_noFeature"] = "The selected object holds no map feature.",
            ["IDS_Direction_prompt"] = "Select the direction polyline: ",
            ["IDS_Direction_reject"] = "The object is not a polyline.",
        };

        public string get(string id)
        {
            string text;
            return texts.TryGetValue(id, out text) ? text : id;
        }
    }
}
