/*
 * Supplies a symbol width either as a fixed value or by multiplying a numeric attribute of a
 * record by a constant factor, as in "W*0,5".
 */
using System.Data;
using Library;

namespace TORSATOR.SHP.Drawers.Components
{
    class FixedSymbolWidth : SHP_BDOT10k_SymbolWidthProvider
    {
        double width;

        public FixedSymbolWidth(double width)
        {
            this.width = width;
        }

        public double Get()
        {
            return width;
        }
    }

    class ExpresionSymbolWidth : SHP_BDOT10k_SymbolWidthProvider
    {
        string expresion;
        object[] attributes;
        DataColumnCollection columns;

        public ExpresionSymbolWidth(string expresion, object[] attributes, DataColumnCollection columns)
        {
            this.expresion = expresion;
            this.attributes = attributes;
            this.columns = columns;
        }

        public double Get()
        {
            // Only an expression with exactly one '*' is evaluated; anything else yields 0. For
            // example, if attribute W holds "3,2", then "W*0,5" gives 3.2 × 0.5 = 1.6.
            var parts = expresion.Split(new char[] { '*' });
            if (parts.Length == 2)
            {
                var v1 = DataAsDouble(parts[0]);
                var n = parts[1];
                n = n.Replace(",", ".");
                var v2 = UIS_String.AsDouble(n);
                return v1 * v2;
            }
            return 0;
        }

        /// <summary>
        /// The name part is used as written, without trimming, and an unknown column yields 0.
        /// Decimal commas are turned into dots before parsing.
        /// </summary>
        double DataAsDouble(string attributeName)
        {
            var colidx = columns.IndexOf(attributeName);
            if (colidx < 0) return 0;
            var v = attributes[colidx].ToString();
            v = v.Replace(",", ".");
            return UIS_String.AsDouble(v);
        }
    }
}
