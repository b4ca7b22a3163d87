/*
 * Finds entities by querying their attribute table. Select runs a DataTable filter expression such
 * as "NAME = 'A1'" and turns each matching row's HANDLE into an object id.
 */
using System.Data;
using TORSATOR.SHP.model;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    /// <summary>
    /// Selects  entities by searching the data table
    /// </summary>
    public class ZwShp_Selector
    {
        public DataTable Table;
        public ZwShp_Selector( DataTable table)
        {
            Table = table;
        }
        public ZwShp_Selector(ObjectIdCollection items)
        {
            Table = ShpEntities.Create(items).Table;
        }
        public ObjectIdCollection Select(string query) {
            // A null query or table gives null, while no matches give an empty collection.
            if (query == null) return null;
            if (Table == null) return null;
            var records = Table.Select(query);
            var res = new ObjectIdCollection();
            foreach (var d in records)
            {
                var zw = new ZWObjectId(d["HANDLE"].ToString());
                res.Add(zw.Id);
            }
            return res;
        }
            
       
    }
  }
