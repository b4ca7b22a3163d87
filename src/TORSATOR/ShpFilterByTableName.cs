/*
 * Selects the drawing objects matched by xdata for the given table name, delegating entirely to
 * the library selection helper.
 */
using GeoAPI.Operation;

using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace TORSATOR
{
    class ShpFilterByTableName
    {
        static internal ObjectIdCollection Filter(string tableName)
        {
            return ZWLibrary.SSGet.ByXData(tableName);
        }
    }
}
