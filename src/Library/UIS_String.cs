/*
 * Parses text as a double in the invariant culture, so only a dot is a decimal point; unparsable
 * text gives 0.
 */
using System.Globalization;

namespace Library
{
    public static class UIS_String
    {
        public static double AsDouble(string value)
        {
            double result;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }
    }
}
