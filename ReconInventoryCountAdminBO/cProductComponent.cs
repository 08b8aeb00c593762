/*
 * Wraps one table of product component rows as a cursor-style business object that can load,
 * browse, edit, save and delete them. Load and the audit-window loaders fill a DataSet, set a row
 * pointer and copy the current row into the property holder. The Move methods only shift the
 * pointer, so ItemSet must be called to refresh the properties. Saves and deletes build EXEC text
 * for stored procedures from the properties through sDbFormat. All database work shares one static
 * connection and optional transaction in BOGlobals, which outside a transaction are opened and
 * closed around each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
    /// <summary>
    /// Instances share connection, transaction and credentials through BOGlobals, so a transaction
    /// begun on one instance also covers loads and saves made through every other instance until it
    /// is committed or rolled back.
    /// </summary>
    public class cProductComponent
    {

        /// <summary>
        /// Holds the values of the current row, or of the record being built; every property reads
        /// and writes here.
        /// </summary>
        private cProductComponentStruct mtProps;
        /// <summary>
        /// Snapshot taken by Edit or MassEditStart; Undo, MassEditEnd and bDirty compare against or
        /// restore from it.
        /// </summary>
        private cProductComponentStruct mtSave;
        /// <summary>
        /// Index of the current row in the loaded table: -1 means no current row, and iRowCount
        /// means the cursor has moved past the last row.
        /// </summary>
        private int iRowPointer;
        private int iRowCount;
        /// <summary>
        /// Passed to the commit and delete procedures as their audit-level argument; starts at 2
        /// and is changed only by SetAuditLevel or Login.
        /// </summary>
        private int miAuditLevel;

        private enumProductComponent_ERRORCODES mlValidationCode = 0;
        private String msValidationErrorText;
        /// <summary>
        /// Pipe-delimited list of columns set during mass edit, such as "|Qty|UnitCost|", which
        /// MassEditCommit checks column by column.
        /// </summary>
        private String msMassUpdateList;
        private bool mbMassEditMode;
        /// <summary>
        /// User id sent to every stored procedure call; starts from the global default at
        /// construction.
        /// </summary>
        private int mlUID;
        private bool mbEdit;

        /// <summary>
        /// Result of the most recent load; ItemSet reads rows from its "ProductComponent" table.
        /// </summary>
        private DataSet ds;

        public void Blank()
        {
            BlankBase();
        }

        public void Load(String sCriteria, int lTop = 0)
        {
            LoadBase(sCriteria, lTop);
        }

        public void Commit()
        {
            CommitBase();
        }

        public void Delete(bool bHardDelete = true)
        {
            DeleteBase(bHardDelete);
        }

        public void CriteriaDelete(String sCriteria, bool bHardDelete = true)
        {
            CriteriaDeleteBase(sCriteria, bHardDelete);
        }

		public bool bValid(String sNewLine = "\r\n")
		{
			return (true);
		}

		public void LoadDeletes(DateTime dFrom, DateTime dTo)
		{
			LoadDeletesBase(dFrom, dTo);
		}

		public void LoadInsertsUpdates(DateTime dFrom, DateTime dTo)
		{
			LoadInsertsUpdatesBase(dFrom, dTo);
		}

		public cProductComponent()
		{
            
            iRowPointer = -1;
            iRowCount = 0;
            miAuditLevel = 2;
            mlValidationCode = enumProductComponent_ERRORCODES.PRODUCTCOMPONENT_OKAY;
            msValidationErrorText = "";
            msMassUpdateList = "";
            mbMassEditMode = false;
            // The user id is captured once here, so a later SetUserID with bGlobal only affects
            // instances built afterwards.
            mlUID = BOGlobals.glUID;
        }
		
		/// <summary>
		/// Only stores the credentials and resets the shared state; no connection is opened until
		/// the next load, save, delete or BeginTrans, which build the connection string from these
		/// values.
		/// </summary>
		public void Login(
			String sServer,
			String sDatabase,
			String sUser,
			String sPassword)
		{
			iRowPointer = -1;
			iRowCount = 0;
			miAuditLevel = 2;
			// Drops any shared connection and transaction reference, so a transaction pending on
			// them is no longer used by later calls.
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
        /// Builds a SELECT over the nine LoadFields columns, adding TOP when lTop is non-zero and
        /// appending sCriteria verbatim after WHERE when it is non-empty. For example
        /// Load("ProductId = 5", 10) runs "SELECT TOP 10 ProductComponentId, ..., PMScheduleId FROM
        /// ProductComponent WHERE ProductId = 5".
        /// </summary>
        private void LoadBase(String sCriteria, int lTop = 0)
        {
            // Reuses the open connection inside a transaction; otherwise a new one is opened here
            // and closed at the end of the method.
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            SqlCommand mySqlCommand;
            SqlDataAdapter mySqlDataAdapter;

            // Inside a transaction the command must be enlisted with BOGlobals.trans, as
            // SqlCommand rejects a command on a connection with a pending local transaction unless
            // it carries that transaction.
            if (!BOGlobals.gbInTransaction)
            {
                if (sCriteria == "")
                {
                    if (lTop == 0)
                    {
                        mySqlCommand = new SqlCommand("SELECT " + LoadFields() + " FROM ProductComponent", BOGlobals.conn);
                    }
                    else
                    {
                        mySqlCommand = new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM ProductComponent", BOGlobals.conn);
                    }
                }
                else
                {
                    if (lTop == 0)
                    {
                        mySqlCommand = new SqlCommand("SELECT " + LoadFields() + " FROM ProductComponent WHERE " + sCriteria, BOGlobals.conn);
                    }
                    else
                    {
                        mySqlCommand = new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM ProductComponent WHERE " + sCriteria, BOGlobals.conn);
                    }
                }
            }
            else
            {
                if (sCriteria == "")
                {
                    if (lTop == 0)
                    {
                        mySqlCommand = new SqlCommand("SELECT " + LoadFields() + " FROM ProductComponent", BOGlobals.conn, BOGlobals.trans);
                    }
                    else
                    {
                        mySqlCommand = new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM ProductComponent", BOGlobals.conn, BOGlobals.trans);
                    }
                }
                else
                {
                    if (lTop == 0)
                    {
                        mySqlCommand = new SqlCommand("SELECT " + LoadFields() + " FROM ProductComponent WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans);
                    }
                    else
                    {
                        mySqlCommand = new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM ProductComponent WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans);
                    }
                }
            }

            mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);

            ds = new DataSet();
            mySqlDataAdapter.Fill(ds, "ProductComponent");

            // The first row becomes current and is copied into the properties; an empty result
            // sets the pointer to -1 and ItemSet blanks the properties.
            iRowCount = ds.Tables["ProductComponent"].Rows.Count;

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

            // A fresh load discards any Edit state, so Undo does nothing until Edit is called
            // again.
            mbEdit = false;
            mlValidationCode = enumProductComponent_ERRORCODES.PRODUCTCOMPONENT_OKAY;

            if (!BOGlobals.gbInTransaction)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        /// <summary>
        /// Copies the row under the pointer into mtProps, or blanks them when the pointer is -1 or
        /// past the end. A database NULL converts to an empty string, so each NULL numeric column
        /// becomes 0 and a NULL FixedCost becomes "". Callers must run this after any Move call to
        /// see the new row's values.
        /// </summary>
        public void ItemSet()
        {
            if (iRowPointer == -1 || iRowPointer > iRowCount-1) { Blank(); return; }

            mtProps.ProductComponentId = ds.Tables["ProductComponent"].Rows[iRowPointer]["ProductComponentId"].ToString() == "" ? 0 : (int)ds.Tables["ProductComponent"].Rows[iRowPointer]["ProductComponentId"];

            mtProps.ProductId = ds.Tables["ProductComponent"].Rows[iRowPointer]["ProductId"].ToString() == "" ? 0 : (int)ds.Tables["ProductComponent"].Rows[iRowPointer]["ProductId"];

            mtProps.Qty = ds.Tables["ProductComponent"].Rows[iRowPointer]["Qty"].ToString() == "" ? 0 : (decimal)ds.Tables["ProductComponent"].Rows[iRowPointer]["Qty"];

            mtProps.ComponentId = ds.Tables["ProductComponent"].Rows[iRowPointer]["ComponentId"].ToString() == "" ? 0 : (int)ds.Tables["ProductComponent"].Rows[iRowPointer]["ComponentId"];

            mtProps.FixedCost = ds.Tables["ProductComponent"].Rows[iRowPointer]["FixedCost"].ToString();

            mtProps.UnitCost = ds.Tables["ProductComponent"].Rows[iRowPointer]["UnitCost"].ToString() == "" ? 0 : (decimal)ds.Tables["ProductComponent"].Rows[iRowPointer]["UnitCost"];

            mtProps.CurrencyId = ds.Tables["ProductComponent"].Rows[iRowPointer]["CurrencyId"].ToString() == "" ? 0 : (int)ds.Tables["ProductComponent"].Rows[iRowPointer]["CurrencyId"];

            mtProps.SubCost = ds.Tables["ProductComponent"].Rows[iRowPointer]["SubCost"].ToString() == "" ? 0 : (decimal)ds.Tables["ProductComponent"].Rows[iRowPointer]["SubCost"];

            mtProps.PMScheduleId = ds.Tables["ProductComponent"].Rows[iRowPointer]["PMScheduleId"].ToString() == "" ? 0 : (int)ds.Tables["ProductComponent"].Rows[iRowPointer]["PMScheduleId"];

        }

        /// <summary>
        /// Resets every property to zero or an empty string; ProductComponentId 0 makes bNew report
        /// a new record.
        /// </summary>
        private void BlankBase()
        {
            mtProps.ProductComponentId = 0;
            mtProps.ProductId = 0;
            mtProps.Qty = 0;
            mtProps.ComponentId = 0;
            mtProps.FixedCost = "";
            mtProps.UnitCost = 0;
            mtProps.CurrencyId = 0;
            mtProps.SubCost = 0;
            mtProps.PMScheduleId = 0;
        }

        /// <summary>
        /// True when no row is current: before the start, with nothing loaded, or after MoveNext
        /// passes the last row.
        /// </summary>
        public bool EOF()
        {
            if (iRowPointer == -1 || iRowPointer > iRowCount-1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Stops advancing once past the end. With 3 rows and the pointer at 2, one call gives 3
        /// and EOF becomes true; a further call leaves it at 3.
        /// </summary>
        public void MoveNext()
        {
            if (iRowPointer != -1 && iRowPointer <= iRowCount-1)
            { 
                iRowPointer += 1;
            }
        }

        public int ProductComponentId
        {
            get { return mtProps.ProductComponentId; }
            // Each setter also calls MassEditRecord, which records the column only while mass edit
            // mode is on.
            set { mtProps.ProductComponentId = value; MassEditRecord("ProductComponentId"); }
        }

        public int ProductId
        {
            get { return mtProps.ProductId; }
            set { mtProps.ProductId = value; MassEditRecord("ProductId"); }
        }

        public decimal Qty
        {
            get { return mtProps.Qty; }
            set { mtProps.Qty = value; MassEditRecord("Qty"); }
        }

        public int ComponentId
        {
            get { return mtProps.ComponentId; }
            set { mtProps.ComponentId = value; MassEditRecord("ComponentId"); }
        }

        public string FixedCost
        {
            get { return mtProps.FixedCost; }
            set { mtProps.FixedCost = value; MassEditRecord("FixedCost"); }
        }

        public decimal UnitCost
        {
            get { return mtProps.UnitCost; }
            set { mtProps.UnitCost = value; MassEditRecord("UnitCost"); }
        }

        public int CurrencyId
        {
            get { return mtProps.CurrencyId; }
            set { mtProps.CurrencyId = value; MassEditRecord("CurrencyId"); }
        }

        public decimal SubCost
        {
            get { return mtProps.SubCost; }
            set { mtProps.SubCost = value; MassEditRecord("SubCost"); }
        }

        public int PMScheduleId
        {
            get { return mtProps.PMScheduleId; }
            set { mtProps.PMScheduleId = value; MassEditRecord("PMScheduleId"); }
        }

        public String TableName
        {
            get { return "ProductComponent"; }
        }

        public void MoveFirst()
        {
            if (iRowCount == 0)
            {
                iRowPointer = -1;
            }
            else
            {
                iRowPointer = 0;
            }
        }

        public void MoveLast()
        {
            if (iRowCount == 0)
            {
                iRowPointer = -1;
            }
            else
            {
                iRowPointer = iRowCount - 1;
            }
        }

        /// <summary>
        /// From the first row or earlier the pointer goes to -1; from the past-end position
        /// iRowCount it steps back onto the last row.
        /// </summary>
        public void MovePrevious()
        {
            if (iRowPointer <= 0)
            {
                iRowPointer = -1;
            }
            else
            {
                if (iRowPointer <= iRowCount)
                {
                    iRowPointer -= 1;
                }
            }
        }

        /// <summary>
        /// Accepts -1 through iRowCount inclusive, so the past-end slot is reachable; any other
        /// value is ignored and the pointer stays put.
        /// </summary>
        public void MoveToSlot(int lSlot)
        {
            if (lSlot >= -1 && lSlot <= iRowCount)
            {
                iRowPointer = lSlot;
            }
        }

        public int GetCurrentListItem()
        {
            return (iRowPointer);
        }

        public void SetCurrentListItem(int lNew)
        {
            MoveToSlot(lNew);
        }

        public void GetListItem(int lId, String sItem)
        {
        }

        public void SetAuditLevel(int lSet)
        {
            miAuditLevel = lSet;
        }

        public int iAuditLevel()
        {
            return (miAuditLevel);
        }

        /// <summary>
        /// Snapshots the current values so Undo can restore them and bDirty can detect changes.
        /// </summary>
        public void Edit()
        {
            mtSave = mtProps;
            mbEdit = true;
        }

        public void Undo()
        {
            if (mbEdit)
            {
                mtProps = mtSave;
            }
        }

        /// <summary>
        /// Compares the current values with the snapshot from Edit or MassEditStart using Equals.
        /// </summary>
        public bool bDirty()
        {
            return (!mtProps.Equals(mtSave));
        }

        /// <summary>
        /// Zero or negative id marks a record not yet saved; Commit sends that id to the procedure
        /// and stores the id it returns.
        /// </summary>
        public bool bNew()
        {
            return (mtProps.ProductComponentId <= 0);
        }
        public String ValidationErrorText
        {
            get { return msValidationErrorText; }
        }
        public enumProductComponent_ERRORCODES ErrorCode
        {
            get { return mlValidationCode; }
        }

        /// <summary>
        /// Renders one property as a SQL literal for the EXEC strings. Decimals use the invariant
        /// culture, so Qty 2.5 is "2.5" on any locale. FixedCost is trimmed, wrapped in single
        /// quotes with inner quotes doubled, so "O'Neil " becomes 'O''Neil'. A CurrencyId or
        /// PMScheduleId of 0 is sent as Null, and an unknown name gives an empty string.
        /// </summary>
        private String sDbFormat(string asName)
        {
            switch (asName)
            {
                case "ProductComponentId": return (mtProps.ProductComponentId.ToString());
                case "ProductId": return (mtProps.ProductId.ToString());
                case "Qty": return (mtProps.Qty.ToString(CultureInfo.InvariantCulture));
                case "ComponentId": return (mtProps.ComponentId.ToString());
                case "FixedCost": return ('\'' + mtProps.FixedCost.Trim().Replace("'", "''") + '\'');
                case "UnitCost": return (mtProps.UnitCost.ToString(CultureInfo.InvariantCulture));
                case "CurrencyId": if (mtProps.CurrencyId == 0) { return ("Null"); } else { return (mtProps.CurrencyId.ToString()); }
                case "SubCost": return (mtProps.SubCost.ToString(CultureInfo.InvariantCulture));
                case "PMScheduleId": if (mtProps.PMScheduleId == 0) { return ("Null"); } else { return (mtProps.PMScheduleId.ToString()); }
                default: return ("");
            }
        }

        /// <summary>
        /// Joins the eight non-key values in the same order as InsertFields; the procedures receive
        /// them positionally after the id. For example 5, 2.5, 7, "x", 1.25, 0, 3.125, 0 gives "5,
        /// 2.5, 7, 'x', 1.25, Null, 3.125, Null".
        /// </summary>
        private String InsertValues()
        {

            String lsRet = "";

            lsRet = lsRet + sDbFormat("ProductId") + ", ";
            lsRet = lsRet + sDbFormat("Qty") + ", ";
            lsRet = lsRet + sDbFormat("ComponentId") + ", ";
            lsRet = lsRet + sDbFormat("FixedCost") + ", ";
            lsRet = lsRet + sDbFormat("UnitCost") + ", ";
            lsRet = lsRet + sDbFormat("CurrencyId") + ", ";
            lsRet = lsRet + sDbFormat("SubCost") + ", ";
            lsRet = lsRet + sDbFormat("PMScheduleId");

            return (lsRet);
        }

        private String InsertFields()
        {

            String lsRet = "";

            lsRet = lsRet + "ProductId, ";
            lsRet = lsRet + "Qty, ";
            lsRet = lsRet + "ComponentId, ";
            lsRet = lsRet + "FixedCost, ";
            lsRet = lsRet + "UnitCost, ";
            lsRet = lsRet + "CurrencyId, ";
            lsRet = lsRet + "SubCost, ";
            lsRet = lsRet + "PMScheduleId";

            return (lsRet);
        }

        /// <summary>
        /// Column list for every SELECT; ItemSet and ColumnHeading depend on these exact names, and
        /// the delete-history query reuses them against the audit table.
        /// </summary>
        private String LoadFields()
        {

            String lsRet = "";

            lsRet = lsRet + "ProductComponentId, ";
            lsRet = lsRet + "ProductId, ";
            lsRet = lsRet + "Qty, ";
            lsRet = lsRet + "ComponentId, ";
            lsRet = lsRet + "FixedCost, ";
            lsRet = lsRet + "UnitCost, ";
            lsRet = lsRet + "CurrencyId, ";
            lsRet = lsRet + "SubCost, ";
            lsRet = lsRet + "PMScheduleId";

            return (lsRet);
        }

        /// <summary>
        /// Sends id, the eight values, audit level, an empty criteria string and user id to the
        /// commit procedure. For a new record with id 0, audit level 2 and user 42 this gives "exec
        /// zsp_ProductComponentCommit 0, 5, 2.5, ..., Null, 2, '', 42".
        /// </summary>
        private void CommitBase()
        {

            if (BOGlobals.conn == null) 
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            String lsCommand = "";

            lsCommand = String.Format("exec zsp_ProductComponentCommit {0}, {1}, {2}, '', {3}", 
                    mtProps.ProductComponentId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString());

            SqlCommand lsSqlCommand;

            if (!BOGlobals.gbInTransaction)
            {
                lsSqlCommand = new SqlCommand(lsCommand, BOGlobals.conn);
            }
            else
            {
                lsSqlCommand = new SqlCommand(lsCommand, BOGlobals.conn, BOGlobals.trans);
            }

            // When the procedure returns a row, its first column is taken as the record's id, so a
            // newly inserted record then stops reporting bNew.
            using (var reader = lsSqlCommand.ExecuteReader())
            {
                if (reader.Read())
                {
                    mtProps.ProductComponentId = reader.GetInt32(0); // First column, zero-based index
                }
            }

            if (!BOGlobals.gbInTransaction)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

		/// <summary>
		/// Deletes the current record through the procedure, passing a hard-delete flag of 1 or 0.
		/// The argument order differs from commit: user id comes before the empty criteria string.
		/// </summary>
		private void DeleteBase(bool bHardDelete = true)
		{

			String lsCommand = "";
            String lsHardDelete = (bHardDelete ? "1" : "0");

			// With no current row there is nothing to delete, so no connection is opened.
			if(iRowPointer == -1)
			{
				return;
			}

			if (BOGlobals.conn == null) 
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}

            lsCommand = String.Format("exec zsp_ProductComponentDelete {0}, {1}, {2}, {3}, '', {4}", 
                    mtProps.ProductComponentId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), lsHardDelete);

			SqlCommand lsSqlCommand;
			if(!BOGlobals.gbInTransaction)
			{
				lsSqlCommand = new SqlCommand(lsCommand, BOGlobals.conn);
			}
			else
			{
				lsSqlCommand = new SqlCommand(lsCommand, BOGlobals.conn, BOGlobals.trans);
			}

			lsSqlCommand.ExecuteNonQuery();

			if (!BOGlobals.gbInTransaction)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;
			}
		}

		/// <summary>
		/// Same delete procedure, but the criteria string is sent as a quoted literal with inner
		/// quotes doubled. The current id and values are still passed alongside it.
		/// </summary>
		private void CriteriaDeleteBase(String sCriteria, bool bHardDelete = true)
		{

			String lsCommand = "";
            String lsHardDelete = (bHardDelete ? "1" : "0");

			if (BOGlobals.conn == null) 
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}

            lsCommand = String.Format("exec zsp_ProductComponentDelete {0}, {1}, {2}, {3}, '{4}', {5}",
				mtProps.ProductComponentId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sCriteria.Replace("'", "''"), lsHardDelete);

			SqlCommand lsSqlCommand;
			if(!BOGlobals.gbInTransaction)
			{
				lsSqlCommand = new SqlCommand(lsCommand, BOGlobals.conn);
			}
			else
			{
				lsSqlCommand = new SqlCommand(lsCommand, BOGlobals.conn, BOGlobals.trans);
			}

			lsSqlCommand.ExecuteNonQuery();

			if (!BOGlobals.gbInTransaction)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;
			}
		}

		/// <summary>
		/// Starts a mass edit: snapshots the values and seeds the list with a leading pipe so each
		/// recorded name ends up enclosed in pipes. Set the columns to change, call MassEditCommit
		/// with the criteria, then MassEditEnd.
		/// </summary>
		public void MassEditStart()
		{
			mtSave = mtProps;
			mbEdit = true;
			msMassUpdateList = "|";
			mbMassEditMode = true;
		}

		/// <summary>
		/// Restores the pre-mass-edit values and leaves mass edit mode; MassEditCommit does not do
		/// this itself.
		/// </summary>
		public void MassEditEnd()
		{
			mtProps = mtSave;
			mbEdit = false;
			msMassUpdateList = "";
			mbMassEditMode = false;
		}

		/// <summary>
		/// Appends each column at most once: setting Qty, UnitCost and then Qty again yields
		/// "|Qty|UnitCost|".
		/// </summary>
		private void MassEditRecord(String sColumn)
		{
			if(mbMassEditMode == true && !msMassUpdateList.Contains("|" + sColumn + "|"))
			{
				msMassUpdateList = msMassUpdateList + sColumn + "|";
			}
		}

		/// <summary>
		/// Builds the commit call positionally, with NULL for every column not set during mass
		/// edit, so the procedure receives only the changed values plus the criteria. A recorded
		/// CurrencyId or PMScheduleId of 0 is still sent as Null by sDbFormat. The id slot stays
		/// NULL unless ProductComponentId itself was set.
		/// </summary>
		public void MassEditCommit(String sCriteria)
		{
			string sCommand = "exec zsp_ProductComponentCommit ";

			sCommand += (msMassUpdateList.Contains("|ProductComponentId|") == true ? sDbFormat("ProductComponentId") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|ProductId|") == true ? sDbFormat("ProductId") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|Qty|") == true ? sDbFormat("Qty") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|ComponentId|") == true ? sDbFormat("ComponentId") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|FixedCost|") == true ? sDbFormat("FixedCost") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|UnitCost|") == true ? sDbFormat("UnitCost") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|CurrencyId|") == true ? sDbFormat("CurrencyId") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|SubCost|") == true ? sDbFormat("SubCost") + ", " : "NULL, ");
			sCommand += (msMassUpdateList.Contains("|PMScheduleId|") == true ? sDbFormat("PMScheduleId") + ", " : "NULL, ");

			sCommand += (miAuditLevel.ToString()) + ", ";
			sCommand += '\'' + sCriteria.Replace("'", "''") + "', ";
            sCommand += mlUID.ToString();

			if (BOGlobals.conn == null) 
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}

			SqlCommand lsSqlCommand;
			if(!BOGlobals.gbInTransaction)
			{
				lsSqlCommand = new SqlCommand(sCommand, BOGlobals.conn);
			}
			else
			{
				lsSqlCommand = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
			}

			lsSqlCommand.ExecuteNonQuery();

			if (!BOGlobals.gbInTransaction)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;
			}

		}

        /// <summary>
        /// Opens a dedicated connection and starts a transaction on it; every later data call on
        /// any instance reuses both and leaves the connection open. A call while a transaction is
        /// already active does nothing, so there is no nesting.
        /// </summary>
        public void BeginTrans()
        {

            if (!BOGlobals.gbInTransaction)
            {

                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();

                BOGlobals.trans = BOGlobals.conn.BeginTransaction();
                BOGlobals.gbInTransaction = true;
                BOGlobals.gbTransactionError = false;
            }
        }

        /// <summary>
        /// Commits, then closes and clears the shared connection so the next call outside a
        /// transaction opens a fresh one. It does nothing when no transaction is active.
        /// </summary>
        public void CommitTrans()
        {

            if (BOGlobals.gbInTransaction)
            {
                BOGlobals.trans.Commit();
                BOGlobals.trans = null;
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
                BOGlobals.gbInTransaction = false;
            }

        }

        public void RollbackTrans()
        {

            if (BOGlobals.gbInTransaction)
            {
                BOGlobals.trans.Rollback();
                BOGlobals.trans = null;
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
                BOGlobals.gbInTransaction = false;
            }
        }

		/// <summary>
		/// Reads the audit table, aliased as ProductComponent so ItemSet finds the expected table
		/// and column names, keeping 'D' rows strictly between the two timestamps in zzTs order.
		/// Dates are written as yyyy/MM/dd HH:mm:ss.fff in the invariant culture, so the text does
		/// not depend on the local date format.
		/// </summary>
		private void LoadDeletesBase(DateTime dFrom, DateTime dTo)
		{

            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            SqlCommand mySqlCommand;

            if (!BOGlobals.gbInTransaction)
            {
                mySqlCommand = new SqlCommand("SELECT " + LoadFields() + " FROM zzProductComponent ProductComponent WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn);
            }
            else
            {
                mySqlCommand = new SqlCommand("SELECT " + LoadFields() + " FROM zzProductComponent ProductComponent WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn, BOGlobals.trans);
            }

            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);

            ds = new DataSet();
            mySqlDataAdapter.Fill(ds, "ProductComponent");

            iRowCount = ds.Tables["ProductComponent"].Rows.Count;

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

            mbEdit = false;
            mlValidationCode = enumProductComponent_ERRORCODES.PRODUCTCOMPONENT_OKAY;

            if (!BOGlobals.gbInTransaction)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

		/// <summary>
		/// Loads current rows whose id has an 'I' or 'U' audit entry strictly inside the window.
		/// Because it filters the live table with IN, each id appears once, and rows since deleted
		/// are absent.
		/// </summary>
		private void LoadInsertsUpdatesBase(DateTime dFrom, DateTime dTo)
		{
            LoadBase("ProductComponentId IN (SELECT ProductComponentId FROM zzProductComponent WHERE zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzAction IN ('I','U'))", 0);
        }

		/// <summary>
		/// Returns the delete text without running it. The empty criteria and the hard-delete flag
		/// of 0 are fixed, and the values use the same encoding as InsertValues.
		/// </summary>
		public string GetDeleteCommand()
		{
			string lsCommandText;

            lsCommandText = string.Format("EXEC zsp_ProductComponentDelete {0}, {1}, {2}, {3},'',0", mtProps.ProductComponentId, InsertValues(), miAuditLevel, mlUID);

			return (lsCommandText);
		}

		/// <summary>
		/// Returns the same commit text CommitBase would run for the current values, without
		/// executing it.
		/// </summary>
		public string GetCommitCommand()
		{
			string lsCommandText;

            lsCommandText = string.Format("EXEC zsp_ProductComponentCommit {0}, {1}, {2}, '', {3}", mtProps.ProductComponentId, InsertValues(), miAuditLevel, mlUID);

			return (lsCommandText);
		}

		public int ListCount()
		{
			return (iRowCount);
		}

        /// <summary>
        /// With bGlobal true the id also becomes the default picked up by instances constructed
        /// later.
        /// </summary>
        public void SetUserID(int lUID, bool bGlobal = false)
        {
            mlUID = lUID;
            if (bGlobal == true) { BOGlobals.glUID = lUID; }
        }

        public int UserID
        {
            get { return mlUID; }
        }

        public int GlobalUserID
        {
            get { return BOGlobals.glUID; }
        }

		/// <summary>
		/// Turns the comma-separated load list into nine tab-separated column names.
		/// </summary>
		public String ColumnHeading()
		{
            String sRet = LoadFields();

            return (sRet.Replace(", ", "\t"));
		}

		/// <summary>
		/// Produces one tab-separated row. The id is joined with a "{tab}" placeholder so the
		/// following step, which strips tab characters, does not remove it; the placeholder becomes
		/// a real tab only at the end.
		/// </summary>
		public String ColumnList()
		{

			string sRet;

			sRet = mtProps.ProductComponentId.ToString() + "{tab}" + BOGlobals.TabValues(InsertValues());

            // Line breaks become "<LF>" and single quotes are removed, so the quotes sDbFormat
            // puts around FixedCost do not appear in the output.
            sRet = sRet.Replace("\r\n", "<LF>").Replace("\t", "").Replace("\'", "");

			sRet = sRet.Replace("{tab}", "\t");

			return (sRet);

		}

		public void UiToObj(string asName, string asValue, bool bMassUpdateMode = false)
		{
		}

		public void Initialize()
		{
		}

		/// <summary>
		/// Reports the shared flag, so it is true while a transaction begun through any instance is
		/// open.
		/// </summary>
		public bool bInTransaction
		{
			get { return BOGlobals.gbInTransaction; }
		}

		public bool bTransactionError
		{
			get { return BOGlobals.gbTransactionError; }
		}

    }
}
