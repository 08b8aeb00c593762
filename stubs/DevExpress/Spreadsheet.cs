// Stand-in for DevExpress: the spreadsheet control and worksheet cells that frmCountResults reads.
// A workbook file (.xlsx, .xls, .csv) is read through ExcelDataReader; the first sheet is kept and shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using ExcelDataReader;

namespace DevExpress.Spreadsheet
{
    public class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet> { new Worksheet() };
    }

    public class Worksheet
    {
        internal List<object[]> Rows = new List<object[]>();

        /// <summary>The cell at a zero-based row and column; past the last row or column it is empty.</summary>
        public Cell this[int row, int column]
        {
            get
            {
                object value = row < Rows.Count && column < Rows[row].Length ? Rows[row][column] : null;
                return new Cell(new CellValue(value));
            }
        }
    }

    public class Cell
    {
        internal Cell(CellValue value)
        {
            Value = value;
        }

        public CellValue Value { get; }
    }

    public class CellValue
    {
        readonly object value;

        internal CellValue(object value)
        {
            this.value = value;
        }

        /// <summary>A date cell's date; a number as an OLE Automation date; text parsed.</summary>
        public DateTime DateTimeValue
        {
            get { return value is double ? DateTime.FromOADate((double)value) : Convert.ToDateTime(value); }
        }

        /// <summary>The cell's text; "" for an empty cell.</summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    /// <summary>Shows the first sheet of Document in a grid; Ctrl+O in its window opens a workbook file.</summary>
    public class SpreadsheetControl : Control
    {
        readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersWidth = 60
        };

        public SpreadsheetControl()
        {
            Controls.Add(grid);
        }

        public Workbook Document { get; } = new Workbook();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Form form = FindForm();
            if (form != null)
            {
                form.KeyPreview = true;
                form.KeyDown += (sender, args) =>
                {
                    if (args.KeyData == (Keys.Control | Keys.O))
                    {
                        args.Handled = true;
                        OpenDocument();
                    }
                };
            }
        }

        void OpenDocument()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Workbooks (*.xlsx;*.xls;*.csv)|*.xlsx;*.xls;*.csv|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    LoadDocument(dialog.FileName);
            }
        }

        /// <summary>Reads the file's first sheet into Document.Worksheets[0] and shows it.</summary>
        public void LoadDocument(string fileName)
        {
            List<object[]> rows = new List<object[]>();
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = Path.GetExtension(fileName).Equals(".csv", StringComparison.OrdinalIgnoreCase)
                ? ExcelReaderFactory.CreateCsvReader(stream)
                : ExcelReaderFactory.CreateReader(stream))
            {
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            Document.Worksheets[0].Rows = rows;

            grid.Rows.Clear();
            grid.ColumnCount = 0;
            foreach (object[] row in rows)
                grid.ColumnCount = Math.Max(grid.ColumnCount, row.Length);
            for (int column = 0; column < grid.ColumnCount; column++)
                grid.Columns[column].HeaderText = ColumnName(column);
            for (int i = 0; i < rows.Count; i++)
            {
                int index = grid.Rows.Add(Array.ConvertAll(rows[i], value => (object)Convert.ToString(value)));
                grid.Rows[index].HeaderCell.Value = (i + 1).ToString();
            }
        }

        static string ColumnName(int column)
        {
            return column < 26 ? ((char)('A' + column)).ToString() : ColumnName(column / 26 - 1) + (char)('A' + column % 26);
        }
    }
}
