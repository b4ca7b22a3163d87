/*
 * Shows one editable row per column of a DataTable and turns the ticked rows into a filter
 * expression for DataTable.Select. SetProperties stores the table and builds the rows.
 * UniqueValues reads that table to list the values already present in a row's field. Query walks
 * the rows in grid order and asks literal to format each value by the column's data type. All
 * three use the stored table, so SetProperties must come first; with no table, every value is
 * quoted as a string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace GIS
{
    // One row per field of a table: use it?, field, comparison, value, and the operator joining it to the next used row
    public class Gis_Select_grid : DataGridView
    {
        public const string COLUMN_SEL_NAME = "sel";
        public const string COLUMN_PROPERTY_NAME = "property";
        public const string COLUMN_COMPARE_NAME = "compare";
        public const string COLUMN_VALUE_NAME = "value";
        public const string COLUMN_OPERATOR_NAME = "operator";

        /// <summary>
        /// These are the items of the compare combo; the first one is the default for new rows.
        /// Choosing LIKE makes literal quote the value even for number, bool and date columns.
        /// </summary>
        public static readonly string[] Comparisons = { "=", "<>", "<", "<=", ">", ">=", "LIKE" };
        public static readonly string[] Operators = { "AND", "OR" };

        DataTable _table;

        public Gis_Select_grid()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Columns.Add(new DataGridViewCheckBoxColumn { Name = COLUMN_SEL_NAME, HeaderText = "Use", FillWeight = 30 });
            Columns.Add(new DataGridViewTextBoxColumn { Name = COLUMN_PROPERTY_NAME, HeaderText = "Property", ReadOnly = true, FillWeight = 100 });
            var compare = new DataGridViewComboBoxColumn { Name = COLUMN_COMPARE_NAME, HeaderText = "Compare", FillWeight = 50 };
            compare.Items.AddRange(Comparisons);
            Columns.Add(compare);
            Columns.Add(new DataGridViewTextBoxColumn { Name = COLUMN_VALUE_NAME, HeaderText = "Value", FillWeight = 100 });
            var op = new DataGridViewComboBoxColumn { Name = COLUMN_OPERATOR_NAME, HeaderText = "Operator", FillWeight = 50 };
            op.Items.AddRange(Operators);
            Columns.Add(op);
            // Checkbox and combo cells are committed as soon as they change, so their Value is
            // updated without leaving the cell and Query sees a fresh tick at once. Text cells
            // stay in edit mode until the user leaves them.
            CurrentCellDirtyStateChanged += (s, e) => { if (IsCurrentCellDirty && !(CurrentCell is DataGridViewTextBoxCell)) CommitEdit(DataGridViewDataErrorContexts.Commit); };
        }

        public DataTable Table => _table;

        public void SetProperties(DataTable table)
        {
            _table = table;
            // The old rows are dropped first. A null table leaves an empty grid and a null Table.
            Rows.Clear();
            if (table == null) return;
            foreach (DataColumn c in table.Columns)
            {
                if (c.ColumnName == "HANDLE") continue;
                // Each new row starts unticked, with "=", an empty value and AND. The HANDLE
                // column gets no row.
                Rows.Add(false, c.ColumnName, Comparisons[0], "", Operators[0]);
            }
        }

        // the distinct values of a row's field, sorted
        public List<string> UniqueValues(int row)
        {
            // The culture comparer both removes duplicates and sorts. DBNull cells are skipped,
            // and the other values are turned into text with the invariant culture, so 2.5 lists
            // as "2.5".
            var res = new SortedSet<string>(StringComparer.CurrentCulture);
            string column = Rows[row].Cells[COLUMN_PROPERTY_NAME].Value as string;
            if (_table != null && column != null)
                foreach (DataRow r in _table.Rows) if (r[column] != DBNull.Value) res.Add(Convert.ToString(r[column], CultureInfo.InvariantCulture));
            return new List<string>(res);
        }

        // DataTable.Select syntax, e.g. [FOBUD] = 'x' AND [ID] > 5
        public string Query()
        {
            string query = "", join = null;
            foreach (DataGridViewRow row in Rows)
            {
                // A row counts only when its checkbox value is a bool true; a null cell is skipped
                // like false.
                if (!(row.Cells[COLUMN_SEL_NAME].Value is bool used) || !used) continue;
                string column = row.Cells[COLUMN_PROPERTY_NAME].Value as string;
                string compare = row.Cells[COLUMN_COMPARE_NAME].Value as string ?? "=";
                string value = Convert.ToString(row.Cells[COLUMN_VALUE_NAME].Value) ?? "";
                // The operator of a row is written only when a later ticked row follows it, so the
                // last ticked row's operator is never used. For example, A ticked with OR, B
                // unticked and C ticked gives "[A] = 'x' OR [C] > 5".
                if (join != null) query += " " + join + " ";
                // The column name goes in brackets, with any "]" inside it escaped by a backslash.
                query += "[" + column.Replace("]", "\\]") + "] " + compare + " " + literal(column, value, compare);
                join = row.Cells[COLUMN_OPERATOR_NAME].Value as string ?? Operators[0];
            }
            return query;
        }

        string literal(string column, string value, string compare)
        {
            // The column type comes from the stored table. When there is no table or the column is
            // not in it, string is used, so the value is quoted.
            Type type = _table != null && _table.Columns.Contains(column) ? _table.Columns[column].DataType : typeof(string);
            bool number = type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(double) || type == typeof(float) || type == typeof(decimal);
            if (number && compare != "LIKE")
            {
                double d;
                // A comma is accepted as the decimal mark, so "3,5" becomes 3.5 and is written
                // without quotes. Text that does not parse falls through and is quoted as a
                // string.
                if (double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d.ToString(CultureInfo.InvariantCulture);
            }
            // Only "true", in any letter case and with spaces trimmed, gives true; every other
            // text, including empty, gives false.
            if (type == typeof(bool) && compare != "LIKE") return value.Trim().ToLowerInvariant() == "true" ? "true" : "false";
            if (type == typeof(DateTime) && compare != "LIKE") return "#" + value + "#";
            // Single quotes are doubled, so O'Neil is written as 'O''Neil'.
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
