/*
 * Implements the TorsaTor_Select command: a dialog lets the user pick a table and build a query,
 * the query is run against that table's data, and the matching object ids are selected in the
 * drawing. A transaction is started in initialize, handed to the dialog, kept open through
 * evaluate and committed in finalize. Finalize also runs when the dialog is cancelled, so the
 * transaction is not left open.
 */
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Library;
using Library.Import_SHP;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

using NortaVel;
using ZWLibrary;

namespace TORSATOR
{
    class Shp_Select_cmd : Gis_cmd
    {
        const string commandName = "TorsaTor_Select";

        public string Query { get; private set; }
        public override string cmdname()
        {
            return commandName;
        }

        [CommandMethod("TorsaTor_Select")]
        public static void Select()
        {
            using Shp_Select_cmd c = new Shp_Select_cmd();
            if (c.initialize() != ErrorStatus.OK)
                return;
            c.evaluate();
            c.finalize();
        }

        string selectedTableName;
        ShpEntities FilteredItems { get; set; }

        protected override ErrorStatus initialize()
        {
            ErrorStatus es = base.initialize();
            if (es != ErrorStatus.OK)
                return es;

            startTransaction();

            using Shp_Select_dlg dlg = new Shp_Select_dlg(tr);
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                finalize();
                return ErrorStatus.UserExit;
            }
            Query = dlg.Query();

            selectedTableName = dlg.SelectedTable;
            // The filtered items for the chosen table supply the DataTable that evaluate queries.
            FilteredItems = dlg.ItemsByTable[selectedTableName];
            
            return ErrorStatus.OK;
        }

        private void evaluate()
        {
            // select the shp based on the query
            DataTable table = FilteredItems.Table;

            ZwShp_Selector selector = new ZwShp_Selector(table);
            ZWPrinter.Print(this.Query);
            // Returns the ids of the rows that match the query, and these then become the
            // drawing's selection.
            ObjectIdCollection oids = selector.Select(this.Query);

            // select the entities in the drawing
            SelectorByObjectIds.Select(oids);
        }
        
        void finalize()
        {
            tr.Commit();
        }


    }
    /// <summary>
    /// Passes the command's open transaction to TorsaTor_Select_dlg unchanged.
    /// </summary>
    class Shp_Select_dlg : TorsaTor_Select_dlg
    {
        public Shp_Select_dlg(ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
            : base(tr)
        { }
    }
}
