/*
 * Turns the CRS codes reported by a server response, supplied by a subclass, into a deduplicated
 * list of projections. CRC then prefers the drawing's active projection when the response offers
 * it and otherwise falls back to the response's default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Projections;

namespace GIS
{
    public abstract class Gis_Import_Model
    {
        protected ProjectionInfo _activeProjection;

        public Gis_Import_Model(ProjectionInfo activeProjection)
        {
            _activeProjection = activeProjection;
        }

        protected abstract ProjectionInfo ResponseDefaultCRS { get; }

        protected abstract List<string> ResponseCRSs { get; }

        public List<ProjectionInfo> Projections
        {
            get
            {
                List<ProjectionInfo> result = new List<ProjectionInfo>();
                // The list is rebuilt on each access; codes that do not resolve, or that throw,
                // are skipped without notice.
                foreach (string crs in ResponseCRSs)
                {
                    try
                    {
                        ProjectionInfo p = GML.OGC.CRS.ByGMLCode(crs)?.Projection;
                        // Duplicates are detected with GIS.Projections.Same, so two codes for the
                        // same projection yield one entry.
                        if (p != null && !result.Any(r => GIS.Projections.Same(r, p)))
                            result.Add(p);
                    }
                    catch (Exception)
                    {
                    }
                }
                return result;
            }
        }

        public bool ResponseContainsFixedProjection()
        {
            // Compares with Same rather than reference equality, since each Projections call
            // creates new objects.
            return Projections.Any(p => GIS.Projections.Same(p, _activeProjection));
        }

        public ProjectionInfo CRC => ResponseContainsFixedProjection() ? _activeProjection : ResponseDefaultCRS;
    }
}
