/*
 * Converts between .NET values and extended-data typed values. code picks a DXF xdata code from a
 * value's runtime type, and type maps a code back to a .NET type. The asTypedValue overloads build
 * TypedValue entries from these, and unknown types fall back to strings.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using System;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR
{

  internal static class TorsaTorData
  {
    internal const string APPNAME           = "TORSATOR";
    internal const string TABLESEPARATOR    = "#";
    /// <summary>
    /// Equals APPNAME followed by TABLESEPARATOR.
    /// </summary>
    internal const string TableFormat       = "TORSATOR#";

    //type casting

    internal static DxfCode code (object v)
    {
      // Int64 gets the same 32-bit integer code as Int32, so type() later reports such values as
      // Int32. DBNull and any unlisted type get the string code.
      if (v is string)
        return DxfCode.ExtendedDataAsciiString;
      else if (v is double)
        return DxfCode.ExtendedDataReal;
      else if (v is Int32)
        return DxfCode.ExtendedDataInteger32;
      else if (v is Int16)
        return DxfCode.ExtendedDataInteger16;
      else if (v is Int64)
        return DxfCode.ExtendedDataInteger32;
      else if (v is System.DBNull)
        return DxfCode.ExtendedDataAsciiString;

      return DxfCode.ExtendedDataAsciiString;       //make this string..
    }


    internal static Type type (Int16 typeCode)
    {
      // Example: 3.5 gets ExtendedDataReal from code(), and type() on that code returns double.
      // Int16, Int32 and string also come back as the same type.
      if (typeCode == Convert.ToInt16 (DxfCode.ExtendedDataAsciiString))
        return typeof (string);
      else if (typeCode == Convert.ToInt16 (DxfCode.ExtendedDataInteger16))
        return typeof (Int16);
      else if (typeCode == Convert.ToInt16 (DxfCode.ExtendedDataInteger32))
        return typeof (Int32);
      else if (typeCode == Convert.ToInt16 (DxfCode.ExtendedDataReal))
        return typeof (double);

      return typeof (string);     //make this string
    }


    internal static TypedValue asTypedValue (Object val)
    {
      return new TypedValue (Convert.ToInt32 (code (val)), val);
    }


    internal static TypedValue asTypedValue (DxfCode dxfcode, Object val)
    {
      return new TypedValue (Convert.ToInt32 (dxfcode), val);
    }

    
    internal static TypedValue asTypedValue (Type dataType, Object val)
    {
      // A DBNull for a declared string, Int32 or double type becomes "", 0 or 0.0 with that type's
      // code. Every other case infers the code from the value itself.
      if (dataType == typeof (string) & val is System.DBNull)
      {
        return new TypedValue (Convert.ToInt32 (DxfCode.ExtendedDataAsciiString), "");
      }
      else if (dataType == typeof (Int32) & val is System.DBNull)
      {
        return new TypedValue (Convert.ToInt32 (DxfCode.ExtendedDataInteger32), 0);
      }

      else if (dataType == typeof (double) & val is System.DBNull)
      {
        return new TypedValue (Convert.ToInt32 (DxfCode.ExtendedDataReal), 0.0);
      }

      return new TypedValue (Convert.ToInt32 (code (val)), val);
    }

    
    internal static ResultBuffer asResBuf (DxfCode dxfcode, Object val)
    {
      return new ResultBuffer (asTypedValue (dxfcode, val));
    }


    public static bool fits (this TypedValue v, DxfCode code)
    {
      // Extension method that is true when the value's type code equals the given DXF code.
      return v.TypeCode == Convert.ToInt32 (code);
    }

  }
}
