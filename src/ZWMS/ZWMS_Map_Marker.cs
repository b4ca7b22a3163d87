/*
 * Creates and recognises extended data that tags a map object. The result buffer holds the
 * registered application name "ZWMS" followed by the map path as an ASCII string.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using WMS;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Runtime;


namespace ZWMS
{
    public class ZWMS_Map_Marker
    {
        public static string TAG = "ZWMS";

        public static ResultBuffer CreateMarker(string MapPath)
        {
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, TAG));
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, MapPath));

            return rb;
        }
        public static bool IsMarked(DBObject map)
        {
            // A null result means the object has no XData registered under TAG.
            var XDATA = ZWLibrary.XData.Get(map, TAG);
            if (XDATA == null)
                return false;
            var enumerator = XDATA.GetEnumerator();
            enumerator.MoveNext();
            // Only the first value, the application name, is inspected. The stored map path plays
            // no part in the test.
            string marker = (string)enumerator.Current.Value;
            if (string.IsNullOrEmpty(marker))
                return false;
            else if (!marker.Equals(TAG))
                return false;
            return true;
        }
    }
}
