/*
 * Renders a request parameter as Label=Value, for example SERVICE=WMS.
 */
namespace GIS.Model
{
    public abstract class GisParam
    {
        public abstract string Label();

        public abstract string Value();

        public override string ToString()
        {
            return Label() + "=" + Value();
        }
    }
}
