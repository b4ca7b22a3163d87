/*
 * Registers one test. It collects the drawing's shapefile entities for a fixed table name, builds
 * their attribute table and counts the rows that match a filter expression, printing each count.
 * The entity and table work runs in one transaction that is committed at the end.
 */
using System;
using System.Linq;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;
using TORSATOR.SHP;
using ZWTests;

namespace TORSATOR.SHP.tests
{
	class T_SHP_Select: ZWTests.T_TestSuite
	{
		public override ErrorStatus Initialize()
		{
           _tests.Add(typeof(t_shp_select_i683));

           return ErrorStatus.OK;
		}
		
	}

    class t_shp_select_i683 : T_TestCase
    {
        public override void Evaluate()
        {
            var tablename = "PL.PZGiK.340.BDOT10k.1061__OT_BUBD_A";
            var szukany = "FOBUD = 'budynki oświaty, nauki i kultury oraz budynki sportowe'";

            var allShps = ShpFilterByTableName.Filter(tablename);
            printTableContent(allShps, tablename);

            // The ids are collected before the transaction starts; ShpEntities.Create and the
            // selection then run inside it.
            base.startTransaction();
            var shpEnts = ShpEntities.Create(allShps , tr);
            ZWPrinter.Print("FilteredItems count = " + shpEnts.Count);

            

            var table =shpEnts.Table;
            ZWPrinter.NewLine();
            ZWPrinter.Print("odczytana tabela zawiera "+table.Rows.Count+" wierszy ");

            // The expression held in szukany is evaluated against the rows of this table, and the
            // printed count is the number of rows selected.
            var selector = new ZwShp_Selector(table);
            var selected = selector.Select(szukany);
            ZWPrinter.NewLine();
            ZWPrinter.Print("w tym " + selected.Count + " z danymi: " + szukany);

           tr.Commit();
    

           
        }

        private void printTableContent(ObjectIdCollection allShps, string tablename)
        {
            ZWPrinter.NewLine();
            ZWPrinter.Print("W rysunku znaleziono " + allShps.Count + " elementów z tabelą: " + tablename);
        }
    }
}
