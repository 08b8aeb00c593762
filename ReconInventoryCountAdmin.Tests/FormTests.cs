/*
 * End-to-end tests that write a count sheet, import it through frmCountResults and check what
 * reached the database. They cover typed workbook cells under fi-FI, storing each new row once,
 * and the header and empty-sheet warnings. They also cover the cycle-count step with its bypass
 * box, and the single adjustment built from rows that have both a variance and a mapped product.
 * Each test relies on DbTest having emptied the tables, and on the message-box captions that
 * Import returns.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors;
using ReconInventoryCountAdminBO;
using Xunit;

namespace ReconInventoryCountAdmin.Tests
{
    public class FormTests : FormTest
    {
        /// <summary>
        /// Ids written to the first column of each Row; Unmapped is a product GUID that no test
        /// gives a GuidKey row.
        /// </summary>
        const string A = "aaaaaaaa-0000-0000-0000-000000000001", B = "aaaaaaaa-0000-0000-0000-000000000002", C = "aaaaaaaa-0000-0000-0000-000000000003";
        const string D = "aaaaaaaa-0000-0000-0000-000000000004", Unmapped = "77777777-7777-7777-7777-777777777777";

        [Fact]
        public void StartOpensTheWindowWithItsResource()
        {
            using (frmCountResults form = new frmCountResults())
            {
                form.Show();
                Assert.Equal("Create Inventory Adjustment For Count Variance", form.Text);
                Assert.NotNull(form.IconOptions.SvgImage);
                Assert.Equal("Import To Recon", Find<SimpleButton>(form, "simpleButtonImportIntoRecon").Text);
                Assert.Equal("Bypass Updating 'Already Counted'", Find<CheckEdit>(form, "checkEditBypass").Properties.Caption);
            }
        }

        [Fact]
        public void WorkbookCellsReachTheImportWithTheirTypes()
        {
            object[] row = Row(A, P1, "Dec Count", "WID-100", "0", "0");
            // Indexes 7 and 18 are the count date and time, 13 the stock qty and 21 the variance
            // value; here they are typed cells instead of text.
            row[7] = new DateTime(2026, 12, 1, 9, 30, 0);
            row[18] = new DateTime(2026, 12, 1, 10, 15, 0);
            row[13] = 10.5;
            row[21] = -25.5;

            // On a machine whose culture writes 10,5 the sheet's numbers are stored just the same.
            string workbook = Xlsx(Sheet(row));
            // The workbook was written before the switch, so only the import runs under fi-FI; the
            // variance qty is "0", so nothing is adjusted.
            OnFinnishMachine(() => Assert.Equal(new[] { "No Items" }, Import(workbook)));

            cInventoryCount count = Count("");
            Assert.Equal(1, count.ListCount());
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0), count.PhysicalCountDate);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 15, 0), count.CountTs);
            Assert.Equal(10.5m, count.StockQty);
            Assert.Equal(-25.5m, count.VarValue);
        }

        [Fact]
        public void ImportStoresEachNewRowOnceWithItsConversions()
        {
            object[][] sheet = Sheet(Row(A, P1, "Dec Count", "WID-100", "0", "0"),
                Row(B, P2, " Dec Count ", "GAD-200", "0", "0", countById: "", countTs: ""));

            // No product is mapped here, so nothing is adjusted; the second row has no counter and
            // no count time.
            Assert.Equal(new[] { "No Items" }, Import(Csv(sheet)));

            Assert.Equal(2, Count("").ListCount());
            cInventoryCount a = Count("InventoryCountId = '" + A + "'");
            Assert.Equal(new Guid(CountedBy), a.CountById);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 15, 0), a.CountTs);
            Assert.Equal(new Guid(P1), a.ProductId);
            Assert.Equal("WID-100", a.PartNumber);
            Assert.Equal(7m, a.CountQty);
            Assert.Equal("N", a.MarkAsCounted);
            Assert.Equal("N", a.Adjusted);
            cInventoryCount b = Count("InventoryCountId = '" + B + "'");
            Assert.Equal(Guid.Empty, b.CountById);
            // An empty count time falls back to the count date, and the count name is stored
            // trimmed.
            Assert.Equal(b.PhysicalCountDate, b.CountTs);
            Assert.Equal("Dec Count", b.PhysicalCountName);

            // The same sheet again, with a changed count, adds and changes nothing.
            sheet[1][15] = "99";
            // Index 15 of the first data row is its count qty; it stays 7 because a row already
            // stored is not imported again.
            Import(Csv(sheet));
            Assert.Equal(2, Count("").ListCount());
            Assert.Equal(7m, Count("InventoryCountId = '" + A + "'").CountQty);
        }

        [Fact]
        public void WrongHeaderWarnsAndStoresNothing()
        {
            object[][] sheet = Sheet(Row(A, P1, "Dec Count", "WID-100", "-3", "-25.5"));
            sheet[0][3] = "cyvetia_physicalcount";

            Assert.Equal(new[] { "Headers Not Correct" }, Import(Csv(sheet)));
            // With no workbook loaded the same warning appears, and neither import stores a row.
            Assert.Equal(new[] { "Headers Not Correct" }, Import(null));
            Assert.True(Count("").EOF());
        }

        [Fact]
        public void SheetWithoutRowsWarns()
        {
            Assert.Equal(new[] { "Cannot Import" }, Import(Csv(Sheet())));

            // Rows after a blank row 1 are not counted.
            object[] blank = Enumerable.Repeat((object)"", 22).ToArray();
            Assert.Equal(new[] { "Cannot Import" }, Import(Csv(Sheet(blank, Row(A, P1, "Dec Count", "WID-100", "-3", "-25.5")))));
            Assert.True(Count("").EOF());
        }

        [Fact]
        public void CycleCountLinksEachMappedProductToCycleCountOnce()
        {
            // The count name "Dec Cycle Count" brings on the cycle-count step, which needs a
            // CYCLECOUNT product to exist.
            int cycleCount = Product("CYCLECOUNT");
            int widget = Product("WID-100");
            Map(P1, "Product", widget);

            Import(Csv(Sheet(Row(A, P1, "Dec Cycle Count", "WID-100", "0", "0"),
                Row(B, P2, "Dec Cycle Count", "GAD-200", "0", "0"),
                Row(C, P1, "Dec Cycle Count", "WID-100", "0", "0"))));

            cProductComponent component = new cProductComponent();
            component.Load("");
            // Rows A and C share P1, yet only one component links the widget to CYCLECOUNT, with
            // zero quantity and cost; B's product has no mapping, so it adds none.
            Assert.Equal(1, component.ListCount());
            Assert.Equal(cycleCount, component.ProductId);
            Assert.Equal(widget, component.ComponentId);
            Assert.Equal(0m, component.Qty);
            Assert.Equal(0m, component.UnitCost);
            Assert.Equal("Y", Count("InventoryCountId = '" + A + "'").MarkAsCounted);
            Assert.Equal("Y", Count("InventoryCountId = '" + C + "'").MarkAsCounted);
            // A product with no mapping stays unmarked.
            Assert.Equal("N", Count("InventoryCountId = '" + B + "'").MarkAsCounted);
        }

        [Fact]
        public void CycleCountWithoutCycleCountProductWarnsAndMakesNoAdjustment()
        {
            // A CYCLECOUNT product flagged as deleted counts as missing.
            Product("CYCLECOUNT", deletedFlag: "Y");

            bool closed;
            Assert.Equal(new[] { "Cannot Import" }, Import(Csv(Sheet(Row(A, P1, "Dec Cycle Count", "WID-100", "-3", "-25.5"))), false, out closed));

            // The form stays open and the rows are stored, but no adjustment header is written
            // even though row A has a variance of -3.
            Assert.False(closed);
            Assert.Equal(1, Count("").ListCount());
            Assert.Empty(Query("SELECT ProductActHeaderId FROM ProductActHeader"));
        }

        [Fact]
        public void TickedBoxSkipsTheCycleCountStep()
        {
            Product("CYCLECOUNT");
            Map(P1, "Product", Product("WID-100"));

            // With the box ticked the step is skipped, even though CYCLECOUNT and the mapping both
            // exist.
            Assert.Equal(new[] { "No Items" }, Import(Csv(Sheet(Row(A, P1, "Dec Cycle Count", "WID-100", "0", "0"))), bypass: true));

            Assert.Empty(Query("SELECT ProductComponentId FROM ProductComponent"));
            Assert.Equal("N", Count("").MarkAsCounted);
        }

        [Fact]
        public void AdjustmentHasOneLinePerVarianceAndMarksItsRows()
        {
            int widget = Product("WID-100"), gadget = Product("GAD-200");
            Map(P1, "Product", widget);
            Map(P2, "Product", gadget);
            Map(Uom, "UOM", 7);
            Location(Loc, 3, 12);

            bool closed;
            // A and B have variances and mapped products, C has a zero variance and D an unmapped
            // product. A's count date is a day later than B's, yet the header date comes from B,
            // whose part GAD-200 sorts before WID-100.
            Assert.Equal(new[] { "Operation Complete" }, Import(Csv(Sheet(
                Row(A, P1, "Dec Count", "WID-100", "-3", "-25.5", countDate: "2026-12-02 08:00:00"),
                Row(B, P2, "Dec Count", "GAD-200", "4", "10"),
                Row(C, P1, "Dec Count", "ZED-000", "0", "0"),
                Row(D, Unmapped, "Dec Count", "NEW-300", "2", "5"))), false, out closed));
            Assert.True(closed);

            cProductActHeader header = new cProductActHeader();
            header.Load("");
            Assert.Equal(1, header.ListCount());
            Assert.Equal("ADJUST", header.TransactionType);
            // The date of the first variance in part-number order, without its time.
            Assert.Equal(new DateTime(2026, 12, 1), header.ActivityDate);
            Assert.Equal("Dec Count", header.Comments);
            Assert.Equal(35, header.EmployeeId);
            Assert.Equal(1, header.CompanyId);
            Assert.Equal("PEN", header.ApprovalStatus);
            Assert.Equal("Y", header.IsManual);
            Assert.Equal("N", header.Posted);

            // Rows are ordered by ProductId, so the widget, which was created first, is expected
            // to come first.
            var lines = Query("SELECT ProductActDetailId, ProductActHeaderId, ProductId, UomId, StockRoomId, StockRoomBinId, Qty, UnitCost, ExtendedCost, GLAccountId, Status FROM ProductActDetail ORDER BY ProductId");
            Assert.Equal(2, lines.Count);
            // Skip(1) drops the detail id, which is checked against the counts below. Unit cost is
            // the variance value over the variance qty: -25.5 / -3 = 8.5 for A and 10 / 4 = 2.5
            // for B. The extended cost is the variance value itself.
            Assert.Equal(new object[] { header.ProductActHeaderId, widget, 7, 3, 12, -3m, 8.5m, -25.5m, 97567, "Available" }, lines[0].Skip(1));
            Assert.Equal(new object[] { header.ProductActHeaderId, gadget, 7, 3, 12, 4m, 2.5m, 10m, 97567, "Available" }, lines[1].Skip(1));

            cInventoryCount a = Count("InventoryCountId = '" + A + "'");
            Assert.Equal("Y", a.Adjusted);
            Assert.Equal(header.ProductActHeaderId, a.ProductActHeaderId);
            // Each adjusted count row records both the header and its own line.
            Assert.Equal((int)lines[0][0], a.ProductActDetailId);
            Assert.Equal((int)lines[1][0], Count("InventoryCountId = '" + B + "'").ProductActDetailId);
            // A zero variance, or a product with no mapping, gets no line and stays unadjusted.
            Assert.Equal("N", Count("InventoryCountId = '" + C + "'").Adjusted);
            Assert.Equal("N", Count("InventoryCountId = '" + D + "'").Adjusted);
        }

        [Fact]
        public void NothingToAdjustSaysSoAndCloses()
        {
            bool closed;
            // A zero variance leaves nothing to adjust, yet the form still closes.
            Assert.Equal(new[] { "No Items" }, Import(Csv(Sheet(Row(A, P1, "Dec Count", "WID-100", "0", "0"))), false, out closed));

            Assert.True(closed);
            Assert.Empty(Query("SELECT ProductActHeaderId FROM ProductActHeader"));
        }
    }
}
