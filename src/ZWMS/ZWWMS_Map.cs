/*
 * Holds the selected WMS parameters passed in, plus a public exception field that starts as null.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using WMS;


namespace ZWMS
{
    public class ZWWMS_Map 
    {
        public WMS.WMS_SelectedParams _wmsparams;
        public Exception ES = null;

        public ZWWMS_Map(WMS.WMS_SelectedParams wmsparams, string localization)
        {
            _wmsparams = wmsparams;
        }
    }
}
