/*
 * Reads shapefile attributes kept in an entity's extended data. Tablename finds and caches the
 * table name: it is the first ASCII string starting with '#' under the TORSATOR application. Value
 * and Data then read the extended data registered under that table name, where each attribute is a
 * bracketed tag followed by its value.
 */
using System;
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;

namespace TORSATOR.SHP.services
{
    class ShpDataReader
    {
        public ShpDataReader(Entity e)
        {
            this.e = e;
        }

        Entity e;

        /// <summary>
        /// The scan starts after the first value. A tag such as "[KOD10K]" is stripped to "KOD10K"
        /// and compared case-sensitively with selectedAttribute. On a match the value that follows
        /// the tag is returned; if nothing matches, the result is null.
        /// </summary>
        internal object Value(string selectedAttribute)
        {
            var rb = XData.Get(e, Tablename);
            if (rb == null)
                return null;

            var reb = rb.GetEnumerator();
            reb.MoveNext();
            while (reb.MoveNext())
            {
                if (!IsTag(reb.Current))
                    continue;
                var key = reb.Current.Value;
                if (key == null)
                    continue;
                var s = key.ToString();
                s = s.Replace("[", "");
                s = s.Replace("]", "");
                // Steps onto the tag's value, so a pair that does not match is skipped as a whole.
                reb.MoveNext();
                if (!s.Equals(selectedAttribute))
                    continue;
                return reb.Current.Value;
            }
            return null;
        }

        /// <summary>
        /// Maps every tag name to the value that follows it. The result is null when the entity has
        /// no such extended data, and a tag name that appears twice makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public Dictionary<string, object> Data
        {
            get // read only
            {
                var rb = XData.Get(e, Tablename);
                if (rb == null)
                    return null;

                var dictionary = new Dictionary<string, object>();
                var reb = rb.GetEnumerator();
                reb.MoveNext();
                while (reb.MoveNext())
                {
                    if (!IsTag(reb.Current))
                        continue;
                    var key = reb.Current.Value;
                    if (key == null)
                        continue;
                    var s = key.ToString();
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    reb.MoveNext();
                    var value = reb.Current.Value;
                    dictionary.Add(s, value);
                }
                return dictionary;
            }

        }

          /// <summary>
          /// Only a non-empty name is cached, so a failed lookup runs again on the next read.
          /// </summary>
          string _tablename;
        /// <summary>
        /// not initialized data  return null
        /// </summary>
        public string Tablename
        {
            get
            {
                if (!string.IsNullOrEmpty(_tablename))
                    return _tablename;
                var rb= XData.Get(e, "TORSATOR");
                if (rb == null)
                    return null;
                var reb=rb.GetEnumerator();
                reb.MoveNext();
                while (reb.MoveNext())
                {
                    if (isTableName(reb.Current))
                    {
                        // Every '#' is removed, not only the leading one, so "#ROADS" becomes
                        // "ROADS".
                        _tablename = ((string)reb.Current.Value).Replace("#", "");
                        return _tablename;
                    }
                }
                return null;
            }
        }
         private bool isTableName(TypedValue tv)
         {
             if (!TorsaTorData.fits(tv, DxfCode.ExtendedDataAsciiString))
                 return false;
             var t = tv.Value as string;
             if (string.IsNullOrEmpty(t))
                 return false;
             if (t.StartsWith("#"))
                 return true;
             return false;
         }

       /// <summary>
       /// A tag is an ASCII string wrapped in square brackets; "[]" also counts and yields an empty
       /// name.
       /// </summary>
       public static bool IsTag(TypedValue tv)
        {
            if (!TorsaTorData.fits(tv, DxfCode.ExtendedDataAsciiString))
                return false;
            var brackets = tv.Value.ToString();
            if (string.IsNullOrEmpty(brackets))
                return false;
            if (brackets.StartsWith("[") && brackets.EndsWith("]"))
                return true;

            return false;
        }
        
    }
}
