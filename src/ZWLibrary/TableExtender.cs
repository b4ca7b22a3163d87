/*
 * Fills an existing table from a DataTable and sizes its columns for the text. Insert sets the
 * size, writes headers to row 1 and records from row 2, steps a ProgressBar per record and
 * regenerates the layout. EnsureWordsNotWrapping widens columns using an estimate from text length
 * and height.
 */
using System;
using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    public static class TableExtender
    {
        // row 0: title (left to the caller), row 1: column names, then a row for each record
        public static ErrorStatus Insert(this Table table, DataTable data, Transaction tr, string progressMessage)
        {
            if (data == null || data.Columns.Count == 0) return ErrorStatus.InvalidInput;
            // Two extra rows hold the title and the header, so 5 records and 3 columns give a 7 by
            // 3 table.
            table.SetSize(data.Rows.Count + 2, data.Columns.Count);
            for (int c = 0; c < data.Columns.Count; c++) table.Cells[1, c].Value = data.Columns[c].ColumnName;
            ProgressBar progress = new ProgressBar(progressMessage, data.Rows.Count);
            for (int r = 0; r < data.Rows.Count; r++)
            {
                progress.Step();
                for (int c = 0; c < data.Columns.Count; c++)
                {
                    object value = data.Rows[r][c];
                    // DBNull and null both become empty text, and other values are stored as their
                    // ToString text.
                    table.Cells[r + 2, c].Value = value == DBNull.Value || value == null ? "" : value.ToString();
                }
            }
            progress.Stop();
            table.GenerateLayout();
            return ErrorStatus.OK;
        }

        // widens the columns to hold their longest text on one line
        public static void EnsureWordsNotWrapping(this Table table, Transaction tr)
        {
            for (int c = 0; c < table.Columns.Count; c++)
            {
                double width = table.Columns[c].Width;
                // Starts at row 1, so the title row never affects the width.
                for (int r = 1; r < table.Rows.Count; r++)
                {
                    Cell cell = table.Cells[r, c];
                    string text = cell.Value == null ? "" : cell.Value.ToString();
                    // Cells without their own text height are measured as if 0.18 high.
                    double height = cell.TextHeight ?? 0.18;
                    // The estimate is (characters + 2) × height × 0.9, so "Total" at height 0.18
                    // gives 7 × 0.18 × 0.9 ≈ 1.13. It is used only if it is larger than the
                    // current width, so columns never get narrower.
                    width = Math.Max(width, (text.Length + 2) * height * 0.9);
                }
                table.Columns[c].Width = width;
            }
            table.GenerateLayout();
        }
    }
}
