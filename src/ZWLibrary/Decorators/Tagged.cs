/*
 * Adds text marks to an entity's extended data under one application name and checks for them,
 * using the transaction given at construction. Mark reads the current buffer through XData.Get,
 * appends an ASCII string and writes it back with XData.Save, which registers the name and opens
 * the entity for write.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary.Decorators
{
    // Marks on entities: texts kept in the XData of one application.
    public class Tagged
    {
        string _appName;
        Transaction _tr;

        public Tagged(string appName, Transaction tr)
        {
            _appName = appName;
            _tr = tr;
        }

        public ErrorStatus Mark(Entity ent, string mark)
        {
            if (ent == null) return ErrorStatus.NullObjectPointer;
            // An existing mark returns OK without writing, so the same text is not stored twice by
            // this method.
            if (IsMarked(ent, mark)) return ErrorStatus.OK;
            // With no data yet, a new buffer starts with the application name, as extended data
            // requires.
            ResultBuffer data = XData.Get(ent, _appName) ?? new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _appName));
            data.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, mark));
            return XData.Save(ent, data, _appName, _tr);
        }

        public bool IsMarked(Entity ent, string mark)
        {
            ResultBuffer data = XData.Get(ent, _appName);
            if (data == null) return false;
            foreach (TypedValue value in data)
            {
                // Only ASCII string values are compared, so the leading application name entry
                // never matches a mark.
                if (value.TypeCode == (short)DxfCode.ExtendedDataAsciiString && mark.Equals(value.Value)) return true;
            }
            return false;
        }
    }
}
