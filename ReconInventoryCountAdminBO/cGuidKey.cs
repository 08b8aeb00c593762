/*
 * Business object for the GuidKey table, which pairs a GUID with an integer key of the table named
 * in ForTable. Load fills a DataSet from a SELECT built from a criteria string. A row pointer,
 * walked by the Move methods, picks the row that ItemSet copies into mtProps, which the properties
 * read and write. Commit, the deletes and MassEditCommit build EXEC text for zsp_GuidKeyCommit and
 * zsp_GuidKeyDelete. Outside a transaction each call opens BOGlobals.conn if it is null and closes
 * it afterwards; between BeginTrans and CommitTrans or RollbackTrans every command runs on
 * BOGlobals.trans.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
namespace ReconInventoryCountAdminBO
{
	public class cGuidKey
	{
		/// <summary>
		/// Field values of the current row, which the properties, sDbFormat and every command read.
		/// </summary>
		private cGuidKeyStruct mtProps;
		/// <summary>
		/// Values recorded by Edit or MassEditStart, restored by Undo or MassEditEnd, and compared
		/// by bDirty.
		/// </summary>
		private cGuidKeyStruct mtSave;
		/// <summary>
		/// Index of the current row in ds: -1 before the first row or when nothing is loaded, and
		/// iRowCount when one past the last; EOF treats both as off the list.
		/// </summary>
		private int iRowPointer ;
		private int iRowCount ;
		/// <summary>
		/// Audit level passed in every procedure call; it is 2 unless SetAuditLevel changes it.
		/// </summary>
		private int miAuditLevel ;
		 enumGuidKey_ERRORCODES mlValidationCode ;
		private string msValidationErrorText ;
		/// <summary>
		/// Names of columns set during a mass edit, kept as "|ForTable|IntKeyId|" so that a lookup
		/// of "|Name|" matches whole names only.
		/// </summary>
		private string msMassUpdateList ;
		private bool mbMassEditMode ;
		/// <summary>
		/// User id sent with each command, copied from BOGlobals.glUID when the object is built.
		/// </summary>
		private int mlUID ;
		private bool mbEdit;
		private System.Data.DataSet ds;

 		public void Blank() { BlankBase(); }
 		public void Load(string sCriteria, int lTop = 0) { LoadBase(sCriteria, lTop);  }
 		public void Commit() { CommitBase();  }
 		public void Delete(bool bHardDelete = true ) { DeleteBase(bHardDelete); }
 		public void CriteriaDelete(string sCriteria, bool bHardDelete = true) { CriteriaDeleteBase(sCriteria, bHardDelete); }
		/// <summary>
		/// Always returns true, whatever the record holds.
		/// </summary>
		public bool bValid(string sNewLine = "\r\n") { return true; }
 		public void LoadDeletes(System.DateTime dFrom, System.DateTime dTo) {  LoadDeletesBase(dFrom, dTo);  }
 		public void LoadInsertsUpdates(System.DateTime dFrom, System.DateTime dTo) {  LoadInsertsUpdatesBase(dFrom, dTo);  }



			public cGuidKey()
			{
				iRowPointer = -1;
				iRowCount = 0;
				miAuditLevel = 2;
				mlValidationCode = enumGuidKey_ERRORCODES.GUIDKEY_OKAY;
				msValidationErrorText = "";
				msMassUpdateList = "";
				mbMassEditMode = false;
				mlUID = BOGlobals.glUID;
			}
			/// <summary>
			/// Only records the connection details that the later data calls build their connection
			/// string from, so it must run before any Load, Commit or delete.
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
			private void LoadBase(string sCriteria, int lTop = 0)
			{
				if (BOGlobals.conn == null)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
				}
				System.Data.SqlClient.SqlDataAdapter sqlSelect;
				// The SELECT text has four forms, each run with trans when a transaction is open.
				// Load("ForTable = 'UOM'", 5) sends "SELECT TOP 5 GuidKeyId, ForTable, IntKeyId
				// FROM GuidKey WHERE ForTable = 'UOM'", while "" and 0 drop the WHERE and the TOP.
				if (!BOGlobals.gbInTransaction)
				{
					if (sCriteria == "")
					{
						if (lTop == 0)
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT " + LoadFields() + " FROM GuidKey", BOGlobals.conn));
						}
						else
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM GuidKey", BOGlobals.conn));
						}
					}
					else
					{
						if (lTop == 0)
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT " + LoadFields() + " FROM GuidKey WHERE " + sCriteria, BOGlobals.conn));
						}
						else
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM GuidKey WHERE " + sCriteria, BOGlobals.conn));
						}
					}
				}
				else
				{
					if (sCriteria == "")
					{
						if (lTop == 0)
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT " + LoadFields() + " FROM GuidKey", BOGlobals.conn, BOGlobals.trans));
						}
						else
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM GuidKey", BOGlobals.conn, BOGlobals.trans));
						}
					}
					else
					{
						if (lTop == 0)
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT " + LoadFields() + " FROM GuidKey WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
						}
						else
						{
							sqlSelect = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM GuidKey WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
						}
					}
				}
				ds = new System.Data.DataSet();
				// The DataTable is named GuidKey, the name that ItemSet reads rows from.
				sqlSelect.Fill(ds, "GuidKey");
				iRowCount = ds.Tables["GuidKey"].Rows.Count;
				// The pointer starts on the first row, or at -1 with blanked properties when
				// nothing matched.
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
				// A fresh load ends any Edit, so Undo has nothing to restore afterwards.
				mbEdit = false;
				mlValidationCode = enumGuidKey_ERRORCODES.GUIDKEY_OKAY;
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn.Close();
					BOGlobals.conn = null;
				}
			}
			/// <summary>
			/// Copies the row under the pointer into mtProps, or blanks them when the pointer is
			/// off the list. The Move methods do not call it, so call ItemSet after moving and
			/// before reading the properties.
			/// </summary>
			public void ItemSet()
			{
				if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
				{
					Blank();
				}
				else
				{
					// A NULL column reads as "" through ToString and becomes Guid.Empty, "" or 0.
					mtProps.GuidKeyId = ds.Tables["GuidKey"].Rows[iRowPointer]["GuidKeyId"].ToString() == "" ? System.Guid.Empty : (System.Guid) ds.Tables["GuidKey"].Rows[iRowPointer]["GuidKeyId"];
					mtProps.ForTable = ds.Tables["GuidKey"].Rows[iRowPointer]["ForTable"].ToString();
					mtProps.IntKeyId = ds.Tables["GuidKey"].Rows[iRowPointer]["IntKeyId"].ToString() == "" ? 0 : (int) ds.Tables["GuidKey"].Rows[iRowPointer]["IntKeyId"];
				}
			}
			private void BlankBase()
			{
				mtProps.GuidKeyId = System.Guid.Empty;
				mtProps.ForTable = "";
				mtProps.IntKeyId = 0;
			}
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
			public void MoveNext()
			{
				// Advances only from a real row, so it stops one past the last row, where EOF is
				// true, and does nothing at -1.
				if (iRowPointer != -1 && iRowPointer <= iRowCount - 1)
				{
					iRowPointer = iRowPointer + 1;
				}
			}
			public System.Guid GuidKeyId
			{
				get
				{
					return mtProps.GuidKeyId;
				}
				set
				{
					mtProps.GuidKeyId = value;
					// Each setter records its column for MassEditCommit; outside a mass edit
					// nothing is recorded.
					MassEditRecord("GuidKeyId");
				}
			}
			public string ForTable
			{
				get
				{
					return mtProps.ForTable;
				}
				set
				{
					mtProps.ForTable = value;
					MassEditRecord("ForTable");
				}
			}
			public int IntKeyId
			{
				get
				{
					return mtProps.IntKeyId;
				}
				set
				{
					mtProps.IntKeyId = value;
					MassEditRecord("IntKeyId");
				}
			}
			public string TableName
			{
				get
				{
					return "GuidKey";
				}
			}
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
			public void MovePrevious()
			{
				// From the first row, or from before it, the pointer goes to -1; from one past the
				// end it comes back to the last row.
				if (iRowPointer <= 0)
				{
					iRowPointer = -1;
				}
				else if (iRowPointer <= iRowCount)
				{
					iRowPointer = iRowPointer - 1;
				}
			}
			public void MoveToSlot(int lSlot)
			{
				// Accepts values from -1 up to iRowCount, the one-past-end slot, and ignores any
				// other value.
				if (lSlot >= -1 && lSlot <= iRowCount)
				{
					iRowPointer = lSlot;
				}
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
			public void SetAuditLevel(int lSet)
			{
				miAuditLevel = lSet;
			}
			public int iAuditLevel()
			{
				return miAuditLevel;
			}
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
			public bool bDirty()
			{
				return !mtProps.Equals(mtSave);
			}
			public bool bNew()
			{
				// A record counts as new while its key is the empty GUID.
				return mtProps.GuidKeyId == System.Guid.Empty;
			}
			public string ValidationErrorText
			{
				get
				{
					return msValidationErrorText;
				}
				
			}
			public enumGuidKey_ERRORCODES ErrorCode
			{
				get
				{
					return mlValidationCode;
				}
				
			}
			/// <summary>
			/// Builds the SQL literal for one column. The key is quoted; ForTable is trimmed with
			/// single quotes doubled, so " Unit's " gives 'Unit''s'; IntKeyId is a bare number; any
			/// other name gives "".
			/// </summary>
			private string sDbFormat(string asName)
			{
				switch (asName)
				{
					case "GuidKeyId":
						return "'" + mtProps.GuidKeyId.ToString() + "'";
					case "ForTable":
						return "'" + mtProps.ForTable.Trim().Replace("'", "''") + "'";
					case "IntKeyId":
						return mtProps.IntKeyId.ToString();
					default:
						return "";
				}
			}
			/// <summary>
			/// The values after the key, as in "'UOM', 7"; Commit, the deletes and ColumnList pass
			/// the key separately.
			/// </summary>
			private string InsertValues()
			{
				string sText;
				sText = "";
				sText = sText + sDbFormat("ForTable") + ", ";
				sText = sText + sDbFormat("IntKeyId");
				return sText;
			}
			private string InsertFields()
			{
				String sText;
				sText = "";
				sText = sText + "ForTable, ";
				sText = sText + "IntKeyId";
				return sText;
			}
			private string LoadFields()
			{
				string sText;
				sText = "";
				sText = sText + "GuidKeyId, ";
				sText = sText + "ForTable, ";
				sText = sText + "IntKeyId";
				return sText;
			}
			private void CommitBase()
			{
				if (BOGlobals.conn == null)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
				}
				string sql;

				// Sends the key, ForTable, IntKeyId, audit level, an empty criteria and the user
				// id, e.g. "exec zsp_GuidKeyCommit '<key>', 'UOM', 7, 2, '', 0".
				sql = string.Format("exec zsp_GuidKeyCommit '{0}', {1}, {2}, '', {3}", mtProps.GuidKeyId, InsertValues(), miAuditLevel, mlUID);
				System.Data.SqlClient.SqlCommand sqlCommit;
				if (!BOGlobals.gbInTransaction)
				{
					sqlCommit = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn);
				}
				else
				{
					sqlCommit = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn, BOGlobals.trans);
				}
				// When the procedure returns a row, its first column replaces the key, so a record
				// committed with an empty key takes whatever key the procedure returns.
				using (SqlDataReader reader = sqlCommit.ExecuteReader())
				{
					if (reader.Read())
					{
						mtProps.GuidKeyId = reader.GetGuid(0);
					}
				}
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn.Close();
					BOGlobals.conn = null;
				}
			}
			private void DeleteBase(bool bHardDelete = true)
			{
				// With nothing loaded there is no row to delete, so the call returns without
				// touching the database.
				if (iRowPointer == -1)
				{
					return;
				}
				// The last argument asks the procedure for a hard delete with 1 and a soft one
				// with 0.
				String hardDelete = bHardDelete ? "1" : "0";
				string sql;
				if (BOGlobals.conn == null)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
				}
				sql = string.Format("exec zsp_GuidKeyDelete '{0}', {1}, {2}, {3}, '', {4}", mtProps.GuidKeyId, InsertValues(), miAuditLevel, mlUID, hardDelete);
				System.Data.SqlClient.SqlCommand sqlDelete;
				if (!BOGlobals.gbInTransaction)
				{
					sqlDelete = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn);
				}
				else
				{
					sqlDelete = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn, BOGlobals.trans);
				}
				sqlDelete.ExecuteNonQuery();
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn.Close();
					BOGlobals.conn = null;
				}
			}
			private void CriteriaDeleteBase(string sCriteria, bool bHardDelete = true)
			{
				string hardDelete = bHardDelete ? "1" : "0";
				string sql;
				if (BOGlobals.conn == null)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
				}
				// Same call as Delete, but with the criteria in the slot Delete leaves empty. The
				// criteria sits inside a quoted literal, so ForTable = 'UOM' is sent as 'ForTable
				// = ''UOM'''.
				sql = string.Format("exec zsp_GuidKeyDelete '{0}', {1}, {2}, {3}, '{4}', {5}", mtProps.GuidKeyId, InsertValues(), miAuditLevel, mlUID, sCriteria.Replace("'", "''"), hardDelete);
				System.Data.SqlClient.SqlCommand sqlDelete;
				if (!BOGlobals.gbInTransaction)
				{
					sqlDelete = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn);
				}
				else
				{
					sqlDelete = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn, BOGlobals.trans);
				}
				sqlDelete.ExecuteNonQuery();
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn.Close();
					BOGlobals.conn = null;
				}
			}
			public void MassEditStart()
			{
				// Records the values to restore and starts an empty column list; only setters
				// called after this point are sent by MassEditCommit.
				mtSave = mtProps;
				mbEdit = true;
				msMassUpdateList = "|";
				mbMassEditMode = true;
			}
			public void MassEditEnd()
			{
				// Puts back the values held at MassEditStart, so the values set for the mass edit
				// do not stay on the object.
				mtProps = mtSave;
				mbEdit = false;
				msMassUpdateList = "";
				mbMassEditMode = false;
			}
			private void MassEditRecord(string sColumn)
			{
				if (mbMassEditMode)
				{
					if (!msMassUpdateList.Contains("|" + sColumn + "|"))
					{
						msMassUpdateList = msMassUpdateList + sColumn + "|";
					}
				}
			}
			/// <summary>
			/// Calls the commit procedure with NULL for each column not set since MassEditStart,
			/// and puts the criteria in the slot Commit leaves empty. With only IntKeyId set to 8
			/// and the criteria ForTable = 'UOM', it sends "exec zsp_GuidKeyCommit NULL, NULL, 8,
			/// 2, 'ForTable = ''UOM''', 0".
			/// </summary>
			public void MassEditCommit(string sCriteria)
			{
				string sql;
				sql = "exec zsp_GuidKeyCommit ";
				if (msMassUpdateList.Contains("|GuidKeyId|"))
				{
					sql = sql + sDbFormat("GuidKeyId") + ", ";
				}
				else
				{
					sql = sql + "NULL, ";
				}
				if (msMassUpdateList.Contains("|ForTable|"))
				{
					sql = sql + sDbFormat("ForTable") + ", ";
				}
				else
				{
					sql = sql + "NULL, ";
				}
				if (msMassUpdateList.Contains("|IntKeyId|"))
				{
					sql = sql + sDbFormat("IntKeyId") + ", ";
				}
				else
				{
					sql = sql + "NULL, ";
				}
				sql = sql + miAuditLevel.ToString() + ", '" + sCriteria.Replace("'", "''") + "', " + mlUID;
				System.Data.SqlClient.SqlCommand sqlCommit;
				if (BOGlobals.conn == null)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
				}
				if (!BOGlobals.gbInTransaction)
				{
					sqlCommit = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn);
				}
				else
				{
					sqlCommit = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn, BOGlobals.trans);
				}
				sqlCommit.ExecuteNonQuery();
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn.Close();
					BOGlobals.conn = null;
				}
			}
			public void BeginTrans()
			{
				// Opens its own connection and transaction, which every business object then uses
				// because all of them read BOGlobals. A second BeginTrans while one is open does
				// nothing, so transactions do not nest.
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
					BOGlobals.trans = BOGlobals.conn.BeginTransaction();
					BOGlobals.gbInTransaction = true;
					BOGlobals.gbTransactionError = false;
				}
			}
			public void CommitTrans()
			{
				// Committing or rolling back closes the connection and clears the flag, so later
				// calls return to one connection per call; with no transaction open, both do
				// nothing.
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
			private void LoadDeletesBase(System.DateTime dFrom, System.DateTime dTo)
			{
				if (BOGlobals.conn == null)
				{
					BOGlobals.conn = new System.Data.SqlClient.SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
					BOGlobals.conn.Open();
				}
				String sql;
				System.Data.SqlClient.SqlCommand sqlSelect;
				if (!BOGlobals.gbInTransaction)
				{
					// Reads the deletions in the zzGuidKey change log whose time lies strictly
					// inside the window, oldest first. Invariant formatting keeps "/" and ":" in
					// the text; under fi-FI, half past nine would otherwise be written as
					// 09.30.00.000.
					sql = "SELECT " + LoadFields() + " FROM zzGuidKey GuidKey WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs";
					sqlSelect = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn);
				}
				else
				{
					sql = "SELECT " + LoadFields() + " FROM zzGuidKey GuidKey WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs";
					sqlSelect = new System.Data.SqlClient.SqlCommand(sql, BOGlobals.conn, BOGlobals.trans);
				}
				System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter(sqlSelect);
				ds = new System.Data.DataSet();
				// Filled under the name that ItemSet reads, so the Move methods and properties
				// work on these rows.
				sqlAdapter.Fill(ds, "GuidKey");
				iRowCount = ds.Tables["GuidKey"].Rows.Count;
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
				mlValidationCode = enumGuidKey_ERRORCODES.GUIDKEY_OKAY;
				if (!BOGlobals.gbInTransaction)
				{
					BOGlobals.conn.Close();
					BOGlobals.conn = null;
				}
			}
			private void LoadInsertsUpdatesBase(System.DateTime dFrom, System.DateTime dTo)
			{
				// Loads the current rows whose key has an insert or update in the change log
				// inside the window. A key changed twice comes back once, and a row deleted since
				// is not returned, because the rows are read from GuidKey itself.
				LoadBase("GuidKeyId IN (SELECT GuidKeyId FROM zzGuidKey WHERE zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzAction IN ('I','U'))", 0);
			}
			public string GetDeleteCommand()
			{
				// Text of a soft delete with empty criteria, using the same argument order as
				// DeleteBase.
				return string.Format("EXEC zsp_GuidKeyDelete '{0}', {1}, {2}, {3},'',0", mtProps.GuidKeyId, InsertValues(), miAuditLevel, mlUID);
			}
			public string GetCommitCommand()
			{
				return string.Format("EXEC zsp_GuidKeyCommit '{0}', {1}, {2}, '', {3}", mtProps.GuidKeyId, InsertValues(), miAuditLevel, mlUID);
			}
			public int ListCount()
			{
				return iRowCount;
			}
			public void SetUserID(int lUID, bool bGlobal = false)
			{
				// With bGlobal set, the id also becomes the default for objects built later, while
				// existing objects keep their own.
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
			public int GlobalUserID
			{
				get
				{
					return BOGlobals.glUID;
				}
				
			}
			public string ColumnHeading()
			{
				return LoadFields().Replace(", ", "\t");
			}
			public string ColumnList()
			{
				// Builds one tab-separated line in which {tab} marks the column breaks. Real tabs
				// are removed and CR LF becomes <LF>, so a value cannot add columns or lines, and
				// quotes are then dropped. ForTable "Unit, Each" gives "<key>\tUnit, Each\t7".
				return ( mtProps.GuidKeyId.ToString() + "{tab}" + BOGlobals.TabValues(InsertValues())).Replace("\r\n","<LF>").Replace("\t","").Replace("'","").Replace("{tab}", "\t");
			}
			

			public void UiToObj(string asName, string asValue, bool bMassUpdateMode = false)
			{

			}
			public void Initialize()
			{

			}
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
