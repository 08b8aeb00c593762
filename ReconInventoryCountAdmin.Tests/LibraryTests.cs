/*
 * Tests of the business-object layer against the database. They cover loading with TOP and walking
 * the rows, an insert followed by an update, and hard, soft and criteria deletes. They also cover
 * mass edits, transactions shared across objects, the change log between two times, and in-memory
 * editing with the command text it builds.
 */
using System;
using ReconInventoryCountAdminBO;
using Xunit;

namespace ReconInventoryCountAdmin.Tests
{
    public class LibraryTests : DbTest
    {
        static cProduct Products(string criteria)
        {
            cProduct product = new cProduct();
            product.Load(criteria);
            return product;
        }

        static cProductActHeader Header(string comments)
        {
            cProductActHeader header = new cProductActHeader();
            header.Blank();
            header.ActivityDate = new DateTime(2026, 12, 1);
            header.TransactionType = "ADJUST";
            header.Posted = "N";
            header.Comments = comments;
            header.CompanyId = 1;
            return header;
        }

        [Fact]
        public void LoadWithTopAndWalkTheRecords()
        {
            Product("A-1");
            Product("B-2");
            Product("C-3");

            cProduct product = new cProduct();
            // The criteria may carry an ORDER BY because it is appended after WHERE; TOP 2 keeps
            // A-1 and B-2.
            product.Load("DeletedFlag = 'N' ORDER BY ProductCode", 2);
            Assert.Equal(2, product.ListCount());
            Assert.Equal("A-1", product.ProductCode);
            // Moving only shifts the row pointer; ItemSet is what loads that row into the
            // properties.
            product.MoveLast();
            product.ItemSet();
            Assert.Equal("B-2", product.ProductCode);
            product.MovePrevious();
            product.ItemSet();
            Assert.Equal("A-1", product.ProductCode);
            // Slot 1 is the last of the two rows, so MoveNext then points one past the end, which
            // EOF reports.
            product.MoveToSlot(1);
            product.MoveNext();
            Assert.True(product.EOF());
            product.MoveFirst();
            Assert.False(product.EOF());
            // Stepping back before the first row stays there.
            product.MovePrevious();
            product.MovePrevious();
            Assert.True(product.EOF());

            product.Load("");
            product.Find("C-3");
            Assert.Equal("C-3", product.ProductCode);

            product.Load("ProductCode = 'none'");
            Assert.True(product.EOF());
            // An empty result blanks the properties, so ProductCode reads "" rather than the last
            // product's code.
            Assert.Equal("", product.ProductCode);

            // Each fiscal year runs from November of the year before to October of its ending
            // year, so a December date falls in the year that ends the next calendar year.
            foreach (int year in new[] { 2025, 2026 })
            {
                cGLFiscalYear fiscalYear = new cGLFiscalYear();
                fiscalYear.Blank();
                fiscalYear.YearEnding = year;
                fiscalYear.FromDate = new DateTime(year - 1, 11, 1);
                fiscalYear.ToDate = new DateTime(year, 10, 31);
                fiscalYear.Commit();
            }
            cGLFiscalYear years = new cGLFiscalYear();
            years.Load("1=1 ORDER BY YearEnding");
            years.Find(new DateTime(2025, 12, 18));
            Assert.Equal(2026, years.YearEnding);
        }

        [Fact]
        public void CommitInsertsThenUpdates()
        {
            cProductActHeader header = Header("first");
            header.Commit();
            // The insert gives a new id; the second Commit updates that row instead of adding
            // another.
            int id = header.ProductActHeaderId;
            Assert.True(id > 0);
            header.Comments = "second";
            header.Commit();
            Assert.Equal(id, header.ProductActHeaderId);

            header.Load("");
            Assert.Equal(1, header.ListCount());
            Assert.Equal("second", header.Comments);

            // A GUID key left empty gets a new one.
            cStockLocation location = new cStockLocation();
            location.Blank();
            location.Name = "Main";
            location.Commit();
            Assert.NotEqual(Guid.Empty, location.StockLocationId);
            location.Load("StockLocationId = '" + location.StockLocationId + "'");
            Assert.Equal("Main", location.Name);
        }

        [Fact]
        public void DeleteHardSoftAndByCriteria()
        {
            Product("A-1");
            Product("B-2");
            Product("C-3");
            Product("D-4");

            // Delete removes the loaded row, Delete(false) only sets DeletedFlag to "Y", and
            // deleting with nothing loaded does nothing.
            Products("ProductCode = 'A-1'").Delete();
            Assert.True(Products("ProductCode = 'A-1'").EOF());
            Products("ProductCode = 'B-2'").Delete(false);
            Assert.Equal("Y", Products("ProductCode = 'B-2'").DeletedFlag);
            Products("ProductCode = 'none'").Delete();
            // CriteriaDelete acts on the rows that match its criteria, not on the row it has
            // loaded.
            Products("").CriteriaDelete("ProductCode = 'C-3'");
            Assert.Equal(2, Products("").ListCount());
            Assert.Equal("D-4", Products("ProductCode <> 'B-2'").ProductCode);

            // A table without DeletedFlag has its rows removed by a soft delete too.
            Map("11111111-1111-1111-1111-111111111111", "UOM", 7);
            cGuidKey key = new cGuidKey();
            key.Load("");
            key.Delete(false);
            key.Load("");
            Assert.True(key.EOF());
        }

        [Fact]
        public void MassEditSetsOnlyTheGivenFieldsOnMatchingRows()
        {
            Header("first").Commit();
            Header("second").Commit();

            // Fields set before MassEditStart are not recorded, so only Posted is sent;
            // MassEditEnd then restores the values held before the start.
            cProductActHeader header = Header("edited");
            header.MassEditStart();
            header.Posted = "Y";
            header.MassEditCommit("Comments = 'first'");
            header.MassEditEnd();
            Assert.Equal("N", header.Posted);

            header.Load("Posted = 'Y'");
            Assert.Equal(1, header.ListCount());
            Assert.Equal("first", header.Comments);
            // Columns that were not set keep their stored values on the matched row.
            Assert.Equal(1, header.CompanyId);
        }

        [Fact]
        public void TransactionRollsBackOrCommitsTheWorkOfSeveralObjects()
        {
            cProductActHeader header = Header("in transaction");
            header.BeginTrans();
            header.Commit();
            // Product uses its own object, yet its commit joins the header's transaction, because
            // every business object runs on the connection and transaction held in BOGlobals.
            Product("A-1");
            Assert.Equal(1, Products("").ListCount());
            header.RollbackTrans();
            Assert.False(header.bInTransaction);
            Assert.True(Products("").EOF());
            header.Load("");
            Assert.True(header.EOF());

            header = Header("in transaction");
            header.BeginTrans();
            header.Commit();
            Product("A-1");
            header.CommitTrans();
            header.Load("");
            Assert.Equal(1, header.ListCount());
            Assert.Equal(1, Products("").ListCount());
        }

        [Fact]
        public void ChangeLogListsInsertsUpdatesAndDeletesBetweenTwoTimes()
        {
            // fi-FI writes times with dots, so running under it checks that the time window
            // reaches SQL in invariant form.
            OnFinnishMachine(ChangeLog);
        }

        static void ChangeLog()
        {
            // A second of slack is allowed on either side, because the window excludes both of its
            // ends.
            DateTime from = DateTime.Now.AddSeconds(-1);
            Product("A-1");
            Product("B-2");
            cProduct product = Products("ProductCode = 'B-2'");
            product.Description = "changed";
            product.Commit();
            Products("ProductCode = 'A-1'").Delete();
            cProduct unaudited = new cProduct();
            // With audit level 0 the product is left out of the change log.
            unaudited.SetAuditLevel(0);
            unaudited.Blank();
            unaudited.ProductCode = "C-3";
            unaudited.Commit();
            DateTime to = DateTime.Now.AddSeconds(1);

            // B-2 appears once even though it was inserted and then updated; A-1 is missing
            // because it no longer exists.
            product.LoadInsertsUpdates(from, to);
            Assert.Equal(1, product.ListCount());
            Assert.Equal("B-2", product.ProductCode);
            product.LoadDeletes(from, to);
            Assert.Equal(1, product.ListCount());
            Assert.Equal("A-1", product.ProductCode);
            product.LoadDeletes(from.AddHours(-2), from.AddHours(-1));
            Assert.True(product.EOF());
        }

        [Fact]
        public void InMemoryEditingAndCommandText()
        {
            cGuidKey key = new cGuidKey();
            key.Blank();
            Assert.True(key.bNew());
            Guid id = new Guid("11111111-1111-1111-1111-111111111111");
            key.GuidKeyId = id;
            key.ForTable = "UOM";
            key.IntKeyId = 7;
            // Edit records the values that Undo goes back to and that bDirty compares against.
            key.Edit();
            key.IntKeyId = 8;
            Assert.True(key.bDirty());
            key.Undo();
            Assert.Equal(7, key.IntKeyId);
            Assert.False(key.bDirty());
            Assert.False(key.bNew());

            key.SetAuditLevel(1);
            // The global form makes objects built later start with user 5; DbTest resets it before
            // each test.
            key.SetUserID(5, true);
            Assert.Equal(5, new cProduct().UserID);
            // The commit text carries the key, ForTable, IntKeyId, audit level, an empty criteria
            // and the user id, in that order.
            Assert.Equal("EXEC zsp_GuidKeyCommit '" + id + "', 'UOM', 7, 1, '', 5", key.GetCommitCommand());
            Assert.Equal("EXEC zsp_GuidKeyDelete '" + id + "', 'UOM', 7, 1, 5,'',0", key.GetDeleteCommand());
            Assert.Equal("GuidKeyId\tForTable\tIntKeyId", key.ColumnHeading());
            Assert.Equal(id + "\tUOM\t7", key.ColumnList());
            // The comma inside the value is kept rather than read as a column break.
            key.ForTable = "Unit, Each";
            Assert.Equal(id + "\tUnit, Each\t7", key.ColumnList());

            // November against January of the year before is 22 months apart in either order; the
            // days are ignored.
            Assert.Equal(22, BOGlobals.GetMonthDifference(new DateTime(2026, 11, 30), new DateTime(2025, 1, 1)));
            Assert.Equal(22, BOGlobals.GetMonthDifference(new DateTime(2025, 1, 1), new DateTime(2026, 11, 30)));
            Assert.Equal(2.35m, BOGlobals.CALSALORRoundCurrency(2.349m));
        }
    }
}
