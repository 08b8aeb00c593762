/*
 * Reads ProductActHeader rows into a DataSet, walks them with a row cursor, and writes single rows
 * or batches back through the zsp_ProductActHeaderCommit and zsp_ProductActHeaderDelete
 * procedures. Load and the two log loaders fill ds and set the cursor. ItemSet copies the current
 * row into the mtProps buffer that the properties read and write, and sDbFormat turns that buffer
 * into SQL literals for the exec text. Connection and transaction live in BOGlobals and are shared
 * by every instance: Login must set the server details first, and each call opens a connection if
 * none exists and closes it again unless BeginTrans started a transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
    /// <summary>
    /// Holds one loaded result set and one editable record; the cursor and buffers belong to the
    /// instance, while the connection, transaction and default user id come from BOGlobals.
    /// </summary>
    public class cProductActHeader
    {
        /// <summary>
        /// Working copy of the current record: filled by ItemSet, reset by BlankBase, changed by
        /// the property setters and read by sDbFormat when commands are built.
        /// </summary>
        cProductActHeaderStruct mtProps;
        /// <summary>
        /// Snapshot taken by Edit and MassEditStart; Undo and MassEditEnd copy it back, and bDirty
        /// compares against it.
        /// </summary>
        cProductActHeaderStruct mtSave;
        /// <summary>
        /// Index of the current row in ds. -1 means no row, and a value equal to iRowCount means
        /// one past the last row, which EOF reports as the end.
        /// </summary>
        int iRowPointer;
        /// <summary>
        /// Number of rows from the latest load; zero after construction or Login.
        /// </summary>
        int iRowCount;
        /// <summary>
        /// Audit level passed to every stored procedure call; 2 unless SetAuditLevel changes it.
        /// </summary>
        int miAuditLevel;
        /// <summary>
        /// Reset to PRODUCTACTHEADER_OKAY by the constructor and by each load; ErrorCode exposes
        /// it.
        /// </summary>
        enumProductActHeader_ERRORCODES mlValidationCode;
        string msValidationErrorText;

        /// <summary>
        /// Pipe-delimited names of the columns set during a mass edit, such as
        /// "|EmployeeId|Comments|". The leading pipe added by MassEditStart lets every name be
        /// matched as "|name|".
        /// </summary>
        string msMassUpdateList;
        /// <summary>
        /// While true, each property setter adds its column to msMassUpdateList.
        /// </summary>
        bool mbMassEditMode;
        
        /// <summary>
        /// User id passed to the procedures. It is copied from BOGlobals.glUID when the object is
        /// built, so later global changes reach this instance only through SetUserID.
        /// </summary>
        int mlUID;

        /// <summary>
        /// Set by Edit and MassEditStart, and cleared by loads and MassEditEnd; Undo restores the
        /// snapshot only while it is true.
        /// </summary>
        bool mbEdit;

        /// <summary>
        /// Result of the latest load. ItemSet always reads the table named ProductActHeader, and
        /// every loader fills the set under that name.
        /// </summary>
        DataSet ds;

        /// <summary>
        /// Public entry that resets the buffer through BlankBase; ItemSet also calls it when the
        /// cursor is off the rows.
        /// </summary>
        public void Blank()
        {
            BlankBase();
        }

        /// <summary>
        /// An lTop of 0 means no row limit, and an empty sCriteria means no WHERE clause. sCriteria
        /// is placed after WHERE as written, so it must be a valid SQL condition on this table.
        /// </summary>
        public void Load(string sCriteria, int lTop = 0)
        {
            LoadBase(sCriteria, lTop);
        }
        /// <summary>
        /// Saves the buffer through the commit procedure; for a new record, the id the procedure
        /// returns is written back into the buffer.
        /// </summary>
        public void Commit()
        {
            CommitBase();
        }
        /// <summary>
        /// Deletes the record under the cursor; bHardDelete reaches the procedure as 1 or 0.
        /// </summary>
        public void Delete(bool bHardDelete = true)
        {
            DeleteBase(bHardDelete);
        }
        /// <summary>
        /// Asks the delete procedure to remove the rows matching sCriteria, using the same
        /// hard-delete flag as Delete.
        /// </summary>
        public void CriteriaDelete(string sCriteria, bool bHardDelete = true)
        {
            CriteriaDeleteBase(sCriteria, bHardDelete);
        }

        public bool bValid(string sNewLine = "\r\n")
        {
            return true;
        }

        /// <summary>
        /// Loads the rows logged as deleted between the two times.
        /// </summary>
        public void LoadDeletes(DateTime dFrom, DateTime dTo)
        {
            LoadDeletesBase(dFrom, dTo);
        }

        /// <summary>
        /// Loads the current rows that the log shows as inserted or updated between the two times.
        /// </summary>
        public void LoadInsertsUpdates(DateTime dFrom, DateTime dTo)
        {
            LoadInsertsUpdatesBase(dFrom, dTo);
        }

        /// <summary>
        /// Starts with no rows, no mass edit and the default audit level. The buffer is not blanked
        /// here; Load or Blank fills it.
        /// </summary>
        public cProductActHeader()
        {
            iRowPointer = -1;
            iRowCount = 0;
            miAuditLevel = 2;
            mlValidationCode = enumProductActHeader_ERRORCODES.PRODUCTACTHEADER_OKAY;
            msValidationErrorText = "";
            msMassUpdateList = "";
            mbMassEditMode = false;
            mlUID = BOGlobals.glUID;
        }

        /// <summary>
        /// Stores the server details in BOGlobals, where every instance uses them, and drops the
        /// shared connection and transaction references. No connection is opened until a later call
        /// needs one.
        /// </summary>
        public void Login(string sServer, string sDatabase, string sUser, string sPassword)
        {
            iRowPointer = -1;
            iRowCount = 0;
            miAuditLevel = 2;

            // With these cleared, the next database call builds a fresh connection from the
            // details below and runs outside any transaction.
            BOGlobals.conn = null;
            BOGlobals.trans = null;
            BOGlobals.gbInTransaction = false;
            BOGlobals.gbTransactionError = false;

            BOGlobals.gsServer = sServer;
            BOGlobals.gsDatabase = sDatabase;
            BOGlobals.gsUser = sUser;
            BOGlobals.gsPassword = sPassword;
        }

        /// <summary>
        /// Builds a SELECT of the LoadFields columns from ProductActHeader, fills ds, puts the
        /// cursor on the first row and copies that row into the buffer. Example: sCriteria
        /// "CompanyId = 3" with lTop 10 gives SELECT TOP 10 ProductActHeaderId, ActivityDate, ...
        /// FROM ProductActHeader WHERE CompanyId = 3.
        /// </summary>
        void LoadBase(string sCriteria, int lTop = 0)
        {
            SqlDataAdapter sda;

            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                // Inside a transaction the shared connection is already open and is reused.
                // Otherwise it is normally null here, because every call made outside a
                // transaction closes and clears it.
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            // The four query forms are repeated for the transaction case. A command on a
            // connection with an open local transaction must carry that transaction, or SqlClient
            // refuses to run it.
            if (BOGlobals.gbInTransaction == false)
            {
                // Do the select
                if (sCriteria == "")
                {
                    // An lTop of 0 selects all rows; any other value becomes TOP n, so 25 gives
                    // SELECT TOP 25.
                    if (lTop == 0)
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT "
                            + LoadFields()
                            + " FROM ProductActHeader", BOGlobals.conn));
                    else
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT TOP " + lTop.ToString() + " "
                            + LoadFields()
                            + " FROM ProductActHeader", BOGlobals.conn));
                }
                else
                {
                    if (lTop == 0)
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT "
                            + LoadFields()
                            + " FROM ProductActHeader WHERE " + sCriteria, BOGlobals.conn));
                    else
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT TOP " + lTop.ToString() + " "
                            + LoadFields()
                            + " FROM ProductActHeader WHERE " + sCriteria, BOGlobals.conn));
                }
            }
            else
            {
                // Do the select
                if (sCriteria == "")
                {
                    if (lTop == 0)
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT "
                            + LoadFields()
                            + " FROM ProductActHeader", BOGlobals.conn, BOGlobals.trans));
                    else
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT TOP " + lTop.ToString() + " "
                            + LoadFields()
                            + " FROM ProductActHeader", BOGlobals.conn, BOGlobals.trans));
                }
                else
                {
                    if (lTop == 0)
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT "
                            + LoadFields()
                            + " FROM ProductActHeader WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
                    else
                        sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT TOP " + lTop.ToString() + " "
                            + LoadFields()
                            + " FROM ProductActHeader WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
                }
            }

            // A new DataSet replaces the previous results, so rows from earlier loads are gone
            // after this.
            ds = new DataSet();
            // The connection is already open, so Fill uses it and leaves it open for the close
            // step below.
            sda.Fill(ds, "ProductActHeader");

            // Count the rows
            iRowCount = ds.Tables["ProductActHeader"].Rows.Count;
            // With rows, the cursor lands on row 0 and the buffer takes that row's values. With
            // none, ItemSet sees -1 and blanks the buffer, so no values from an older record
            // remain.
            if (iRowCount != 0)
            {
                iRowPointer = 0;
                ItemSet();
            }
            else
            {
                iRowPointer = -1;
                ItemSet();
            }

            // No edit issued yet
            mbEdit = false;
            // Any earlier validation result is reset together with the edit flag.
            mlValidationCode = enumProductActHeader_ERRORCODES.PRODUCTACTHEADER_OKAY;

            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                // Outside a transaction, the connection is closed and released at the end of each
                // call. Inside one, it stays open for the following calls and for CommitTrans or
                // RollbackTrans.
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        /// <summary>
        /// Copies the row under the cursor into the buffer, or blanks the buffer when the cursor is
        /// -1 or past the end. A database NULL gives an empty string from ToString, so NULL ids
        /// become 0, NULL dates become the sentinel date and NULL text becomes "". The unboxing
        /// casts need int and datetime columns; any other column type throws InvalidCastException.
        /// </summary>
        public void ItemSet()
        {
            // Same bounds test as EOF: with 3 rows, pointers 0 to 2 are read, while -1 or 3 blank
            // the buffer.
            if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
            {
                Blank();
                return;
            }


            // Example: a NULL ProductActHeaderId gives "" from ToString and therefore 0, which
            // bNew then treats as a new record.
            mtProps.ProductActHeaderId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["ProductActHeaderId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["ProductActHeaderId"];

            // NULL dates map to the same sentinel that BlankBase uses. For ActivityDate, sDbFormat
            // writes that sentinel back as a quoted date, not Null, unlike CreationTs, ApprovalTs
            // and PostedTs.
            mtProps.ActivityDate = ds.Tables["ProductActHeader"].Rows[iRowPointer]["ActivityDate"].ToString() == "" ? System.Convert.ToDateTime("1900/01/01") : (DateTime)ds.Tables["ProductActHeader"].Rows[iRowPointer]["ActivityDate"];

            mtProps.EmployeeId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["EmployeeId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["EmployeeId"];

            // Text columns take ToString directly, so NULL becomes "".
            mtProps.TransactionType = ds.Tables["ProductActHeader"].Rows[iRowPointer]["TransactionType"].ToString();

            mtProps.Posted = ds.Tables["ProductActHeader"].Rows[iRowPointer]["Posted"].ToString();

            mtProps.Comments = ds.Tables["ProductActHeader"].Rows[iRowPointer]["Comments"].ToString();

            mtProps.CustomerOrderId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["CustomerOrderId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["CustomerOrderId"];

            mtProps.VendorOrderId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["VendorOrderId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["VendorOrderId"];

            mtProps.DivisionId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["DivisionId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["DivisionId"];

            mtProps.CreationTs = ds.Tables["ProductActHeader"].Rows[iRowPointer]["CreationTs"].ToString() == "" ? System.Convert.ToDateTime("1900/01/01") : (DateTime)ds.Tables["ProductActHeader"].Rows[iRowPointer]["CreationTs"];

            mtProps.ApprovalStatus = ds.Tables["ProductActHeader"].Rows[iRowPointer]["ApprovalStatus"].ToString();

            mtProps.ApprovedById = ds.Tables["ProductActHeader"].Rows[iRowPointer]["ApprovedById"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["ApprovedById"];

            mtProps.ApprovalTs = ds.Tables["ProductActHeader"].Rows[iRowPointer]["ApprovalTs"].ToString() == "" ? System.Convert.ToDateTime("1900/01/01") : (DateTime)ds.Tables["ProductActHeader"].Rows[iRowPointer]["ApprovalTs"];

            mtProps.PostedTs = ds.Tables["ProductActHeader"].Rows[iRowPointer]["PostedTs"].ToString() == "" ? System.Convert.ToDateTime("1900/01/01") : (DateTime)ds.Tables["ProductActHeader"].Rows[iRowPointer]["PostedTs"];

            mtProps.PostedById = ds.Tables["ProductActHeader"].Rows[iRowPointer]["PostedById"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["PostedById"];

            mtProps.IsManual = ds.Tables["ProductActHeader"].Rows[iRowPointer]["IsManual"].ToString();

            mtProps.CompanyId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["CompanyId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["CompanyId"];

            mtProps.BranchId = ds.Tables["ProductActHeader"].Rows[iRowPointer]["BranchId"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["BranchId"];

            mtProps.ActivityType = ds.Tables["ProductActHeader"].Rows[iRowPointer]["ActivityType"].ToString() == "" ? 0 : (int)ds.Tables["ProductActHeader"].Rows[iRowPointer]["ActivityType"];

        }

        /// <summary>
        /// Resets each buffer field to the value ItemSet uses for a database NULL, so a blanked
        /// record and a record whose columns are all NULL look the same.
        /// </summary>
        void BlankBase()
        {
            mtProps.ProductActHeaderId = 0;
            // The sentinel date is parsed from text here; sDbFormat compares against the same
            // parse to decide when to send Null.
            mtProps.ActivityDate = System.Convert.ToDateTime("1900/01/01");
            mtProps.EmployeeId = 0;
            mtProps.TransactionType = "";
            mtProps.Posted = "";
            mtProps.Comments = "";
            mtProps.CustomerOrderId = 0;
            mtProps.VendorOrderId = 0;
            mtProps.DivisionId = 0;
            mtProps.CreationTs = System.Convert.ToDateTime("1900/01/01");
            mtProps.ApprovalStatus = "";
            mtProps.ApprovedById = 0;
            mtProps.ApprovalTs = System.Convert.ToDateTime("1900/01/01");
            mtProps.PostedTs = System.Convert.ToDateTime("1900/01/01");
            mtProps.PostedById = 0;
            mtProps.IsManual = "";
            mtProps.CompanyId = 0;
            mtProps.BranchId = 0;
            mtProps.ActivityType = 0;
        }

        /// <summary>
        /// True when there is no current row: before the first row (-1), after an empty load, or
        /// after MoveNext steps past the last row. Example with 2 rows: pointers 0 and 1 give
        /// false, and 2 gives true.
        /// </summary>
        public bool EOF()
        {
            if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Advances one row but stops at one past the end, where further calls do nothing. Only the
        /// pointer moves, so a loop over the rows must call ItemSet after each MoveNext before
        /// reading the properties.
        /// </summary>
        public void MoveNext()
        {
            if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
            {
                return;
            }
            iRowPointer++;
        }


        /// <summary>
        /// Each setter writes only the buffer and, in mass edit mode, records the column name;
        /// nothing reaches the database until Commit or MassEditCommit. Setting the id changes
        /// which row Commit and Delete send to the procedures.
        /// </summary>
        public int ProductActHeaderId
        {
            get { return mtProps.ProductActHeaderId; }
            set
            {
                mtProps.ProductActHeaderId = value;
                MassEditRecord("ProductActHeaderId");
            }
        }

        public DateTime ActivityDate
        {
            get { return mtProps.ActivityDate; }
            set
            {
                mtProps.ActivityDate = value;
                MassEditRecord("ActivityDate");
            }
        }

        /// <summary>
        /// A value of 0 is sent as Null by sDbFormat, so 0 cannot be stored for this column.
        /// </summary>
        public int EmployeeId
        {
            get { return mtProps.EmployeeId; }
            set
            {
                mtProps.EmployeeId = value;
                MassEditRecord("EmployeeId");
            }
        }

        /// <summary>
        /// Sent trimmed and quoted even when empty, so a blank value becomes '' rather than Null.
        /// </summary>
        public string TransactionType
        {
            get { return mtProps.TransactionType; }
            set
            {
                mtProps.TransactionType = value;
                MassEditRecord("TransactionType");
            }
        }

        public string Posted
        {
            get { return mtProps.Posted; }
            set
            {
                mtProps.Posted = value;
                MassEditRecord("Posted");
            }
        }

        /// <summary>
        /// Trimmed on save; blank or space-only text is sent as Null.
        /// </summary>
        public string Comments
        {
            get { return mtProps.Comments; }
            set
            {
                mtProps.Comments = value;
                MassEditRecord("Comments");
            }
        }

        public int CustomerOrderId
        {
            get { return mtProps.CustomerOrderId; }
            set
            {
                mtProps.CustomerOrderId = value;
                MassEditRecord("CustomerOrderId");
            }
        }

        public int VendorOrderId
        {
            get { return mtProps.VendorOrderId; }
            set
            {
                mtProps.VendorOrderId = value;
                MassEditRecord("VendorOrderId");
            }
        }

        public int DivisionId
        {
            get { return mtProps.DivisionId; }
            set
            {
                mtProps.DivisionId = value;
                MassEditRecord("DivisionId");
            }
        }

        public DateTime CreationTs
        {
            get { return mtProps.CreationTs; }
            set
            {
                mtProps.CreationTs = value;
                MassEditRecord("CreationTs");
            }
        }

        public string ApprovalStatus
        {
            get { return mtProps.ApprovalStatus; }
            set
            {
                mtProps.ApprovalStatus = value;
                MassEditRecord("ApprovalStatus");
            }
        }

        public int ApprovedById
        {
            get { return mtProps.ApprovedById; }
            set
            {
                mtProps.ApprovedById = value;
                MassEditRecord("ApprovedById");
            }
        }

        public DateTime ApprovalTs
        {
            get { return mtProps.ApprovalTs; }
            set
            {
                mtProps.ApprovalTs = value;
                MassEditRecord("ApprovalTs");
            }
        }

        public DateTime PostedTs
        {
            get { return mtProps.PostedTs; }
            set
            {
                mtProps.PostedTs = value;
                MassEditRecord("PostedTs");
            }
        }

        public int PostedById
        {
            get { return mtProps.PostedById; }
            set
            {
                mtProps.PostedById = value;
                MassEditRecord("PostedById");
            }
        }

        /// <summary>
        /// Blank or space-only values are sent as Null; other text is trimmed before it is sent.
        /// </summary>
        public string IsManual
        {
            get { return mtProps.IsManual; }
            set
            {
                mtProps.IsManual = value;
                MassEditRecord("IsManual");
            }
        }

        /// <summary>
        /// Sent as a plain number even when it is 0, unlike most of the other id columns.
        /// </summary>
        public int CompanyId
        {
            get { return mtProps.CompanyId; }
            set
            {
                mtProps.CompanyId = value;
                MassEditRecord("CompanyId");
            }
        }

        public int BranchId
        {
            get { return mtProps.BranchId; }
            set
            {
                mtProps.BranchId = value;
                MassEditRecord("BranchId");
            }
        }

        public int ActivityType
        {
            get { return mtProps.ActivityType; }
            set
            {
                mtProps.ActivityType = value;
                MassEditRecord("ActivityType");
            }
        }

        /// <summary>
        /// Fixed name of the table queried by LoadBase; LoadDeletes reads zzProductActHeader
        /// instead and aliases it to this name.
        /// </summary>
        public string TableName
        {
            get
            {
                return "ProductActHeader";
            }
        }

        /// <summary>
        /// Sets the pointer to row 0, or to -1 after an empty load. As with every move, ItemSet
        /// must follow to refresh the buffer.
        /// </summary>
        public void MoveFirst()
        {
            if (iRowCount != 0)
            {
                iRowPointer = 0;
            }
            else
            {
                iRowPointer = -1;
            }
        }


        /// <summary>
        /// With 4 rows the pointer becomes 3.
        /// </summary>
        public void MoveLast()
        {
            if (iRowCount != 0)
            {
                iRowPointer = iRowCount - 1;
            }
            else
            {
                iRowPointer = -1;
            }
        }

        /// <summary>
        /// Steps back one row, including from one past the end back onto the last row: with 3 rows,
        /// pointer 3 becomes 2 and pointer 1 becomes 0. From row 0 or from -1 it goes to -1, so EOF
        /// is then true.
        /// </summary>
        public void MovePrevious()
        {
            if (iRowPointer > 0)
            {
                if (iRowPointer <= iRowCount)
                {
                    iRowPointer = iRowPointer - 1;
                }
            }
            else
            {
                iRowPointer = -1;
            }
        }


        /// <summary>
        /// Accepts -1 through iRowCount, the same range the other moves produce, and ignores
        /// anything else without an error. With 3 rows, slot 3 is accepted as the EOF position,
        /// while slot 4 leaves the pointer where it was.
        /// </summary>
        public void MoveToSlot(int lSlot)
        {
            if (lSlot >= -1 && lSlot <= iRowCount)
            {
                iRowPointer = lSlot;
            }
        }

        /// <summary>
        /// Returns the raw pointer, including -1 or iRowCount when the cursor is off the rows.
        /// </summary>
        public int GetCurrentListItem()
        {
            return iRowPointer;
        }

        /// <summary>
        /// Goes through MoveToSlot, so out-of-range values are ignored.
        /// </summary>
        public void SetCurrentListItem(int lNew)
        {
            MoveToSlot(lNew);
        }
        public void GetListItem(int lId, string sItem)
        {

        }

        /// <summary>
        /// The level is passed as a number to every commit and delete this instance builds.
        /// </summary>
        public void SetAuditLevel(int lSet)
        {
            miAuditLevel = lSet;
        }

        public int iAuditLevel()
        {
            return miAuditLevel;
        }

        /// <summary>
        /// Snapshots the buffer so Undo can restore it and bDirty has something to compare against;
        /// call it on a loaded record before changing properties.
        /// </summary>
        public void Edit()
        {
            mtSave = mtProps;
            mbEdit = true;
        }

        /// <summary>
        /// Restores the snapshot only if Edit or MassEditStart ran since the last load. The edit
        /// flag stays set, so Undo can be repeated.
        /// </summary>
        public void Undo()
        {
            // Check if edit mode
            if (mbEdit)
            {
                // Restore buffer
                mtProps = mtSave;
            }
        }

        /// <summary>
        /// Compares the buffer with the last snapshot using Equals on the buffer type. Only Edit
        /// and MassEditStart take a snapshot and loads do not, so after a load without Edit the
        /// comparison is against an older snapshot.
        /// </summary>
        public bool bDirty()
        {
            return !mtProps.Equals(mtSave);
        }

        /// <summary>
        /// An id of 0 or less marks a record that is not yet stored, which includes a NULL id read
        /// from the database and a blanked buffer. Commit replaces the id with the one the
        /// procedure returns.
        /// </summary>
        public bool bNew()
        {
            return mtProps.ProductActHeaderId <= 0;
        }
        public string ValidationErrorText
        {
            get { return msValidationErrorText; }
        }

        public enumProductActHeader_ERRORCODES ErrorCode
        {
            get { return mlValidationCode; }
        }

        /// <summary>
        /// Turns one buffer field into the SQL literal used in exec text. Text is trimmed and
        /// single quotes are doubled, so " it's " becomes 'it''s'. Dates use yyyy/MM/dd HH:mm:ss
        /// with the invariant culture, so the separators ignore the machine's settings and
        /// milliseconds are dropped. Most nullable columns send Null for 0, blank text or the
        /// sentinel date, and an unknown name returns "".
        /// </summary>
        string sDbFormat(string asName)
        {
            string sDateFormat = "yyyy/MM/dd HH:mm:ss";
            switch (asName)
            {
                // The id and CompanyId are always sent as numbers, even when 0.
                case "ProductActHeaderId":
                    return mtProps.ProductActHeaderId.ToString();

                // ActivityDate is always quoted, even when it holds the sentinel date.
                case "ActivityDate":
                    return ("'" + mtProps.ActivityDate.ToString(sDateFormat, CultureInfo.InvariantCulture) + "'");

                case "EmployeeId":
                    // Example: an EmployeeId of 0 gives Null, and 42 gives 42.
                    if (mtProps.EmployeeId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.EmployeeId.ToString();
                    }

                // TransactionType and Posted are always quoted, so blank text is sent as '' and
                // not as Null.
                case "TransactionType":
                    return ("'" + mtProps.TransactionType.Trim().Replace("'", "''") + "'");

                case "Posted":
                    return ("'" + mtProps.Posted.Trim().Replace("'", "''") + "'");

                case "Comments":
                    if (mtProps.Comments.Trim() == "")
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.Comments.Trim().Replace("'", "''") + "'");
                    }

                case "CustomerOrderId":
                    if (mtProps.CustomerOrderId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.CustomerOrderId.ToString();
                    }

                case "VendorOrderId":
                    if (mtProps.VendorOrderId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.VendorOrderId.ToString();
                    }

                case "DivisionId":
                    if (mtProps.DivisionId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.DivisionId.ToString();
                    }

                case "CreationTs":
                    // Compared against the sentinel that ItemSet and BlankBase store for a missing
                    // date, so an unset or NULL date goes back as Null.
                    if (mtProps.CreationTs == System.Convert.ToDateTime("1900/01/01"))
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.CreationTs.ToString(sDateFormat, CultureInfo.InvariantCulture) + "'");
                    }

                case "ApprovalStatus":
                    if (mtProps.ApprovalStatus.Trim() == "")
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.ApprovalStatus.Trim().Replace("'", "''") + "'");
                    }

                case "ApprovedById":
                    if (mtProps.ApprovedById == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.ApprovedById.ToString();
                    }

                case "ApprovalTs":
                    if (mtProps.ApprovalTs == System.Convert.ToDateTime("1900/01/01"))
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.ApprovalTs.ToString(sDateFormat, CultureInfo.InvariantCulture) + "'");
                    }

                case "PostedTs":
                    if (mtProps.PostedTs == System.Convert.ToDateTime("1900/01/01"))
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.PostedTs.ToString(sDateFormat, CultureInfo.InvariantCulture) + "'");
                    }

                case "PostedById":
                    if (mtProps.PostedById == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.PostedById.ToString();
                    }

                case "IsManual":
                    if (mtProps.IsManual.Trim() == "")
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.IsManual.Trim().Replace("'", "''") + "'");
                    }

                case "CompanyId":
                    return mtProps.CompanyId.ToString();

                case "BranchId":
                    if (mtProps.BranchId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.BranchId.ToString();
                    }

                case "ActivityType":
                    if (mtProps.ActivityType == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.ActivityType.ToString();
                    }
            }
            // Reached only for a name that matches none of the cases above.
            return "";
        }

        /// <summary>
        /// Joins the 18 formatted values, without the id, in a fixed order that the exec text
        /// relies on by position. InsertFields lists the same columns in the same order, and a new
        /// column has to appear in both, as well as in LoadFields, ItemSet, BlankBase and
        /// sDbFormat.
        /// </summary>
        string InsertValues()
        {
            return ""
+ sDbFormat("ActivityDate") + ", "
+ sDbFormat("EmployeeId") + ", "
+ sDbFormat("TransactionType") + ", "
+ sDbFormat("Posted") + ", "
+ sDbFormat("Comments") + ", "
+ sDbFormat("CustomerOrderId") + ", "
+ sDbFormat("VendorOrderId") + ", "
+ sDbFormat("DivisionId") + ", "
+ sDbFormat("CreationTs") + ", "
+ sDbFormat("ApprovalStatus") + ", "
+ sDbFormat("ApprovedById") + ", "
+ sDbFormat("ApprovalTs") + ", "
+ sDbFormat("PostedTs") + ", "
+ sDbFormat("PostedById") + ", "
+ sDbFormat("IsManual") + ", "
+ sDbFormat("CompanyId") + ", "
+ sDbFormat("BranchId") + ", "
+ sDbFormat("ActivityType");
        }

        string InsertFields()
        {
            return ""
+ "ActivityDate, "
+ "EmployeeId, "
+ "TransactionType, "
+ "Posted, "
+ "Comments, "
+ "CustomerOrderId, "
+ "VendorOrderId, "
+ "DivisionId, "
+ "CreationTs, "
+ "ApprovalStatus, "
+ "ApprovedById, "
+ "ApprovalTs, "
+ "PostedTs, "
+ "PostedById, "
+ "IsManual, "
+ "CompanyId, "
+ "BranchId, "
+ "ActivityType";
        }

        /// <summary>
        /// Column list for every SELECT. ItemSet reads these columns by name, and ColumnHeading
        /// reuses the list as tab-separated headings.
        /// </summary>
        string LoadFields()
        {
            return ""
+ "ProductActHeaderId, "
+ "ActivityDate, "
+ "EmployeeId, "
+ "TransactionType, "
+ "Posted, "
+ "Comments, "
+ "CustomerOrderId, "
+ "VendorOrderId, "
+ "DivisionId, "
+ "CreationTs, "
+ "ApprovalStatus, "
+ "ApprovedById, "
+ "ApprovalTs, "
+ "PostedTs, "
+ "PostedById, "
+ "IsManual, "
+ "CompanyId, "
+ "BranchId, "
+ "ActivityType";
        }
        /// <summary>
        /// Runs exec zsp_ProductActHeaderCommit with the id, the 18 values, the audit level, an
        /// empty criteria string and the user id, for example exec zsp_ProductActHeaderCommit 0,
        /// '&lt;date&gt;', Null, 'X', ..., 2, '', 5 for a new record. The first column of the first
        /// returned row becomes the buffer's id; if no row comes back, the id is left unchanged.
        /// </summary>
        void CommitBase()
        {
            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            // Do the commit
            string sCommand = string.Format("exec zsp_ProductActHeaderCommit {0}, {1}, {2}, '', {3}"
                , mtProps.ProductActHeaderId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString());

            SqlCommand myCommand;
            if (BOGlobals.gbInTransaction == false)
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn);
            }
            else
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
            }

            // ExecuteReader is used so the id the procedure returns can be read, and GetInt32
            // needs that column to be an int. The using block closes the reader before the
            // connection is closed or reused, because a connection without MARS allows only one
            // open reader.
            using (SqlDataReader sqlRead = myCommand.ExecuteReader())
            {
                if (sqlRead.Read())
                {
                    mtProps.ProductActHeaderId = sqlRead.GetInt32(0);
                }
            }


            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }
        /// <summary>
        /// Deletes the buffered record through zsp_ProductActHeaderDelete, passing the id, the 18
        /// values, the audit level, the user id, an empty criteria string and the hard-delete flag.
        /// Nothing is sent when the pointer is -1, which includes an empty load.
        /// </summary>
        void DeleteBase(bool bHardDelete = true)
        {
            if (iRowPointer == -1)
            {
                return;
            }
            string sHardDelete;

            String sCommand;

            // true becomes 1 and false becomes 0 in the exec text.
            sHardDelete = bHardDelete ? "1" : "0";

            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            // Do the delete
            sCommand = string.Format("exec zsp_ProductActHeaderDelete {0}, {1}, {2}, {3}, '', {4}"
                , mtProps.ProductActHeaderId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sHardDelete);

            SqlCommand myCommand;
            if (BOGlobals.gbInTransaction == false)
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn);
            }
            else
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
            }
            myCommand.ExecuteNonQuery();

            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }
        /// <summary>
        /// Same call as DeleteBase, but sCriteria goes into the criteria slot as a quoted literal
        /// and there is no row pointer check, so it runs even with nothing loaded. The id and
        /// values still come from the current buffer. Quotes are doubled, so Posted = 'N' is sent
        /// as 'Posted = ''N'''.
        /// </summary>
        void CriteriaDeleteBase(string sCriteria, bool bHardDelete = true)
        {

            string sHardDelete;

            String sCommand;

            sHardDelete = bHardDelete ? "1" : "0";

            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            // Do the delete
            sCommand = string.Format("exec zsp_ProductActHeaderDelete {0}, {1}, {2}, {3}, '{4}', {5}"
                    , mtProps.ProductActHeaderId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sCriteria.Replace("'", "''"), sHardDelete);

            SqlCommand myCommand;
            if (BOGlobals.gbInTransaction == false)
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn);
            }
            else
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
            }

            myCommand.ExecuteNonQuery();

            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        /// <summary>
        /// Begins a batch change: snapshots the buffer, starts the column list with a single pipe
        /// and turns on recording. The caller then sets the properties to change, calls
        /// MassEditCommit with the criteria, and finally calls MassEditEnd to restore the buffer.
        /// </summary>
        public void MassEditStart()
        {
            mtSave = mtProps;
            mbEdit = true;
            msMassUpdateList = "|";
            mbMassEditMode = true;
        }

        /// <summary>
        /// Puts back the buffer as it was at MassEditStart, so the values set during the mass edit
        /// do not linger, and stops recording.
        /// </summary>
        public void MassEditEnd()
        {
            mtProps = mtSave;
            mbEdit = false;
            msMassUpdateList = "";
            mbMassEditMode = false;
        }

        /// <summary>
        /// Appends each column only once: starting from "|", setting EmployeeId twice and then
        /// Comments gives "|EmployeeId|Comments|". The surrounding pipes keep Posted from matching
        /// PostedTs or PostedById.
        /// </summary>
        void MassEditRecord(string sColumn)
        {
            if (mbMassEditMode == true)
            {
                if (msMassUpdateList.Contains("|" + sColumn + "|") == false)
                {
                    msMassUpdateList = msMassUpdateList + sColumn + "|";
                }
            }
        }

        /// <summary>
        /// Sends the commit procedure 19 positional values, id first, using the formatted value for
        /// each recorded column and NULL for the rest, followed by the audit level, the quoted
        /// criteria and the user id. A recorded column that sDbFormat turns into Null is sent the
        /// same way as an untouched one. Without MassEditStart the list is empty, so every position
        /// is NULL.
        /// </summary>
        public void MassEditCommit(string sCriteria)
        {
            string sCommand = "exec zsp_ProductActHeaderCommit ";
            // Example with only Posted set to Y and criteria CompanyId = 3: exec
            // zsp_ProductActHeaderCommit NULL, NULL, NULL, NULL, 'Y', NULL, ..., NULL, 2,
            // 'CompanyId = 3', 5.
            sCommand = sCommand + (msMassUpdateList.Contains("|ProductActHeaderId|") ? (sDbFormat("ProductActHeaderId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|ActivityDate|") ? (sDbFormat("ActivityDate") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|EmployeeId|") ? (sDbFormat("EmployeeId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|TransactionType|") ? (sDbFormat("TransactionType") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|Posted|") ? (sDbFormat("Posted") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|Comments|") ? (sDbFormat("Comments") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|CustomerOrderId|") ? (sDbFormat("CustomerOrderId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|VendorOrderId|") ? (sDbFormat("VendorOrderId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|DivisionId|") ? (sDbFormat("DivisionId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|CreationTs|") ? (sDbFormat("CreationTs") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|ApprovalStatus|") ? (sDbFormat("ApprovalStatus") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|ApprovedById|") ? (sDbFormat("ApprovedById") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|ApprovalTs|") ? (sDbFormat("ApprovalTs") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|PostedTs|") ? (sDbFormat("PostedTs") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|PostedById|") ? (sDbFormat("PostedById") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|IsManual|") ? (sDbFormat("IsManual") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|CompanyId|") ? (sDbFormat("CompanyId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|BranchId|") ? (sDbFormat("BranchId") + ", ") : "NULL, ");
            sCommand = sCommand + (msMassUpdateList.Contains("|ActivityType|") ? (sDbFormat("ActivityType") + ", ") : "NULL, ");
            // The criteria fill the slot that CommitBase sends as '', with quotes doubled so the
            // whole condition stays one literal.
            sCommand = sCommand + miAuditLevel.ToString() + ", '" + sCriteria.Replace("'", "''") + "', " + mlUID.ToString();

            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            SqlCommand myCommand;
            if (BOGlobals.gbInTransaction == false)
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn);
            }
            else
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
            }
            // Update the records
            myCommand.ExecuteNonQuery();

            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        /// <summary>
        /// Opens a dedicated connection, starts a transaction on it and records it in BOGlobals, so
        /// later calls on any instance reuse that connection and enlist their commands until
        /// CommitTrans or RollbackTrans. A second call while a transaction is active does nothing,
        /// and there is no nesting count, so the first CommitTrans ends the transaction.
        /// </summary>
        public void BeginTrans()
        {
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
                BOGlobals.trans = BOGlobals.conn.BeginTransaction();
                BOGlobals.gbInTransaction = true;
                BOGlobals.gbTransactionError = false;
            }
        }

        /// <summary>
        /// Commits, closes the connection and clears the shared state; without an active
        /// transaction it does nothing.
        /// </summary>
        public void CommitTrans()
        {
            if (BOGlobals.gbInTransaction == true)
            {
                BOGlobals.trans.Commit();
                BOGlobals.trans = null;
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
                BOGlobals.gbInTransaction = false;
            }
        }

        /// <summary>
        /// Works like CommitTrans but discards the work done in the transaction.
        /// </summary>
        public void RollbackTrans()
        {
            if (BOGlobals.gbInTransaction == true)
            {
                BOGlobals.trans.Rollback();
                BOGlobals.trans = null;
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
                BOGlobals.gbInTransaction = false;
            }
        }

        /// <summary>
        /// Reads rows from zzProductActHeader whose zzAction is 'D' and whose zzTs lies strictly
        /// between dFrom and dTo, oldest first. The alias ProductActHeader, plus the same table
        /// name in ds, lets LoadFields and ItemSet work unchanged. Times keep milliseconds here,
        /// unlike in sDbFormat, and a row whose zzTs equals either bound is left out.
        /// </summary>
        void LoadDeletesBase(DateTime dFrom, DateTime dTo)
        {
            SqlDataAdapter sda;

            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            if (BOGlobals.gbInTransaction == false)
            {
                // Do the select
                sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT "
                            + LoadFields()
                            + " FROM zzProductActHeader ProductActHeader WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn));
            }
            else
            {
                sda = new SqlDataAdapter(new SqlCommand(
                            "SELECT "
                            + LoadFields()
                            + " FROM zzProductActHeader ProductActHeader WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn, BOGlobals.trans));
            }

            // Cursor setup and connection cleanup follow the same steps as LoadBase.
            ds = new DataSet();
            sda.Fill(ds, "ProductActHeader");

            // Count the rows
            iRowCount = ds.Tables["ProductActHeader"].Rows.Count;
            if (iRowCount != 0)
            {
                iRowPointer = 0;
                ItemSet();
            }
            else
            {
                iRowPointer = -1;
                ItemSet();
            }

            // No edit issued yet
            mbEdit = false;
            mlValidationCode = enumProductActHeader_ERRORCODES.PRODUCTACTHEADER_OKAY;

            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        void LoadInsertsUpdatesBase(DateTime dFrom, DateTime dTo)
        {
            LoadBase("ProductActHeaderId IN (SELECT ProductActHeaderId FROM zzProductActHeader WHERE zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzAction IN ('I','U'))");
        }

        /// <summary>
        /// Returns the delete exec text for the current buffer without running it, in the same
        /// layout as DeleteBase but with the hard-delete flag fixed at 0.
        /// </summary>
        public string GetDeleteCommand()
        {
            return string.Format("EXEC zsp_ProductActHeaderDelete {0}, {1}, {2}, {3},'',0"
            ,mtProps.ProductActHeaderId
            ,InsertValues()
            ,miAuditLevel
            ,mlUID);
        }

        /// <summary>
        /// Returns the exec text that CommitBase runs, without running it, so the buffer's id is
        /// not updated.
        /// </summary>
        public string GetCommitCommand()
        {
            return string.Format("EXEC zsp_ProductActHeaderCommit {0}, {1}, {2}, '', {3}"
            ,mtProps.ProductActHeaderId
            ,InsertValues()
            ,miAuditLevel
            ,mlUID);
        }

        public int ListCount()
        {
            return iRowCount;
        }

        /// <summary>
        /// Changes this instance's user id. With bGlobal it also changes BOGlobals.glUID, which
        /// instances created afterwards copy in their constructor.
        /// </summary>
        public void SetUserID(int lUID, bool bGlobal = false)
        {
            mlUID = lUID;
            if (bGlobal)
            {
                BOGlobals.glUID = lUID;
            }
        }

        public int UserID
        {
            get
            {
                return mlUID;
            }
        }

        /// <summary>
        /// Reads the shared default, which can differ from UserID after SetUserID is called without
        /// bGlobal.
        /// </summary>
        public int GlobalUserID
        {
            get
            {
                return BOGlobals.glUID;
            }
        }

        /// <summary>
        /// Example: "ProductActHeaderId, ActivityDate, ..." becomes the same names separated by
        /// tabs.
        /// </summary>
        public string ColumnHeading()
        {
            return LoadFields().Replace(", ", "\t");
        }

        public string ColumnList()
        {
            // Builds one line: the id, a {tab} marker, then BOGlobals.TabValues applied to the
            // SQL-formatted values. Line breaks become <LF>, and tab characters and apostrophes
            // are removed before the marker is turned into a tab, so the marker supplies the tab
            // after the id.
            return (mtProps.ProductActHeaderId.ToString() + "{tab}" + BOGlobals.TabValues(InsertValues())).Replace("\r\n", "<LF>").Replace("\t", "").Replace("'", "").Replace("{tab}", "\t");
        }

        public void UiToObj(string asName, string asValue, bool bMassUpdateMode = false)
        {
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Reports the shared flag set by BeginTrans, so it also reflects transactions started by
        /// other instances.
        /// </summary>
        public bool bInTransaction
        {
            get
            {
                return BOGlobals.gbInTransaction;
            }
        }

        /// <summary>
        /// Reads the shared error flag that BeginTrans resets to false.
        /// </summary>
        public bool bTransactionError
        {
            get
            {
                return BOGlobals.gbTransactionError;
            }
        }
    }
}
