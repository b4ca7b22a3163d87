/*
 * Builds a drawing table from the attribute data of a set of entities. Draw creates the table at
 * the origin in the database's current table style and cuts the entities' data down to HANDLE plus
 * the filtered columns. It then inserts the rows and scales the table about the origin only when
 * insertion succeeds. Tr and FilteredColumns must be set before Draw.
 */
using System.Collections.Generic;
using System.Data;
using TORSATOR.SHP.model;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    /// <summary>
    /// Table reporting the attribute data of the given entities
    /// </summary>
    public class Shp_Report_Table
    {
        ObjectIdCollection _items;
        public Shp_Report_Table(ObjectIdCollection items) 
        {
            _items = items;
        }
        public string Header { get; set; }
        public Transaction Tr { get;  set; }

        public Table Table { get; set; }
        public List<string> FilteredColumns { get; set; }
        public ErrorStatus Draw(double scale){
            if (_items == null) return ErrorStatus.InvalidInput;
            Table = new Table();
            Table.SetDatabaseDefaults();

            Database db = HostApplicationServices.WorkingDatabase;
            Table.TableStyle = db.Tablestyle;
            Table.Position = Point3d.Origin;
            ShpEntities entities = ShpEntities.Create( _items,Tr);
            if (entities == null) return ErrorStatus.InvalidInput;
            if (entities.Table == null) return ErrorStatus.InvalidInput;
            var data = entities.Table;
            var filtered =  Filter(data);
            Table.Cells[0, 0].Value = Header;
            var ers = Table.Insert(filtered,Tr,TorsaTor_Text.Get("IDS_Table_ProgressMessage"));
            // Header is written again after Insert, so the title cell holds Header whatever Insert
            // left there.
            Table.Cells[0, 0].Value = Header;
            Table.EnsureWordsNotWrapping(Tr);
            // On an insert error, the table stays unscaled and that status is returned.
            if (ers != ErrorStatus.OK) {
                return ers;
            }
            Table.TransformBy(Matrix3d.Scaling(scale,Point3d.Origin));
            return ErrorStatus.OK;
        }
        /// <summary>
        /// HANDLE always comes first, then the filtered columns in list order. Each name must exist
        /// in the source data, and a repeated name or a listed HANDLE makes Columns.Add throw.
        /// </summary>
        private DataTable Filter(DataTable data)
        {
            var res = new DataTable();
            res.Columns.Add("HANDLE", data.Columns["HANDLE"].DataType);
            foreach (string name in FilteredColumns)
            {  
                res.Columns.Add(name, data.Columns[name].DataType);
            }
            foreach (DataRow row in data.Rows)
            {
                var nr =  res.NewRow();
                nr["HANDLE"] = row["HANDLE"];
                foreach(string name in FilteredColumns)
                {
                    nr[name] = row[name];
                }
                res.Rows.Add(nr);
            }
            return res;
        }
    }
}
