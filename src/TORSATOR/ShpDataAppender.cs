/*
 * Attaches one record of shapefile attribute data to a drawing object as XData, first creating the
 * table definition if the table name is not yet known. It writes two XData blocks through the
 * given transaction. The first, under the TORSATOR application, holds the table name prefixed with
 * '#'. The second, under an application named after the table, holds column names in square
 * brackets alternating with their values.
 */
using System.Data;
using TORSATOR;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    /// <summary>
    /// Odpowiedzialny za dołaczenie danych shp do obiektu rysunkowego.
    /// </summary>
    public class ShpDataAppender
    {
        ObjectId id;

        Transaction tr;

        public ShpDataAppender(ObjectId id, Transaction tr)
        {
            this.id = id;
            this.tr = tr;
        }

        public ShpDataAppender(Entity entity, Transaction tr)
        {
            id = entity.Id;
            this.tr = tr;
        }

        /// <summary>
        /// Tworzy info o table.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <param name="values"></param>
        public ErrorStatus AppendData(string tableName, DataColumnCollection columns, object[] values)
        {
            var shpTables = new ShpTables();
            if (false == shpTables.Names.Contains(tableName)) ShpTableCreator.Create(tableName, columns);

            // for ShpName
            {
                ResultBuffer resultBuffer = TorsaTorData.asResBuf(DxfCode.ExtendedDataRegAppName, "TORSATOR");
                resultBuffer.Add(formatTableName(tableName));
                XData.Save(id, resultBuffer, "TORSATOR", tr);
            }

            ResultBuffer dataBuffer = TorsaTorData.asResBuf(DxfCode.ExtendedDataRegAppName, tableName);
            // values is read by the same index as columns, so it needs at least columns.Count
            // items; for columns ID and NAME with values 7 and "A" the buffer continues "[ID]", 7,
            // "[NAME]", "A".
            for (int i = 0; i < columns.Count; i++)
            {
                dataBuffer.Add(formatColumn(columns[i]));
                dataBuffer.Add(TorsaTorData.asTypedValue(values[i]));
            }

            XData.Save(id, dataBuffer, tableName, tr);

            return ErrorStatus.OK;
        }

        TypedValue formatColumn(DataColumn dataColumn)
        {
            return TorsaTorData.asTypedValue("[" + dataColumn + "]");
        }

        TypedValue formatTableName(string tableName)
        {
            return TorsaTorData.asTypedValue("#" + tableName);
        }
    }
}
