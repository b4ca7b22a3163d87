/*
 * Groups selected drawing objects by the shapefile table their data came from and merges their
 * attribute values for display. The constructor wraps each id with ShpEntityFactory and files it
 * under its table name. The properties then read across all groups, and Data combines every
 * table's column list with the values each group holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    /// <summary>
    /// Reprezentuje tabele tabelę bazy danych zrobioną na listę. Zawiera dodatkowo informację o nazwie tabeli
    /// skąd daner pochodzą oraz liczbę elementów na liście.
    /// </summary>
    public class ShpEntitiesByTableName : Dictionary<string, ShpEntities>
    {
        public ShpEntitiesByTableName()
        {
        }

        /// <summary>
        /// Tworzy tabelę danych na podstawie zbioru obiektów
        /// </summary>
        /// <param name="ids"></param>
        public ShpEntitiesByTableName(ObjectIdCollection ids, Transaction tr)
        {
            // ids must not be null, since its Count is read first.
            var progress = new ZWLibrary.ProgressBar(TorsaTor_Text.Get("IDS_EntitesSplitByTable_Processing"), ids.Count);
            foreach (ObjectId id in ids)
            {
                progress.Step();
                ShpEntity entity = ShpEntityFactory.Create(id, tr);

                // Objects that yield no entity or no table name are left out, so Count can be zero
                // for a non-empty selection.
                if (entity == null) continue;

                string tablename = entity.Tablename;

                if (string.IsNullOrEmpty(tablename)) continue;

                if (Keys.Contains(tablename)) this[tablename].Add(entity);
                else Add(tablename, new ShpEntities(entity));
            }

            progress.Stop();
        }

        /// <summary>
        /// Tabele pochodzące ze zbioru zaznaczeń
        /// </summary>
        public List<string> TablesNames
        {
            get
            {
                var result = new List<string>();
                foreach (var item in this)
                {
                    result.Add(item.Key);
                }
                return result;
            }
        }

        /// <summary>
        /// Rozmiar wszystkich tabel
        /// </summary>
        public int AllItemsCount
        {
            get
            {
                var result = 0;
                foreach (var item in this)
                {
                    result += item.Value.Count;
                }

                return result;
            }
        }

        /// <summary>
        /// Flattens the ids of every group in dictionary order; Shp_tab hands this list to
        /// ShpEntity_Modificator when a grid value changes.
        /// </summary>
        internal ObjectIdCollection Ids
        {
            get
            {
                var result = new ObjectIdCollection();
                foreach (var item in this)
                {
                    var ids = item.Value.Ids;
                    foreach (ObjectId id in ids)
                    {
                        result.Add(id);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Jeżeli wszystkie obiekty z tablicy mają te same dane dla danej właściwości, to zwróć je, 
        /// w innym przypadku zwróć IDS_Varies
        /// </summary>
        public Dictionary<string, object> Data
        {
            get
            {
                var result = new Dictionary<string, object>();

                List<string> keys = TablesNames;

                foreach (var table in keys)
                {
                    DataTable dt = new ShpTables().Get(table);
                    foreach (DataColumn column in dt.Columns)
                    {
                        // Columns come from each table's schema and start as empty strings, so a
                        // column that no group reports stays empty.
                        if (!result.ContainsKey(column.ColumnName)) result.Add(column.ColumnName, "");
                    }
                }

                var filled = new HashSet<string>();
                foreach (var shpTable in this)
                {
                    if (shpTable.Value == null) continue;

                    var source = shpTable.Value.Data;
                    foreach (var sourceKvp in source)
                    {
                        // Throws if a group reports a key that no table schema listed.
                        var target = result[sourceKvp.Key];

                        if (filled.Add(sourceKvp.Key))
                        {
                            result[sourceKvp.Key] = sourceKvp.Value;
                            continue;
                        }

                        // The first value seen for a key is kept, and any later value that differs
                        // by Equals turns it into the Varies text, which then stays. For example,
                        // NAME "A" then "A" gives "A", while "A" then "B" gives Varies.
                        if (Equals(target, sourceKvp.Value)) continue;

                        result[sourceKvp.Key] = TorsaTor_Text.Get("IDS_Varies");
                    }
                }
                return result;
            }
        }
    }
}
