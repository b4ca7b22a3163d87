/*
 * Picks, from a list of part ranges, the part whose bounding envelope covers the largest area.
 */
using DotSpatial.Data;
using System.Collections.Generic;

namespace TORSATOR.SHP.services
{
    class SHP_ExternalLoopFinder
    {
        public SHP_ExternalLoopFinder(List<PartRange> parts)
        {
            this.parts = parts;
        }

        List<PartRange> parts;

        /// <summary>
        /// The list must hold at least one part. The comparison is strict, so ties keep the earlier
        /// part and all-zero areas return parts[0]; areas 4, 9, 9 pick the second part.
        /// </summary>
        internal PartRange Find()
        {
            double max = 0;
            var result = parts[0];
            foreach (var p in parts)
            {
                var extent = p.CalculateExtent();
                var area = extent.ToEnvelope().Area;
                if (area > max)
                {
                    result = p;
                    max = area;
                }
            }
            return result;
        }
    }
}
