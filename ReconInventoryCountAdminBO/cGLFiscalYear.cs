/*
 * Keeps an in-memory cursor over rows of the GLFiscalYear table and writes changes back through
 * stored procedures. A load fills a DataSet from a SQL SELECT, the Move methods shift a row
 * pointer, and ItemSet copies the pointed row into a struct that the public properties read and
 * write. Commit, Delete, CriteriaDelete and MassEditCommit build exec statements from that struct
 * and run them. The database methods share the connection, transaction and server details held in
 * BOGlobals, which Login sets. Between BeginTrans and CommitTrans or RollbackTrans, all commands
 * join one open transaction instead of opening and closing their own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
    /// <summary>
    /// One object holds a whole result set plus a single current record; most public data methods
    /// are thin wrappers over private Base methods that do the database work.
    /// </summary>
    public class cGLFiscalYear
    {
        /// <summary>
        /// Values of the current record; ItemSet fills it from the DataSet row, Blank resets it,
        /// and the properties read and write it directly.
        /// </summary>
        private cGLFiscalYearStruct mtProps;
        /// <summary>
        /// Snapshot taken by Edit and MassEditStart; Undo and MassEditEnd copy it back into
        /// mtProps, and bDirty compares against it.
        /// </summary>
        private cGLFiscalYearStruct mtSave;
        /// <summary>
        /// Index of the current row: -1 means no row, 0 to iRowCount - 1 is a loaded row, and
        /// iRowCount itself is allowed as a position just past the end, where EOF() is true.
        /// </summary>
        private int iRowPointer;
        private int iRowCount;
        /// <summary>
        /// Audit level passed to every stored-procedure call; the constructor and Login set it to
        /// 2, and otherwise only SetAuditLevel changes it.
        /// </summary>
        private int miAuditLevel;
        private enumGLFiscalYear_ERRORCODES mlValidationCode;
        private string msValidationErrorText;
        /// <summary>
        /// Pipe-delimited names of properties set during mass edit, for example
        /// |CompanyId|FromDate|; empty outside mass edit mode.
        /// </summary>
        private string msMassUpdateList;
        private bool mbMassEditMode;
        /// <summary>
        /// User id sent to the stored procedures; copied from BOGlobals.glUID at construction, so
        /// later changes to the global do not reach this object unless SetUserID is called.
        /// </summary>
        private int mlUID;
        /// <summary>
        /// Set by Edit and MassEditStart and cleared by loads and MassEditEnd; Undo only restores
        /// the snapshot while it is set.
        /// </summary>
        private bool mbEdit;
        /// <summary>
        /// Result of the last load, holding one table named GLFiscalYear that ItemSet reads rows
        /// from.
        /// </summary>
        private DataSet ds;

        public void Blank()
        {
            BlankBase();
        }

        public void Load(string sCriteria, int lTop = 0)
        {
            LoadBase(sCriteria, lTop);
        }

        /// <summary>
        /// Walks the loaded rows from the first and stops at the first whose FromDate to ToDate
        /// range contains d, both ends inclusive, leaving the pointer and properties on it. If none
        /// matches, the pointer ends just past the last row so EOF() is true, while the properties
        /// still hold the last row checked; callers should test EOF() afterwards.
        /// </summary>
        public void Find(DateTime d)
        {
            MoveFirst();

            while (!EOF())
            {
                // The range check reads the properties, so the row must be copied into mtProps
                // before comparing.
                this.ItemSet();
                if (d >= FromDate && d <= ToDate)
                    return;

                MoveNext();
            }
        }

        public void Commit()
        {
            CommitBase();
        }

        public void Delete(bool bHardDelete = true)
        {
            DeleteBase(bHardDelete);
        }

        public void CriteriaDelete(string sCriteria, bool bHardDelete = true)
        {
            CriteriaDeleteBase(sCriteria, bHardDelete);
        }
        public bool bValid(string sNewLine = "\r\n")
        {
            return true;
        }

        public void LoadDeletes(DateTime dFrom, DateTime dTo)
        {
            LoadDeletesBase(dFrom, dTo);
        }
        public void LoadInsertsUpdates(DateTime dFrom, DateTime dTo)
        {
            LoadInsertsUpdatesBase(dFrom, dTo);
        }
        /// <summary>
        /// Starts with no rows loaded and no current row, so EOF() is true until a load.
        /// </summary>
        public cGLFiscalYear()
        {
            iRowPointer = -1;
            iRowCount = 0;

            miAuditLevel = 2;

            mlValidationCode = enumGLFiscalYear_ERRORCODES.GLFISCALYEAR_OKAY;
            msValidationErrorText = "";

            msMassUpdateList = "";
            mbMassEditMode = false;

            mlUID = BOGlobals.glUID;

        }

        /// <summary>
        /// Stores the server details in BOGlobals, where every later connection string is built
        /// from them, and clears the shared connection, transaction and transaction flags so the
        /// next data call opens a fresh connection.
        /// </summary>
        public void Login(string sServer, string sDatabase, string sUser, string sPassword)
        {
            iRowPointer = -1;
            iRowCount = 0;

            miAuditLevel = 2;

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
        /// Replaces the loaded rows with the result of a SELECT of all GLFiscalYear columns, then
        /// moves to the first row and copies it into the properties, or blanks them when nothing
        /// matched. sCriteria is condition text placed after WHERE, and empty means all rows; lTop
        /// of 0 means no limit, so Load("CompanyId = 3", 5) runs SELECT TOP 5 ... WHERE CompanyId =
        /// 3.
        /// </summary>
        private void LoadBase(string sCriteria, int lTop = 0)
        {
            // Reuses the shared connection when a transaction holds it open; otherwise opens one
            // just for this load and closes it at the end.
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            SqlDataAdapter dataAdapter;

            // Commands run inside a transaction must be given the transaction object as well as
            // its connection, so each query shape is built twice.
            if (BOGlobals.gbInTransaction == false)
            {
                if (sCriteria == "")
                {
                    if (lTop == 0)
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM GLFiscalYear", BOGlobals.conn));
                    }
                    else
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM GLFiscalYear", BOGlobals.conn));
                    }
                }
                else
                {
                    if (lTop == 0)
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT "+ LoadFields() + " FROM GLFiscalYear WHERE " + sCriteria, BOGlobals.conn));
                    }
                    else
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM GLFiscalYear WHERE " + sCriteria, BOGlobals.conn));
                    }
                }
            }
            else
            {
                if (sCriteria == "")
                {
                    if (lTop == 0)
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT "+ LoadFields() + " FROM GLFiscalYear", BOGlobals.conn, BOGlobals.trans));
                    }
                    else
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM GLFiscalYear", BOGlobals.conn, BOGlobals.trans));
                    }
                }
                else
                {
                    if (lTop == 0)
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT "+ LoadFields() + " FROM GLFiscalYear WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
                    }
                    else
                    {
                        dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM GLFiscalYear WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
                    }
                }
            }

            // The table name GLFiscalYear is what ItemSet looks up, so the two must match.
            ds = new DataSet();
            dataAdapter.Fill(ds, "GLFiscalYear");

            iRowCount = ds.Tables["GLFiscalYear"].Rows.Count;
            if (iRowCount != 0)
            {
                iRowPointer = 0;
                ItemSet();
            }
            else
            {
                iRowPointer = -1;
                // With no rows, ItemSet sees pointer -1 and blanks the properties, so values from
                // an earlier load are not left behind.
                ItemSet();
            }

            // A fresh load ends any Edit state without restoring the old snapshot.
            mbEdit = false;
            mlValidationCode = enumGLFiscalYear_ERRORCODES.GLFISCALYEAR_OKAY;

            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        /// <summary>
        /// Copies the row at the pointer into mtProps, or blanks it when the pointer is -1 or past
        /// the end. The Move methods do not call this, so after moving, the caller must call
        /// ItemSet before reading properties.
        /// </summary>
        public void ItemSet()
        {
            if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
            {
                Blank();
                return;
            }


            // DBNull converts to an empty string, so empty text means a null column, which becomes
            // 0 here; otherwise the cast needs the column to hold an int, or it throws
            // InvalidCastException.
            if (ds.Tables["GLFiscalYear"].Rows[iRowPointer]["GLFiscalYearId"].ToString() == "")
                mtProps.GLFiscalYearId = 0;
            else
                mtProps.GLFiscalYearId = ((int)ds.Tables["GLFiscalYear"].Rows[iRowPointer]["GLFiscalYearId"]);

            if (ds.Tables["GLFiscalYear"].Rows[iRowPointer]["CompanyId"].ToString() == "")
                mtProps.CompanyId = 0;
            else
                mtProps.CompanyId = ((int)ds.Tables["GLFiscalYear"].Rows[iRowPointer]["CompanyId"]);

            if (ds.Tables["GLFiscalYear"].Rows[iRowPointer]["YearEnding"].ToString() == "")
                mtProps.YearEnding = 0;
            else
                mtProps.YearEnding = ((int)ds.Tables["GLFiscalYear"].Rows[iRowPointer]["YearEnding"]);

            // A null date becomes the same fixed default date that BlankBase uses.
            if (ds.Tables["GLFiscalYear"].Rows[iRowPointer]["FromDate"].ToString() == "")
                mtProps.FromDate = Convert.ToDateTime("1900/01/01");
            else
                mtProps.FromDate = ((DateTime)ds.Tables["GLFiscalYear"].Rows[iRowPointer]["FromDate"]);

            if (ds.Tables["GLFiscalYear"].Rows[iRowPointer]["ToDate"].ToString() == "")
                mtProps.ToDate = Convert.ToDateTime("1900/01/01");
            else
                mtProps.ToDate = ((DateTime)ds.Tables["GLFiscalYear"].Rows[iRowPointer]["ToDate"]);

            // IsCurrent is kept as text; a null value becomes an empty string through ToString.
            mtProps.IsCurrent = ds.Tables["GLFiscalYear"].Rows[iRowPointer]["IsCurrent"].ToString();

            // The cast needs a decimal column; a null column becomes 0.
            if (ds.Tables["GLFiscalYear"].Rows[iRowPointer]["WIPHoursBalFwd"].ToString() == "")
                mtProps.WIPHoursBalFwd = (decimal)0;
            else
                mtProps.WIPHoursBalFwd = ((decimal)ds.Tables["GLFiscalYear"].Rows[iRowPointer]["WIPHoursBalFwd"]);
        }

        /// <summary>
        /// Resets every field to its empty value: zero numbers, the fixed default date and an empty
        /// IsCurrent, which also makes bNew() true.
        /// </summary>
        private void BlankBase()
        {
            mtProps.GLFiscalYearId = 0;
            mtProps.CompanyId = 0;
            mtProps.YearEnding = 0;
            mtProps.FromDate = Convert.ToDateTime("1900/01/01");
            mtProps.ToDate = Convert.ToDateTime("1900/01/01");
            mtProps.IsCurrent = "";
            mtProps.WIPHoursBalFwd = (decimal)0;
        }

        /// <summary>
        /// True both before a load or on an empty result (-1) and after MoveNext passes the last
        /// row.
        /// </summary>
        public bool EOF()
        {
            if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Advances by one up to iRowCount, one past the last row, and stops there; at -1 it stays
        /// put, so MoveFirst is needed to start.
        /// </summary>
        public void MoveNext()
        {
            if (iRowPointer != -1 && iRowPointer <= iRowCount - 1)
                iRowPointer++;
        }

        /// <summary>
        /// Each property setter also records its column name when mass edit mode is on, so that
        /// MassEditCommit sends it; outside that mode the record step does nothing.
        /// </summary>
        public int GLFiscalYearId
        {
            get
            {
                return mtProps.GLFiscalYearId;
            }
            set
            {
                mtProps.GLFiscalYearId = value;
                MassEditRecord("GLFiscalYearId");
            }
        }

        public int CompanyId
        {
            get
            {
                return mtProps.CompanyId;
            }
            set
            {
                mtProps.CompanyId = value;
                MassEditRecord("CompanyId");
            }
        }

        public int YearEnding
        {
            get
            {
                return mtProps.YearEnding;
            }
            set
            {
                mtProps.YearEnding = value;
                MassEditRecord("YearEnding");
            }
        }

        public DateTime FromDate
        {
            get
            {
                return mtProps.FromDate;
            }
            set
            {
                mtProps.FromDate = value;
                MassEditRecord("FromDate");
            }
        }

        public DateTime ToDate
        {
            get
            {
                return mtProps.ToDate;
            }
            set
            {
                mtProps.ToDate = value;
                MassEditRecord("ToDate");
            }
        }

        public string IsCurrent
        {
            get
            {
                return mtProps.IsCurrent;
            }
            set
            {
                mtProps.IsCurrent = value;
                MassEditRecord("IsCurrent");
            }
        }

        public decimal WIPHoursBalFwd
        {
            get
            {
                return mtProps.WIPHoursBalFwd;
            }
            set
            {
                mtProps.WIPHoursBalFwd = value;
                MassEditRecord("WIPHoursBalFwd");
            }
        }

        public string TableName
        {
            get
            {
                return "GLFiscalYear";
            }
        }

        /// <summary>
        /// MoveFirst and MoveLast only set the pointer; ItemSet must be called to load that row's
        /// values.
        /// </summary>
        public void MoveFirst()
        {
            if (iRowCount != 0)
                iRowPointer = 0;
            else
                iRowPointer = -1;

        }

        public void MoveLast()
        {
            if (iRowCount != 0)
                iRowPointer = iRowCount - 1;
            else
                iRowPointer = -1;

        }

        /// <summary>
        /// From the first row it goes to -1 rather than wrapping; from the past-the-end position
        /// iRowCount it steps back onto the last row.
        /// </summary>
        public void MovePrevious()
        {
            if (iRowPointer <= 0)
                iRowPointer = -1;
            else if (iRowPointer <= iRowCount)
                iRowPointer--;

        }

        /// <summary>
        /// Accepts -1 through iRowCount, the same range the other Move methods produce; any other
        /// value leaves the pointer unchanged without an error.
        /// </summary>
        public void MoveToSlot(int lSlot)
        {
            if (lSlot >= -1 && lSlot <= iRowCount)
                iRowPointer = lSlot;
        }

        public int GetCurrentListItem()
        {
            return iRowPointer;
        }

        public void SetCurrentListItem(int lNew)
        {
            MoveToSlot(lNew);
        }

        public void GetListItem(int lId, string sItem)
        {
        }
        /// <summary>
        /// Affects only procedure calls made afterwards; Login sets it back to 2.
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
        /// Snapshots the current values so Undo can restore them and bDirty can compare against
        /// them.
        /// </summary>
        public void Edit()
        {
            mtSave = mtProps;
            mbEdit = true;
        }

        /// <summary>
        /// Does nothing unless Edit or MassEditStart came first and no load or MassEditEnd has
        /// cleared the edit state since.
        /// </summary>
        public void Undo()
        {
            if (mbEdit)
                mtProps = mtSave;
        }

        /// <summary>
        /// Compares with Equals against the last snapshot; loads do not refresh the snapshot, so
        /// the result only means something after Edit.
        /// </summary>
        public bool bDirty()
        {
            return (!mtProps.Equals(mtSave));
        }

        /// <summary>
        /// A record counts as new while its id is 0 or negative; CommitBase replaces the id with
        /// the one the procedure returns.
        /// </summary>
        public bool bNew()
        {
            if (mtProps.GLFiscalYearId <= 0)
                return true;

            return false;
        }    

        public string ValidationErrorText
        {
            get
            {
                return msValidationErrorText;
            }
        }

        public enumGLFiscalYear_ERRORCODES ErrorCode
        {
            get
            {
                return mlValidationCode;
            }
        }

        /// <summary>
        /// Turns one property into SQL literal text: numbers as plain digits, the decimal in
        /// invariant culture so 1.5 stays 1.5 under a comma-decimal culture, dates quoted in the
        /// yyyy/MM/dd HH:mm:ss pattern, and IsCurrent trimmed and quoted with quotes doubled, so
        /// it's becomes 'it''s'. An unknown name gives an empty string.
        /// </summary>
        private string sDbFormat(string asName)
        {
            string SQL_TS_FORMAT = "yyyy/MM/dd HH:mm:ss";

            switch (asName)
            {
                case "GLFiscalYearId":
                    return mtProps.GLFiscalYearId.ToString();
                case "CompanyId":
                    return mtProps.CompanyId.ToString();
                case "YearEnding":
                    return mtProps.YearEnding.ToString();
                case "FromDate":
                    return "'" + mtProps.FromDate.ToString(SQL_TS_FORMAT, CultureInfo.InvariantCulture) + "'";
                case "ToDate":
                    return "'" + mtProps.ToDate.ToString(SQL_TS_FORMAT, CultureInfo.InvariantCulture) + "'";
                case "IsCurrent":
                    return "'" + mtProps.IsCurrent.Trim().Replace("'", "''") + "'";
                case "WIPHoursBalFwd":
                    return mtProps.WIPHoursBalFwd.ToString(CultureInfo.InvariantCulture);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Comma-separated values in InsertFields order without the id; CompanyId 3, YearEnding 12,
        /// WIPHoursBalFwd 0 and IsCurrent Y give 3, 12, '...', '...', 'Y', 0. Commit, both delete
        /// calls and the Get...Command methods pass this list as positional procedure arguments, so
        /// its order must match the procedures' parameter order.
        /// </summary>
        private string InsertValues()
        {
            string sSQL = "";

            sSQL = sSQL + sDbFormat("CompanyId") + ", ";
            sSQL = sSQL + sDbFormat("YearEnding") + ", ";
            sSQL = sSQL + sDbFormat("FromDate") + ", ";
            sSQL = sSQL + sDbFormat("ToDate") + ", ";
            sSQL = sSQL + sDbFormat("IsCurrent") + ", ";
            sSQL = sSQL + sDbFormat("WIPHoursBalFwd");

            return sSQL;
        }

        private string InsertFields()
        {
            string sSQL = "";

            sSQL = sSQL + "CompanyId, ";
            sSQL = sSQL + "YearEnding, ";
            sSQL = sSQL + "FromDate, ";
            sSQL = sSQL + "ToDate, ";
            sSQL = sSQL + "IsCurrent, ";
            sSQL = sSQL + "WIPHoursBalFwd";

            return sSQL;
        }

        /// <summary>
        /// Column list for every SELECT, including the change-log query; ColumnHeading also turns
        /// it into tab-separated headings, so a change here affects both.
        /// </summary>
        private string LoadFields()
        {
            string sSQL = "";

            sSQL = sSQL + "GLFiscalYearId, ";
            sSQL = sSQL + "CompanyId, ";
            sSQL = sSQL + "YearEnding, ";
            sSQL = sSQL + "FromDate, ";
            sSQL = sSQL + "ToDate, ";
            sSQL = sSQL + "IsCurrent, ";
            sSQL = sSQL + "WIPHoursBalFwd";

            return sSQL;
        }

        /// <summary>
        /// Runs the commit procedure with the id, the six values, the audit level, an empty
        /// criteria string and the user id, as in exec zsp_GLFiscalYearCommit 0, 3, 12, ..., 2, '',
        /// 7 for a new row. If the procedure returns a row, its first column becomes the record id,
        /// which is how a new record gets its id and stops being bNew.
        /// </summary>
        private void CommitBase()
        {
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            string sSQL = string.Format("exec zsp_GLFiscalYearCommit {0}, {1}, {2}, '', {3}", mtProps.GLFiscalYearId.ToString(), InsertValues(), miAuditLevel.ToString(), mlUID.ToString());
            SqlCommand cmd;
            if (BOGlobals.gbInTransaction == false)
                cmd = new SqlCommand(sSQL, BOGlobals.conn);
            else
                cmd = new SqlCommand(sSQL, BOGlobals.conn, BOGlobals.trans);

            using (SqlDataReader dataReader = cmd.ExecuteReader())
            {
                if (dataReader.Read())
                {
                    mtProps.GLFiscalYearId = dataReader.GetInt32(0);
                }
            }

            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }

        }

        /// <summary>
        /// Sends the current record to the delete procedure in the order id, values, audit level,
        /// user id, empty criteria, then 1 for a hard or 0 for a soft delete. Returns at once when
        /// the pointer is -1.
        /// </summary>
        private void DeleteBase(bool bHardDelete = true)
        {
            if (this.iRowPointer == -1)
                return;

            string sSQL;
            
            string sHardDelete = "";
            if (bHardDelete == true)
                sHardDelete = "1";
            else
                sHardDelete = "0";

            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            sSQL = string.Format("exec zsp_GLFiscalYearDelete {0}, {1}, {2}, {3}, '', {4}", mtProps.GLFiscalYearId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sHardDelete);

            SqlCommand cmd;
            if (BOGlobals.gbInTransaction == false)
                cmd = new SqlCommand(sSQL, BOGlobals.conn);
            else
                cmd = new SqlCommand(sSQL, BOGlobals.conn, BOGlobals.trans);

            cmd.ExecuteNonQuery();

            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }

        }

        /// <summary>
        /// Passes sCriteria to the delete procedure as a quoted string with its quotes doubled, so
        /// Name = 'x' arrives as the literal 'Name = ''x'''. The current record's id and values are
        /// sent along with it.
        /// </summary>
        private void CriteriaDeleteBase(string sCriteria, bool bHardDelete = true)
        {
            string sSQL;

            string sHardDelete = "";
            if (bHardDelete == true)
                sHardDelete = "1";
            else
                sHardDelete = "0";

            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            sSQL = string.Format("exec zsp_GLFiscalYearDelete {0}, {1}, {2}, {3}, '{4}', {5}", mtProps.GLFiscalYearId.ToString(), InsertValues(), miAuditLevel.ToString(), mlUID.ToString(), sCriteria.Replace("'", "''"), sHardDelete);

            SqlCommand cmd;
            if (BOGlobals.gbInTransaction == false)
                cmd = new SqlCommand(sSQL, BOGlobals.conn);
            else
                cmd = new SqlCommand(sSQL, BOGlobals.conn, BOGlobals.trans);

            cmd.ExecuteNonQuery();

            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }

        }

        /// <summary>
        /// Snapshots the record and starts the column list with a single pipe, so every later entry
        /// can be found as |Name|.
        /// </summary>
        public void MassEditStart()
        {
            mtSave = mtProps;
            mbEdit = true;
            msMassUpdateList = "|";
            mbMassEditMode = true;
        }

        /// <summary>
        /// Restores the snapshot, so values set during mass edit are dropped from the object, and
        /// empties the column list; MassEditCommit must run before this, or afterwards it sends
        /// only NULLs.
        /// </summary>
        public void MassEditEnd()
        {
            mtProps = mtSave;
            mbEdit = false;
            msMassUpdateList = "";
            mbMassEditMode = false;
        }

        /// <summary>
        /// Appends each column once: from | setting CompanyId gives |CompanyId|, then FromDate
        /// gives |CompanyId|FromDate|, and setting CompanyId again leaves it unchanged.
        /// </summary>
        private void MassEditRecord(string sColumn)
        {
            if (mbMassEditMode)
                if (!msMassUpdateList.Contains("|" + sColumn + "|"))
                    msMassUpdateList = msMassUpdateList + sColumn + "|";
        }

        /// <summary>
        /// Builds one commit call in which only the columns set since MassEditStart carry values
        /// and every other argument is NULL, followed by the audit level, the quoted criteria and
        /// the user id. With only CompanyId set to 3 it reads exec zsp_GLFiscalYearCommit NULL, 3,
        /// NULL, NULL, NULL, NULL, NULL, 2, 'criteria', uid; unlike Commit, the id slot is filled
        /// only when the id was set.
        /// </summary>
        public void MassEditCommit(string sCriteria)
        {
            string sSQL;

            sSQL = "exec zsp_GLFiscalYearCommit ";

            if (msMassUpdateList.Contains("|GLFiscalYearId|"))
                sSQL = sSQL + sDbFormat("GLFiscalYearId") + ", ";
            else
                sSQL = sSQL + "NULL, ";
            if (msMassUpdateList.Contains("|CompanyId|"))
                sSQL = sSQL + sDbFormat("CompanyId") + ", ";
            else
                sSQL = sSQL + "NULL, ";
            if (msMassUpdateList.Contains("|YearEnding|"))
                sSQL = sSQL + sDbFormat("YearEnding") + ", ";
            else
                sSQL = sSQL + "NULL, ";
            if (msMassUpdateList.Contains("|FromDate|"))
                sSQL = sSQL + sDbFormat("FromDate") + ", ";
            else
                sSQL = sSQL + "NULL, ";
            if (msMassUpdateList.Contains("|ToDate|"))
                sSQL = sSQL + sDbFormat("ToDate") + ", ";
            else
                sSQL = sSQL + "NULL, ";
            if (msMassUpdateList.Contains("|IsCurrent|"))
                sSQL = sSQL + sDbFormat("IsCurrent") + ", ";
            else
                sSQL = sSQL + "NULL, ";
            if (msMassUpdateList.Contains("|WIPHoursBalFwd|"))
                sSQL = sSQL + sDbFormat("WIPHoursBalFwd") + ", ";
            else
                sSQL = sSQL + "NULL, ";

            // The criteria go in as a string literal with quotes doubled, the same way
            // CriteriaDelete passes them.
            sSQL = sSQL + miAuditLevel.ToString() + ", '" + sCriteria.Replace("'", "''") + "', " + mlUID.ToString();
            

            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            SqlCommand cmd;
            if (BOGlobals.gbInTransaction == false)
                cmd = new SqlCommand(sSQL, BOGlobals.conn);
            else
                cmd = new SqlCommand(sSQL, BOGlobals.conn, BOGlobals.trans);

            cmd.ExecuteNonQuery();

            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }

        }

        /// <summary>
        /// Opens a new shared connection and a transaction that later data calls join through
        /// BOGlobals; a second call while one is open does nothing, so calls do not nest.
        /// </summary>
        public void BeginTrans()
        {
            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
                BOGlobals.trans = BOGlobals.conn.BeginTransaction();
                BOGlobals.gbInTransaction = true;
                BOGlobals.gbTransactionError = false;
            }
        }

        /// <summary>
        /// Commits and then closes the shared connection, so the next call outside a transaction
        /// opens its own; does nothing when no transaction is open.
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
        /// Rolls back and then clears the shared state the same way CommitTrans does; does nothing
        /// when no transaction is open.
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
        /// Loads deletion entries from the zzGLFiscalYear log instead of the live table: rows with
        /// action D whose timestamp lies strictly between dFrom and dTo, oldest first. The alias
        /// GLFiscalYear lets the LoadFields columns and the DataSet table name work unchanged, so
        /// the Move methods and ItemSet browse these rows like a normal load.
        /// </summary>
        private void LoadDeletesBase(DateTime dFrom, DateTime dTo)
        {
            if (BOGlobals.conn == null)
            {
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";" + "database=" + BOGlobals.gsDatabase + ";" + "user=" + BOGlobals.gsUser + ";" + "password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            SqlDataAdapter dataAdapter;

            if (BOGlobals.gbInTransaction == false)
            {
                // Timestamps use millisecond precision and invariant culture, so the literal text
                // does not depend on the machine's date settings.
                dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM zzGLFiscalYear GLFiscalYear WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn));
            }
            else
            {
                dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM zzGLFiscalYear GLFiscalYear WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn, BOGlobals.trans));
            }

            ds = new DataSet();
            dataAdapter.Fill(ds, "GLFiscalYear");

            iRowCount = ds.Tables["GLFiscalYear"].Rows.Count;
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
            mlValidationCode = enumGLFiscalYear_ERRORCODES.GLFISCALYEAR_OKAY;

            if (BOGlobals.gbInTransaction == false)
            {
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }

        /// <summary>
        /// Reads current rows from the live table whose ids have insert or update entries in the
        /// log within the window, both bounds exclusive. Each id comes back once because IN filters
        /// the table rather than joining the log, and ids no longer in the table return nothing.
        /// </summary>
        private void LoadInsertsUpdatesBase(DateTime dFrom, DateTime dTo)
        {
            LoadBase("GLFiscalYearId IN (SELECT GLFiscalYearId FROM zzGLFiscalYear WHERE zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzAction IN ('I','U'))");
        }

        /// <summary>
        /// Returns, without running it, a delete call for the current record with the soft-delete
        /// flag 0.
        /// </summary>
        public string GetDeleteCommand()
        {
            return string.Format("EXEC zsp_GLFiscalYearDelete {0}, {1}, {2}, {3},'',0", mtProps.GLFiscalYearId, InsertValues(), miAuditLevel, mlUID);
        }

        /// <summary>
        /// Returns, without running it, the same exec text CommitBase runs for the current record.
        /// </summary>
        public string GetCommitCommand()
        {
            return string.Format("EXEC zsp_GLFiscalYearCommit {0}, {1}, {2}, '', {3}", mtProps.GLFiscalYearId, InsertValues(), miAuditLevel, mlUID);
        }

        public int ListCount()
        {
            return iRowCount;
        }

        /// <summary>
        /// With bGlobal true, also changes BOGlobals.glUID, which objects constructed later copy;
        /// objects already built keep their own id.
        /// </summary>
        public void SetUserID(int lUID, bool bGlobal = false)
        {
            mlUID = lUID;
            if (bGlobal)
                BOGlobals.glUID = lUID;
        }

        public int UserID
        {
            get
            {
                return mlUID;
            }
        }

        public int GlobalUserID
        {
            get
            {
                return BOGlobals.glUID;
            }
        }

        /// <summary>
        /// Column names separated by tabs in LoadFields order, which starts with the id as
        /// ColumnList does.
        /// </summary>
        public string ColumnHeading()
        {
            return LoadFields().Replace(", ", "\t");
        }

        /// <summary>
        /// Builds a line for the current record: the id, a {tab} marker, then the values passed
        /// through BOGlobals.TabValues. Line breaks become &lt;LF&gt;, real tabs and single quotes
        /// are removed, and only then are {tab} markers turned into tabs, so the only tabs in the
        /// result come from those markers.
        /// </summary>
        public string ColumnList()
        {
            return (mtProps.GLFiscalYearId + "{tab}" + BOGlobals.TabValues(InsertValues())).Replace("\r\n", "<LF>").Replace("\t", "").Replace("'", "").Replace("{tab}", "\t");
        }

        public void UiToObj(string asName, string asValue, bool bMassUpdateMode = false)
        {
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Reads the shared flag in BOGlobals, so it also reflects a transaction begun through
        /// another object that uses it.
        /// </summary>
        public bool bInTransaction
        {
            get
            {
                return BOGlobals.gbInTransaction;
            }
        }

        public bool bTransactionError
        {
            get
            {
                return BOGlobals.gbTransactionError;
            }
        }
    }
}
