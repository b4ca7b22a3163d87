/*
 * Models a coordinate system request parameter. Its label depends on the WMS version, and its
 * value is a prefix from Tag followed by a code from ver. EPSG subclasses use the prefix "EPSG:"
 * and take their code from EPSG, WMSCRS subclasses use "CRS:", and WMSEPSG_fixed holds a code
 * given at run time.
 */
using GIS.Model;
using System;

namespace WMS
{
    public abstract class WMSCoordinates : GisParam
    {
        WMSVersion _v;
        public abstract string Tag();
        protected abstract string ver();

        public WMSCoordinates(WMSVersion v)
        {
            _v = v;
        }

        /// <summary>
        /// Version 1.3.0 names the parameter CRS; any other version, including null, gives SRS.
        /// </summary>
        public override string Label()
        {
            if (_v is WMS_Ver1_3_0)
                return "CRS";

            return "SRS";
        }

        public override string Value()
        {
            return Tag() + ver();
        }
    }

    public abstract class WMSEPSG : WMSCoordinates
    {
        public abstract string EPSG();

        public WMSEPSG(WMSVersion v) : base(v)
        {

        }

        public override string Tag()
        {
            return "EPSG:";
        }

        protected override string ver()
        {
            return EPSG();
        }

        /// <summary>
        /// Parses the code on each read; a non-numeric code such as "AUTO:42001" throws
        /// FormatException.
        /// </summary>
        public int Code
        {
            get
            {
                return int.Parse( EPSG());
            }
        }
    }

    public class WMSEPSG_fixed : WMSEPSG
    {
        string _epsg;
        public WMSEPSG_fixed(WMSVersion v, string epsg) : base(v)
        {
            // Removes every case-sensitive "EPSG:", so "EPSG:3857" stores "3857". Other prefixes
            // stay, and Value() then reads, for example, "EPSG:CRS:27".
            epsg = epsg.Replace(Tag(), "");
            _epsg = epsg;
        }

        public WMSEPSG_fixed(WMSVersion v, DotSpatial.Projections.ProjectionInfo projection) : base(v)
        {
            this._epsg = projection.AuthorityCode.ToString();
        }

        public override string EPSG()
        {
            return _epsg;
        }
    }

    public abstract class WMSCRS : WMSCoordinates
    {
        public WMSCRS(WMSVersion v) : base(v)
        {

        }
   
        public override string Tag()
        {
            return "CRS:";
        }
    }

}
