/*
 * Drives the plug-in's own in-CAD test framework from xUnit. It runs the STest and Test_WFS
 * commands in the shared host and searches their printed output, and it runs a suite of two local
 * cases by hand with Console output captured. Before the second STest run, buildings carrying
 * table data are added in a committed transaction so that the command can find them.
 */
using System;
using System.Data;
using System.IO;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace NortaVel.Tests
{
    public class InCadTestsTests
    {
        const string Table = "PL.PZGiK.340.BDOT10k.1061__OT_BUBD_A";

        // STest runs its suite (T_SHP_Select): on a drawing without the BDOT10k buildings its case fails and the
        // suite says so; once two buildings of that table are drawn, the case passes and finds the one school.
        [Fact]
        public void STest_reports_its_case_failed_without_the_data_and_passed_with_it()
        {
            Cad.Host.NewDrawing();
            // On a new, empty drawing the suite's only case has no data to find.
            string empty = Cad.Host.Run("STest");
            Assert.Contains("t_shp_select_i683: FAILED", empty);
            Assert.Contains("T_SHP_Select: 0 passed, 1 failed", empty);

            Cad.Host.Invoke(() =>
            {
                Database db = HostApplicationServices.WorkingDatabase;
                // A single FOBUD column matches the single value passed for each building.
                var columns = new DataTable().Columns;
                columns.Add("FOBUD");
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    // Two buildings of which only the first has the school category, so the case
                    // finds exactly one.
                    foreach (string fobud in new[] { "budynki oświaty, nauki i kultury oraz budynki sportowe", "budynki mieszkalne" })
                    {
                        var pl = new Polyline();
                        pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
                        pl.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
                        ms.AppendEntity(pl);
                        tr.AddNewlyCreatedDBObject(pl, true);
                        // Attaches the row under the table name the case looks for.
                        new TORSATOR.ShpDataAppender(pl.ObjectId, tr).AppendData(Table, columns, new object[] { fobud });
                    }
                    // Committed so that the next STest run sees both polylines and their data.
                    tr.Commit();
                }
            });
            string found = Cad.Host.Run("STest");
            Assert.Contains("w tym 1 z danymi", found);
            Assert.Contains("t_shp_select_i683: OK", found);
            Assert.Contains("T_SHP_Select: 1 passed, 0 failed", found);
        }
    
        // Test_WFS downloads its area once (its server is not here, so the one download fails), then draws.
        [Fact]
        public void Test_WFS_downloads_once()
        {
            string output = Cad.Host.Run("Test_WFS");
            // Exactly one "Downloading: " line: the area is fetched once even though the fetch
            // fails.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "Downloading: "));
        }

        // The framework's own two-argument Equals really asserts: a failing ZWAssert fails its case, the suite goes on.
        [Fact]
        public void A_suite_reports_a_failing_ZWAssert_as_a_failure_and_runs_the_next_case()
        {
            string output = Cad.Host.Invoke(() =>
            {
                TextWriter console = Console.Out;
                var w = new StringWriter();
                // Output is captured because the suite prints its results to Console; the finally
                // restores the host's writer even if a step throws.
                Console.SetOut(w);
                // The order a command-driven run would use: Initialize fills _tests, Evaluate runs
                // the cases, Finalize ends the suite.
                try { var suite = new T_Asserts(); suite.Initialize(); suite.Evaluate(); suite.Finalize(); }
                finally { Console.SetOut(console); }
                return w.ToString();
            });
            Assert.Contains("t_unequal: FAILED: expected <a> but was <b>", output);
            Assert.Contains("t_equal: OK", output);
            Assert.Contains("T_Asserts: 1 passed, 1 failed", output);
        }

        class t_unequal : ZWTests.T_TestCase { public override void Evaluate() { ZWTests.ZWAssert.Equals("a", "b"); } }
        class t_equal : ZWTests.T_TestCase { public override void Evaluate() { ZWTests.ZWAssert.Equals(2, 1 + 1); } }
        class T_Asserts : ZWTests.T_TestSuite
        {
            public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
            {
                // t_unequal is registered first, so t_equal still has to run after a failing case
                // for the counts to read 1 passed, 1 failed.
                _tests.Add(typeof(t_unequal));
                _tests.Add(typeof(t_equal));
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
            }
        }
    }
}
