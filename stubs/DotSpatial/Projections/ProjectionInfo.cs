// Stand-in for DotSpatial.Projections.ProjectionInfo: a coordinate system read by ProjNET from WKT; EPSG codes from a small WKT table (ProjNET has none).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ProjNet.CoordinateSystems;
using static System.FormattableString;

namespace DotSpatial.Projections
{
    public class ProjectionInfo
    {
        const string Etrs89 = "GEOGCS[\"GCS_ETRS_1989\",DATUM[\"D_ETRS_1989\",SPHEROID[\"GRS_1980\",6378137.0,298.257222101]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";
        const string Wgs84 = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";

        static string Tm(string name, double lon0, double k, double fe, double fn) => Invariant(
            $"PROJCS[\"{name}\",{Etrs89},PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",{fe:0.0}],PARAMETER[\"False_Northing\",{fn:0.0}],PARAMETER[\"Central_Meridian\",{lon0:0.0}],PARAMETER[\"Scale_Factor\",{k}],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]");

        static readonly Dictionary<int, (string Name, string Wkt)> Epsg = new Dictionary<int, (string, string)>
        {
            [2176] = ("ETRS89 / Poland CS2000 zone 5", Tm("ETRS_1989_Poland_CS2000_Zone_5", 15, 0.999923, 5500000, 0)),
            [2177] = ("ETRS89 / Poland CS2000 zone 6", Tm("ETRS_1989_Poland_CS2000_Zone_6", 18, 0.999923, 6500000, 0)),
            [2178] = ("ETRS89 / Poland CS2000 zone 7", Tm("ETRS_1989_Poland_CS2000_Zone_7", 21, 0.999923, 7500000, 0)),
            [2179] = ("ETRS89 / Poland CS2000 zone 8", Tm("ETRS_1989_Poland_CS2000_Zone_8", 24, 0.999923, 8500000, 0)),
            [2180] = ("ETRS89 / Poland CS92", Tm("ETRS_1989_Poland_CS92", 19, 0.9993, 500000, -5300000)),
            [4326] = ("WGS 84", Wgs84),
            [3857] = ("WGS 84 / Pseudo-Mercator", "PROJCS[\"WGS_1984_Web_Mercator_Auxiliary_Sphere\"," + Wgs84 + ",PROJECTION[\"Pseudo-Mercator\"],PARAMETER[\"False_Easting\",0.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",0.0],PARAMETER[\"Scale_Factor\",1.0],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]"),
        };

        string _wkt;

        public string Name { get; set; }
        public string Authority { get; set; }
        public int AuthorityCode { get; set; }
        internal CoordinateSystem CoordinateSystem { get; private set; }

        public static ProjectionInfo FromEpsgCode(int code) => FromAuthorityCode("EPSG", code);

        public static ProjectionInfo FromAuthorityCode(string authority, int code)
        {
            if (string.Equals(authority, "EPSG", StringComparison.OrdinalIgnoreCase) && Epsg.TryGetValue(code, out var e))
                return new ProjectionInfo { Name = e.Name, Authority = "EPSG", AuthorityCode = code, _wkt = e.Wkt, CoordinateSystem = Parse(e.Wkt) };
            // An EPSG code outside the seven in the table gives an object with only a name and
            // code, no coordinate system, and a null ToEsriString; DotSpatial knows far more
            // codes.
            return new ProjectionInfo { Name = "Unknown coordinate system " + authority + ":" + code, Authority = authority, AuthorityCode = code };
        }

        public static ProjectionInfo Open(string prjFilename) => FromEsriString(File.ReadAllText(prjFilename));

        // The code is the one the WKT names, or the table entry with the same parameters.
        public static ProjectionInfo FromEsriString(string esriString)
        {
            var info = new ProjectionInfo { _wkt = esriString.Trim() };
            try { info.CoordinateSystem = Parse(info._wkt); }
            catch (Exception) { info.Name = "Unknown coordinate system " + Regex.Match(info._wkt, "\"([^\"]*)\"").Groups[1].Value; return info; }
            var cs = info.CoordinateSystem;
            info.Name = cs.Name;
            if (cs.AuthorityCode > 0) { info.Authority = cs.Authority; info.AuthorityCode = (int)cs.AuthorityCode; }
            else foreach (var e in Epsg)
                if (SameParameters(cs, Parse(e.Value.Wkt))) { info.Authority = "EPSG"; info.AuthorityCode = e.Key; break; }
            return info;
        }

        /// <summary>
        /// Returns the stored text as given rather than a string rebuilt from the parameters, as
        /// DotSpatial does.
        /// </summary>
        public string ToEsriString() => _wkt;

        // Same system: equal codes, or the same ellipsoid, projection and parameters.
        public bool Matches(ProjectionInfo other) => other != null && (Equals(other)
            || CoordinateSystem != null && other.CoordinateSystem != null && SameParameters(CoordinateSystem, other.CoordinateSystem));

        public override string ToString() => Name;

        public override bool Equals(object obj) => obj is ProjectionInfo o && (AuthorityCode > 0 || o.AuthorityCode > 0
            ? AuthorityCode == o.AuthorityCode && string.Equals(Authority ?? "EPSG", o.Authority ?? "EPSG", StringComparison.OrdinalIgnoreCase)
            : _wkt == o._wkt);

        public override int GetHashCode() => AuthorityCode > 0 ? AuthorityCode : (_wkt ?? "").GetHashCode();

        static CoordinateSystem Parse(string wkt) => new CoordinateSystemFactory().CreateFromWkt(wkt);

        static bool SameParameters(CoordinateSystem a, CoordinateSystem b)
        {
            if (a is GeographicCoordinateSystem ga && b is GeographicCoordinateSystem gb) return SameEllipsoid(ga, gb);
            if (!(a is ProjectedCoordinateSystem pa && b is ProjectedCoordinateSystem pb)) return false;
            if (!SameEllipsoid(pa.GeographicCoordinateSystem, pb.GeographicCoordinateSystem)) return false;
            if (!string.Equals(pa.Projection.ClassName, pb.Projection.ClassName, StringComparison.OrdinalIgnoreCase)) return false;
            if (Math.Abs(pa.LinearUnit.MetersPerUnit - pb.LinearUnit.MetersPerUnit) > 1e-12) return false;
            foreach (var name in new[] { "central_meridian", "scale_factor", "false_easting", "false_northing", "latitude_of_origin" })
                if (Math.Abs(Parameter(pa, name) - Parameter(pb, name)) > 1e-7) return false;
            return true;
        }

        static bool SameEllipsoid(GeographicCoordinateSystem a, GeographicCoordinateSystem b)
        {
            Ellipsoid ea = a.HorizontalDatum.Ellipsoid, eb = b.HorizontalDatum.Ellipsoid;
            return Math.Abs(ea.SemiMajorAxis - eb.SemiMajorAxis) < 1e-6 && Math.Abs(ea.InverseFlattening - eb.InverseFlattening) < 1e-9;
        }

        static double Parameter(ProjectedCoordinateSystem cs, string name)
        {
            for (int i = 0; i < cs.Projection.NumParameters; i++)
                if (string.Equals(cs.Projection.GetParameter(i).Name, name, StringComparison.OrdinalIgnoreCase)) return cs.Projection.GetParameter(i).Value;
            return 0;
        }
    }
}
