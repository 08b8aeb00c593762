/*
 * Base classes for tests that share one database. DbTest logs the business layer in and empties
 * each listed table and its zz change-log table before every test. It also runs steps under fi-FI
 * and builds products, GUID mappings and stock locations through the business objects. FormTest
 * writes count sheets as CSV files or minimal xlsx workbooks and drives frmCountResults as a user
 * would, while a timer closes and records each message box; it then reads stored counts back.
 * Tests run one at a time because they share the database and the static state in BOGlobals.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSpreadsheet;
using ReconInventoryCountAdmin;
using ReconInventoryCountAdminBO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReconInventoryCountAdmin.Tests
{
    /// <summary>Each test starts on empty tables of the database that the SQL Server stand-in serves.</summary>
    public abstract class DbTest
    {
        /// <summary>
        /// Must name the same server and database as the Login call below, or Query would read a
        /// different database from the one the business objects write to.
        /// </summary>
        const string Connection = "server=127.0.0.1;database=ReconMaster;user=sa;password=x";
        /// <summary>
        /// Each table is cleared together with its "zz" change log, which LoadDeletes and
        /// LoadInsertsUpdates read.
        /// </summary>
        static readonly string[] Tables = { "GLFiscalYear", "GuidKey", "InventoryCount", "ProductActDetail", "ProductActHeader", "ProductComponent", "Product", "StockLocation" };

        protected DbTest()
        {
            // New business objects copy glUID when they are constructed, and one test sets it
            // globally to 5; resetting it keeps later tests from writing as that user.
            BOGlobals.glUID = 0;
            // Login only stores the connection details, and it drops any connection, transaction
            // and flags that a previous test left in BOGlobals.
            new cGuidKey().Login("127.0.0.1", "ReconMaster", "sa", "x");
            Query(string.Join("; ", Tables.Select(t => "DELETE FROM " + t + "; DELETE FROM zz" + t)));
        }

        /// <summary>Runs a step on a machine whose culture writes 10,5 and 2026.12.01 09.30.00.</summary>
        protected static void OnFinnishMachine(Action step)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
            try
            {
                step();
            }
            finally
            {
                // Restored in finally so that a failing step does not leave fi-FI in place for
                // later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>The rows of a query, for tables that no business object reads back.</summary>
        protected static List<object[]> Query(string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlConnection connection = new SqlConnection(Connection))
            {
                connection.Open();
                using (SqlDataReader reader = new SqlCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        // Values keep their provider types, with DBNull for NULL, so tests compare
                        // them with typed literals such as -3m.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        /// <summary>
        /// Returns the ProductId read back after the commit; tests hand it to Map to tie a sheet
        /// GUID to this product.
        /// </summary>
        protected static int Product(string code, string deletedFlag = "N")
        {
            cProduct product = new cProduct();
            product.Blank();
            product.ProductCode = code;
            product.DeletedFlag = deletedFlag;
            product.Commit();
            return product.ProductId;
        }

        /// <summary>
        /// Ties a sheet GUID to an integer key of the table named in forTable; Map(Uom, "UOM", 7)
        /// is what puts UomId 7 on adjustment lines.
        /// </summary>
        protected static void Map(string guid, string forTable, int intKey)
        {
            cGuidKey key = new cGuidKey();
            key.Blank();
            key.GuidKeyId = new Guid(guid);
            key.ForTable = forTable;
            key.IntKeyId = intKey;
            key.Commit();
        }

        /// <summary>
        /// The stockroom and bin become the StockRoomId and StockRoomBinId values expected on
        /// adjustment lines.
        /// </summary>
        protected static void Location(string guid, int stockroom, int bin)
        {
            cStockLocation location = new cStockLocation();
            location.Blank();
            location.StockLocationId = new Guid(guid);
            location.Name = "Main";
            location.StockroomId = stockroom;
            location.StockroomBinId = bin;
            location.Commit();
        }
    }

    /// <summary>Count sheets, and the form driven as a user drives it.</summary>
    public abstract class FormTest : DbTest
    {
        protected const string P1 = "11111111-1111-1111-1111-111111111111", P2 = "22222222-2222-2222-2222-222222222222";
        protected const string Uom = "33333333-3333-3333-3333-333333333333", Loc = "55555555-5555-5555-5555-555555555555";
        protected const string CountedBy = "66666666-6666-6666-6666-666666666666";

        /// <summary>
        /// Row follows this column order; changing any one cell, as a test does with the fourth,
        /// makes the import answer "Headers Not Correct".
        /// </summary>
        protected static readonly object[] Headers = { "cyvetia_inventoryid", "cyvetia_productid", "cyvetia_uomid",
            "cyvetia_physicalcountid", "cyvetia_stocklocationid", "cyvetia_countbyid", "PhysicalCountName", "PhysicalCountDate",
            "Stock Location", "Part Number", "Part Description", "Unit Of Measure", "Stock Status", "Stock Qty", "Stock Value",
            "Count Qty", "Zero Entered?", "Counted By", "Count Date/Time", "Add In?", "Var Qty", "Var Value" };

        /// <summary>
        /// Cells line up with Headers: index 7 is the count date, 13 the stock qty, 15 the count
        /// qty, 18 the count time, and 20 and 21 the variance qty and value. Tests overwrite
        /// indexes to vary a row.
        /// </summary>
        protected static object[] Row(string id, string product, string countName, string part, string varQty, string varValue,
            string countById = CountedBy, string countTs = "2026-12-01 10:15:00", string countDate = "2026-12-01 09:30:00")
        {
            return new object[] { id, product, Uom, "44444444-4444-4444-4444-444444444444", Loc, countById, countName, countDate,
                "Main / A1", part, "Part " + part, "EA", "Available", "10", "100", "7", "No", "Pat Lee", countTs, "No", varQty, varValue };
        }

        protected static object[][] Sheet(params object[][] rows)
        {
            // Headers is cloned so that a test which edits sheet[0] does not change the array
            // later tests use.
            return new[] { (object[])Headers.Clone() }.Concat(rows).ToArray();
        }

        protected static string Csv(object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // Every value is quoted with inner quotes doubled, so a"b is written as "a""b" and a
            // comma never splits a field.
            File.WriteAllLines(path, rows.Select(r => string.Join(",", r.Select(v => "\"" + Convert.ToString(v).Replace("\"", "\"\"") + "\""))));
            return path;
        }

        /// <summary>A one-sheet workbook whose numbers and dates are typed cells, as a count export has them.</summary>
        protected static string Xlsx(object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            const string ns = "http://schemas.openxmlformats.org/";
            // A DateTime becomes its OLE Automation number in a style-1 cell, a double becomes a
            // bare number, and anything else becomes an escaped inline string. Numbers are turned
            // into text in the current culture, so the workbook must be built before any culture
            // switch, or 10.5 would be written as 10,5.
            string cells = string.Concat(rows.Select((row, r) => "<row r=\"" + (r + 1) + "\">" + string.Concat(row.Select(v =>
                v is DateTime ? "<c s=\"1\"><v>" + ((DateTime)v).ToOADate() + "</v></c>"
                : v is double ? "<c><v>" + v + "</v></c>"
                : "<c t=\"inlineStr\"><is><t>" + SecurityElement.Escape(Convert.ToString(v)) + "</t></is></c>")) + "</row>"));
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Action<string, string> add = (name, xml) =>
                {
                    // Disposing each writer closes its entry before the next CreateEntry, because
                    // a ZipArchive in create mode allows only one open entry at a time.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write(xml);
                };
                add("[Content_Types].xml", "<Types xmlns=\"" + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/></Types>");
                add("_rels/.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"r1\" Type=\"" + ns + "officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                add("xl/workbook.xml", "<workbook xmlns=\"" + ns + "spreadsheetml/2006/main\" xmlns:r=\"" + ns + "officeDocument/2006/relationships\"><sheets><sheet name=\"Counts\" sheetId=\"1\" r:id=\"r1\"/></sheets></workbook>");
                add("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"r1\" Type=\"" + ns + "officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/><Relationship Id=\"r2\" Type=\"" + ns + "officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
                // Style index 1 applies built-in number format 22, a date-and-time format, so
                // dated cells load as dates rather than as plain numbers.
                add("xl/styles.xml", "<styleSheet xmlns=\"" + ns + "spreadsheetml/2006/main\"><cellXfs count=\"2\"><xf/><xf numFmtId=\"22\" applyNumberFormat=\"1\"/></cellXfs></styleSheet>");
                add("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + ns + "spreadsheetml/2006/main\"><sheetData>" + cells + "</sheetData></worksheet>");
            }
            return path;
        }

        protected static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Opens the form, loads the workbook into its spreadsheet, sets the bypass box and clicks "Import To Recon",
        /// closing each message box it shows. Returns their captions and whether the form closed itself.
        /// </summary>
        protected static List<string> Import(string workbook, bool bypass = false)
        {
            bool closed;
            return Import(workbook, bypass, out closed);
        }

        protected static List<string> Import(string workbook, bool bypass, out bool closed)
        {
            List<string> captions = new List<string>();
            using (frmCountResults form = new frmCountResults())
            using (Timer boxes = new Timer { Interval = 50 })
            {
                form.Show();
                // A null workbook leaves the spreadsheet as the form opened it, which one test
                // uses to reach the header warning.
                if (workbook != null)
                    Find<SpreadsheetControl>(form, "spreadsheetControl1").LoadDocument(workbook);
                Find<CheckEdit>(form, "checkEditBypass").Checked = bypass;
                // A Windows Forms timer ticks on the UI thread, so ticks arrive only while the
                // click below pumps messages, as a modal box does. Each tick records and closes
                // every open form except this one.
                boxes.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                boxes.Start();
                Find<SimpleButton>(form, "simpleButtonImportIntoRecon").PerformClick();
                // Read before the form is disposed: a form that closed itself is already disposed,
                // and one that hid itself is not visible.
                closed = form.IsDisposed || !form.Visible;
            }
            return captions;
        }

        protected static cInventoryCount Count(string criteria)
        {
            cInventoryCount count = new cInventoryCount();
            count.Load(criteria);
            return count;
        }
    }
}
