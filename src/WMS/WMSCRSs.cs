/*
 * Keeps an ordered list of coordinate systems read from capabilities, with duplicates removed
 * ignoring case, and looks them up by position or by value text. Names and ToString expose the
 * value strings. Projections turns the EPSG entries into DotSpatial projections, and
 * DefaultProjection picks one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WMS
{
    public class WMSCRSs
    {
        List<WMSCoordinates> _CRSs;

        public WMSCRSs()
        {
            _CRSs = new List<WMSCoordinates>();
        }

        public WMSCRSs(WMSCoordinates crs)
        {
            _CRSs = new List<WMSCoordinates>();
            _CRSs.Add(crs);
        }

        public int Count
        {
            get
            {
                return _CRSs.Count;
            }
        }

        public WMSCoordinates this[int key]
        {
            get { return _CRSs[key]; }
            set { _CRSs[key] = value; }
        }

        /// <summary>
        /// Linear search comparing each Value() ignoring case, so "epsg:4326" finds the "EPSG:4326"
        /// entry. Throws KeyNotFoundException when nothing matches.
        /// </summary>
        public WMSCoordinates this[string key]
        {
            get
            {
                foreach (WMSCoordinates crs in _CRSs)
                {
                    if (crs.Value().Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return crs;
                    }

                }

                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Keeps the first entry for each value: adding "EPSG:2180" twice, in any letter case,
        /// leaves one entry in its original position.
        /// </summary>
        public void Add(WMSCoordinates crs)
        {
            WMSCoordinates existed = _CRSs.FirstOrDefault(c => String.Compare(c.Value(), crs.Value(), true) == 0);
            if (existed == null)
                _CRSs.Add(crs);
        }

        public List<string> Names
        {
            get
            {
                List<string> result = new List<string>();

                for (int i = 0; i < _CRSs.Count; i++)
                {
                    WMSCoordinates crs = _CRSs[i];
                    result.Add(crs.Value());
                }
                return result;
            }
        }

        /// <summary>
        /// Rebuilt on every read. Entries that aren't EPSG, such as "CRS:84", are skipped. Codes
        /// whose parse or lookup throws are skipped too, so this list can be shorter than Count.
        /// </summary>
        public List<DotSpatial.Projections.ProjectionInfo> Projections
        {
            get
            {
                List<DotSpatial.Projections.ProjectionInfo> crcs = new List<DotSpatial.Projections.ProjectionInfo>();

                
                foreach(WMSCoordinates coordinates in this._CRSs)
                {
                    WMSEPSG ecoordinates = coordinates as WMSEPSG;
                    if (ecoordinates == null)
                    {
                        continue;
                    }

                    try
                    {
                        crcs.Add(DotSpatial.Projections.ProjectionInfo.FromEpsgCode(ecoordinates.Code));
                    }
                    catch(Exception ex)
                    {

                    }
                }

                return crcs;
            }
        }

        /// <summary>
        /// Returns the EPSG 4326 projection when the list holds an equal one, and otherwise the
        /// first resolvable projection. With none resolvable, First throws
        /// InvalidOperationException. The list is rebuilt on each use.
        /// </summary>
        public DotSpatial.Projections.ProjectionInfo DefaultProjection
        {
            get
            {
                DotSpatial.Projections.ProjectionInfo p4326 = DotSpatial.Projections.ProjectionInfo.FromEpsgCode(4326);
                if (this.Projections.Contains(p4326))
                    return p4326;

                return this.Projections.First();
            }
        }

        /// <summary>
        /// Example: a WGS84 entry followed by a CRS84 entry gives "EPSG:4326,CRS:84".
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", this.Names);
        }
    }
}
