/*
 * Stores one section's key/value strings and reads them back as text or numbers; a missing key
 * gives an empty string or the caller's default.
 */
using System;
using System.Collections.Generic;

namespace Library
{
    // one [Name] section of an ini-like file: key/value pairs, keys case-insensitive
    public class Config
    {
        /// <summary>
        /// Builds a new, empty, unnamed config on every read, so changes to one instance never
        /// reach another.
        /// </summary>
        public static Config NullConfig => new Config("");

        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Name { get; }

        public Config(string name)
        {
            Name = name;
        }

        public bool Has(string key) { return values.ContainsKey(key); }

        /// <summary>
        /// Overwrites, so a repeated key keeps its last value.
        /// </summary>
        public void Set(string key, string value) { values[key] = value; }

        public string AsString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public double AsDouble(string key, double defaultValue = 0)
        {
            if (!Has(key)) return defaultValue;
            double result;
            // A comma becomes a dot, so "1,5" reads as 1.5 under the invariant culture.
            string value = AsString(key).Replace(",", ".");
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
                return result;
            // A key that is present but does not parse also gives the default.
            return defaultValue;
        }
    }
}
