/*
 * Renders SERVICE=WMS and then appends &REQUEST=GetMap, giving SERVICE=WMS&REQUEST=GetMap as one
 * parameter string.
 */
namespace GIS.Model
{
    public class WMSService : GisParam
    {
        public override string Label()
        {
            return "SERVICE";
        }

        public override string Value()
        {
            return "WMS";
        }

        public override string ToString()
        {
            return base.ToString() + "&REQUEST=GetMap";
        }
    }
}
