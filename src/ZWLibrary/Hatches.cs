/*
 * Supplies a fixed list of hatch pattern names, starting with SOLID. Nothing is read from the
 * drawing or from a pattern file.
 */
using System.Collections.Generic;

namespace ZWLibrary
{
    // Names of the predefined hatch patterns of the CAD (its pattern file).
    public static class Hatches
    {
        public static List<string> Names
        {
            get
            {
                // A new list is built on each read, so a caller may change its copy without
                // affecting later reads.
                return new List<string> {
                    "SOLID", "ANGLE", "ANSI31", "ANSI32", "ANSI33", "ANSI34", "ANSI35", "ANSI36", "ANSI37", "ANSI38",
                    "AR-B816", "AR-B816C", "AR-B88", "AR-BRELM", "AR-BRSTD", "AR-CONC", "AR-HBONE", "AR-PARQ1",
                    "AR-RROOF", "AR-RSHKE", "AR-SAND", "BOX", "BRASS", "BRICK", "BRSTONE", "CLAY", "CORK", "CROSS",
                    "DASH", "DOLMIT", "DOTS", "EARTH", "ESCHER", "FLEX", "GRASS", "GRATE", "GRAVEL", "HEX", "HONEY",
                    "HOUND", "INSUL", "LINE", "MUDST", "NET", "NET3", "PLAST", "PLASTI", "SACNCR", "SQUARE", "STARS",
                    "STEEL", "SWAMP", "TRANS", "TRIANG", "ZIGZAG" };
            }
        }
    }
}
