/*
 * Holds a list of projections looked up by name. NameOf prefers the name of a listed projection
 * that is the Same one, then "EPSG:" plus the authority code (for example EPSG:4326), then the
 * projection's own name. Same compares authority codes when both are positive, and otherwise uses
 * Matches.
 */
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Projections;

namespace GIS
{
    public class Projections : List<ProjectionInfo>
    {
        public List<string> Names => this.Select(p => p.Name).ToList();

        /// <summary>
        /// Gives null when no projection has this exact name.
        /// </summary>
        public ProjectionInfo this[string name] => Find(p => p.Name == name);

        public string NameOf(ProjectionInfo projection)
        {
            ProjectionInfo named = Find(p => Same(p, projection));
            if (named != null)
                return named.Name;
            if (projection.AuthorityCode > 0)
                return "EPSG:" + projection.AuthorityCode;
            return projection.Name;
        }

        public static bool Same(ProjectionInfo a, ProjectionInfo b)
        {
            if (a == null || b == null)
                return false;
            if (a.AuthorityCode > 0 && b.AuthorityCode > 0)
                return a.AuthorityCode == b.AuthorityCode;
            return a.Matches(b);
        }
    }
}
