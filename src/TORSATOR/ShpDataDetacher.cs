/*
 * Removes the shapefile XData that ShpDataAppender writes. Table names are read back from the
 * '#'-prefixed entries under the TORSATOR application. For each one, both the TORSATOR block and
 * the table's block are replaced by a buffer made from just the application name, which strips
 * that application's data.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    /// <summary>
    /// Odpowiedzialan za dwowadzenie obiektu rysunkowego do stanu sprzed przyłączenia informacji.
    /// </summary>
    public class ShpDataDetacher
    {
        public static ErrorStatus Run(ObjectId id, string tableName, Transaction tr)
        {
            var obj = tr.GetObject(id, OpenMode.ForWrite);
            if (obj == null) return ErrorStatus.InvalidObjectState;

            obj.XData = TorsaTorData.asResBuf(DxfCode.ExtendedDataRegAppName, "TORSATOR");
            obj.XData = TorsaTorData.asResBuf(DxfCode.ExtendedDataRegAppName, tableName);

            return ErrorStatus.OK;
        }

        public ErrorStatus Run(ObjectId id, Transaction tr)
        {
            var resultBuffer = ZWLibrary.XData.Get(id, "TORSATOR", tr);
            if (resultBuffer == null) return ErrorStatus.NotSavedAsWblock;

            var enumerator = resultBuffer.GetEnumerator();
            // Skips the first entry, the application name itself, so only table names are
            // processed.
            enumerator.MoveNext();

            while (enumerator.MoveNext())
            {
                var item = enumerator.Current.Value.ToString();
                item = item.Replace("#", "");

                Run(id, item, tr);
            }
            return ErrorStatus.OK;
        }

        public ErrorStatus Run(ObjectIdCollection ids, Transaction tr)
        {
            if (ids == null) return ErrorStatus.OK;
            if (ids.Count == 0) return ErrorStatus.OK;

            var result = ErrorStatus.OK;

            foreach (ObjectId item in ids)
            {
                var exitcode = Run(item, tr);

                // When several ids fail, only the last non-OK status is returned; null or empty
                // input returns OK.
                if (exitcode != ErrorStatus.OK)
                    result = exitcode;
            }

            return result;
        }
    }
}
