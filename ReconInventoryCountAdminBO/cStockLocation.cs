/*
 * Wraps the StockLocation table as a record cursor. Each load fills a DataSet and a row pointer
 * moves through it, while ItemSet copies the current row into the mtProps struct that the
 * properties read and write. Writes call stored procedures whose argument text is built from
 * mtProps by sDbFormat and InsertValues. The connection, transaction and login settings live in
 * static BOGlobals fields, so every instance shares them. Each database call opens a connection
 * when none exists and closes it afterwards, unless BeginTrans has opened a transaction, in which
 * case the connection stays open until CommitTrans or RollbackTrans.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
	public class cStockLocation
	{
		/// <summary>
		/// Values of the current record. The properties read and write these fields, ItemSet fills
		/// them from the row at iRowPointer, and BlankBase resets them.
		/// </summary>
		private cStockLocationStruct	mtProps;
		/// <summary>
		/// Snapshot taken by Edit and MassEditStart. Undo and MassEditEnd copy it back and bDirty
		/// compares against it; because the struct is a value type, each assignment copies every
		/// field.
		/// </summary>
		private cStockLocationStruct	mtSave;
		/// <summary>
		/// Index of the current row in the loaded table. -1 means no current row, and a value equal
		/// to iRowCount marks the position past the last row; EOF reports true for both.
		/// </summary>
		private int						iRowPointer		= -1;
		private int						iRowCount		= 0;
		/// <summary>
		/// Audit level passed to every commit and delete procedure call. It starts at 2 and changes
		/// only through SetAuditLevel.
		/// </summary>
		private int						miAuditLevel	= 2;
		private enumStockLocation_ERRORCODES mlValidationCode = enumStockLocation_ERRORCODES.STOCKLOCATION_OKAY;
		private string					msValidationErrorText = "";
		/// <summary>
		/// Pipe-delimited names of the properties set during mass edit, for example
		/// "|Name|StockroomId|". It starts as a single pipe, so each name is enclosed by pipes and
		/// the whole-name Contains checks cannot match part of another name.
		/// </summary>
		private string					msMassUpdateList = "";
		private bool					mbMassEditMode = false;
		/// <summary>
		/// User id sent with each write. It is copied from the global id when the object is created
		/// and is changed later only by SetUserID.
		/// </summary>
		private int						mlUID			= BOGlobals.glUID;	

		/// <summary>
		/// Set by Edit and MassEditStart, cleared by the loads and by MassEditEnd. Undo restores
		/// mtSave only while this is set.
		/// </summary>
		private bool					mbEdit;
		/// <summary>
		/// Result of the most recent load; ItemSet reads its StockLocation table. It stays null
		/// until a load runs.
		/// </summary>
		private DataSet					ds;

		public void Blank()
		{
			BlankBase();
		}

		public void Load(string sCriteria, int lTop = 0)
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
        /// Repeats the field initializers, taking mlUID from the global user id as it stands at the
        /// moment the object is created.
        /// </summary>
        public cStockLocation()
        {
            iRowPointer = -1;
            iRowCount = 0;
            miAuditLevel = 2;
            mlValidationCode = enumStockLocation_ERRORCODES.STOCKLOCATION_OKAY;
            msValidationErrorText = "";
            msMassUpdateList = "";
            mbMassEditMode = false;
            mlUID = BOGlobals.glUID;
        }

        /// <summary>
        /// Drops the references to any shared connection and transaction, clears the transaction
        /// flags and stores the server, database and credentials from which every later connection
        /// string is built. Because these fields are static, logging in through one object changes
        /// the target for all objects.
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
		/// Builds a SELECT over the fixed column list. It adds TOP when lTop is not zero and a
		/// WHERE clause when sCriteria is not empty, so Load("StockroomId = 5", 10) runs SELECT TOP
		/// 10 followed by the columns, FROM StockLocation WHERE StockroomId = 5. sCriteria is
		/// inserted as SQL text and must be a valid condition.
		/// </summary>
		private void LoadBase(string sCriteria, int lTop = 0)
		{
			if (BOGlobals.conn == null)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}	

			SqlDataAdapter da;

			// Inside a transaction the command must carry BOGlobals.trans, because SqlClient
			// refuses to run a command on a connection that has a pending local transaction unless
			// the command is enlisted in it.
			if (BOGlobals.gbInTransaction == false)
			{
				if (sCriteria == "")
				{
					if (lTop == 0)
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM StockLocation", BOGlobals.conn));						
					}
					else
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM StockLocation", BOGlobals.conn));
					}
				}
				else
				{
					if (lTop == 0)
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM StockLocation WHERE " + sCriteria, BOGlobals.conn));						
					}
					else
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM StockLocation WHERE " + sCriteria, BOGlobals.conn));						
					}
				}
			}
			else
			{
				if (sCriteria == "")
				{
					if (lTop == 0)
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM StockLocation", BOGlobals.conn, BOGlobals.trans));
					}
					else
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM StockLocation", BOGlobals.conn, BOGlobals.trans));
					}
				}
				else
				{
					if (lTop == 0)
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM StockLocation WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
					}
					else
					{
						da = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop + " " + LoadFields() + " FROM StockLocation WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));						
					}
				}
			}
	
			// Replaces the previous result set entirely, so earlier rows and cursor positions are
			// lost.
			ds = new DataSet();
			da.Fill(ds, "StockLocation");

			iRowCount = ds.Tables["StockLocation"].Rows.Count;

			// When rows exist the cursor lands on the first one. With no rows, ItemSet blanks the
			// properties so values from an earlier load do not remain.
			if(iRowCount != 0)
			{
				iRowPointer = 0;
				ItemSet();
			}
			else
			{
				iRowPointer = -1;
				ItemSet();
			}

			// A fresh load ends any Edit state, so Undo has no effect until Edit is called again.
			mbEdit = false;
			mlValidationCode = enumStockLocation_ERRORCODES.STOCKLOCATION_OKAY;

			// Outside a transaction the connection is closed and cleared once filled. Inside one
			// it stays open for later calls under the same transaction.
			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;		
			}
		}

		/// <summary>
		/// Copies the row at iRowPointer into mtProps, or blanks mtProps when the pointer is -1 or
		/// past the end. A column whose string form is empty, as DBNull's is, becomes Guid.Empty or
		/// 0, and the string columns become empty strings. The Move methods only shift the pointer,
		/// so callers run ItemSet after moving to refresh the properties.
		/// </summary>
		public void ItemSet()
		{
			if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
			{
				Blank();
				return;
			}

			mtProps.StockLocationId			= ds.Tables["StockLocation"].Rows[iRowPointer]["StockLocationId"].ToString()			== "" ? Guid.Empty : (Guid)ds.Tables["StockLocation"].Rows[iRowPointer]["StockLocationId"];
			mtProps.Name					= ds.Tables["StockLocation"].Rows[iRowPointer]["Name"].ToString();														 
			mtProps.StockroomId				= ds.Tables["StockLocation"].Rows[iRowPointer]["StockroomId"].ToString()				== "" ? 0                                : (int)ds.Tables["StockLocation"].Rows[iRowPointer]["StockroomId"];
			mtProps.StockroomBinId			= ds.Tables["StockLocation"].Rows[iRowPointer]["StockroomBinId"].ToString()				== "" ? 0                                : (int)ds.Tables["StockLocation"].Rows[iRowPointer]["StockroomBinId"];
			mtProps.StockroomDeleted		= ds.Tables["StockLocation"].Rows[iRowPointer]["StockroomDeleted"].ToString();											 
			mtProps.BinDeleted				= ds.Tables["StockLocation"].Rows[iRowPointer]["BinDeleted"].ToString();												 
		}

		/// <summary>
		/// Resets every field to empty or zero. The empty id makes bNew return true afterwards.
		/// </summary>
		private void BlankBase()
		{
			mtProps.StockLocationId			= Guid.Empty;
			mtProps.Name					= "";
			mtProps.StockroomId				= 0;
			mtProps.StockroomBinId			= 0;
			mtProps.StockroomDeleted		= "";
			mtProps.BinDeleted				= "";
		}

		/// <summary>
		/// True both before the first row and after the last. With 3 rows, pointer values 0 to 2
		/// are valid rows, and both -1 and 3 report EOF.
		/// </summary>
		public bool EOF()
		{
			if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Advances only from a valid row. The pointer can reach iRowCount, one past the last row,
		/// but no further, and it stays at -1 when it is unset.
		/// </summary>
		public void MoveNext()
		{
			if (iRowPointer != -1 && iRowPointer <= iRowCount - 1)
			{
				iRowPointer++;
			}
		}

		/// <summary>
		/// Every setter also records its column through MassEditRecord, which does nothing outside
		/// mass-edit mode.
		/// </summary>
		public Guid StockLocationId
		{
			get
			{				
				return mtProps.StockLocationId;
            }
			set
			{
				mtProps.StockLocationId = value;
                MassEditRecord("StockLocationId");
            }
        }				
		public string Name
		{
			get
			{				
				return mtProps.Name;
            }
			set
			{
				mtProps.Name = value;
                MassEditRecord("Name");
            }
        }				
		public int StockroomId
		{
			get
			{				
				return mtProps.StockroomId;
            }
			set
			{
				mtProps.StockroomId = value;
                MassEditRecord("StockroomId");
            }
        }				
		public int StockroomBinId
		{
			get
			{				
				return mtProps.StockroomBinId;
            }
			set
			{
				mtProps.StockroomBinId = value;
                MassEditRecord("StockroomBinId");
            }
        }				
		public string StockroomDeleted
		{
			get
			{				
				return mtProps.StockroomDeleted;
            }
			set
			{
				mtProps.StockroomDeleted = value;
                MassEditRecord("StockroomDeleted");
            }
        }				
		public string BinDeleted
		{
			get
			{				
				return mtProps.BinDeleted;
            }
			set
			{
				mtProps.BinDeleted = value;
                MassEditRecord("BinDeleted");
            }
        }				

		public string TableName
		{
			get
			{
				return "StockLocation";
            }
        }

		public void MoveFirst()
		{
			if(iRowCount != 0)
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
			if(iRowCount != 0)
			{
				iRowPointer = iRowCount - 1;
			}
			else
			{
				iRowPointer = -1;
			}
		}
		
		/// <summary>
		/// From the first row or from -1 the pointer goes to -1 rather than wrapping. From the
		/// past-end position iRowCount it steps back onto the last row, and values above iRowCount
		/// are left as they are.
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
					iRowPointer--;
				}
			}
		}

		/// <summary>
		/// Accepts -1 through iRowCount inclusive, so a caller can place the cursor before the
		/// first row or past the last; any other value is ignored.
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
			return iRowPointer;
		}

		public void SetCurrentListItem(int lNew)
		{
			//select the item within Index match of lNew 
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

		/// <summary>
		/// Snapshots the current values so that Undo can restore them and bDirty has a baseline to
		/// compare against.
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
		/// Compares every field of mtProps with the snapshot by value, so a value set back to its
		/// original counts as unchanged. The snapshot is the one taken by the latest Edit or
		/// MassEditStart.
		/// </summary>
		public bool bDirty()
		{
			return !(mtProps.Equals(mtSave));
		}

		/// <summary>
		/// A record counts as new while its id is Guid.Empty. BlankBase and an empty database value
		/// produce that id, and CommitBase replaces it when the procedure returns one.
		/// </summary>
		public bool bNew()
		{
			return mtProps.StockLocationId == Guid.Empty;
		}

		public string ValidationErrorText
		{
			get
			{
				return msValidationErrorText;
			}
		}

		public enumStockLocation_ERRORCODES ErrorCode
		{
			get
			{
				return mlValidationCode;
			}
		}
		
		/// <summary>
		/// Renders one property as a SQL literal. The id and the strings are quoted, strings are
		/// also trimmed and have single quotes doubled, and integers are left bare. For Name
		/// "O'Neil " it returns 'O''Neil'; an unknown name yields an empty string.
		/// </summary>
		private string sDbFormat(string asName)
		{
 			switch (asName) 
			{
				case "StockLocationId":
					return "'" + mtProps.StockLocationId.ToString() + "'";
				case "Name":
					return "'" + mtProps.Name.Trim().Replace("'", "''") + "'";
				case "StockroomId":
					return mtProps.StockroomId.ToString();
				case "StockroomBinId":
					return mtProps.StockroomBinId.ToString();
				case "StockroomDeleted":
					return "'" + mtProps.StockroomDeleted.Trim().Replace("'", "''") + "'";
				case "BinDeleted":
					return "'" + mtProps.BinDeleted.Trim().Replace("'", "''") + "'";
				default:
					return "";
			}
		}

		/// <summary>
		/// Produces the five non-key values in InsertFields order, for example 'Aisle 1', 3, 12,
		/// '', ''. The procedure calls pass arguments by position, so this order must match the
		/// procedure parameters.
		/// </summary>
		private string InsertValues()
		{
			string s = "";
						
			s = s + sDbFormat("Name") + ", ";
			s = s + sDbFormat("StockroomId") + ", ";
			s = s + sDbFormat("StockroomBinId") + ", ";
			s = s + sDbFormat("StockroomDeleted") + ", ";
			s = s + sDbFormat("BinDeleted");

			return s;
		}

		private string InsertFields()
		{
			string s = "";

			s = s + "Name, ";
			s = s + "StockroomId, ";
			s = s + "StockroomBinId, ";
			s = s + "StockroomDeleted, ";
			s = s + "BinDeleted";

			return s;
		}

		/// <summary>
		/// Column list used by every SELECT here and, with the separators turned into tabs, by
		/// ColumnHeading. ColumnList emits the id followed by the InsertValues fields, which
		/// matches this order.
		/// </summary>
		private string LoadFields()
		{
			string s = "";

			s = s + "StockLocationId, ";
			s = s + "Name, ";
			s = s + "StockroomId, ";
			s = s + "StockroomBinId, ";
			s = s + "StockroomDeleted, ";
			s = s + "BinDeleted";

			return s;
		}

		/// <summary>
		/// Calls the commit procedure with the quoted id, the five values, the audit level, an
		/// empty string in the position where MassEditCommit sends criteria, and the user id. For a
		/// new record the id is the empty GUID.
		/// </summary>
		private void CommitBase()
		{
			SqlCommand cmd;
			string sCommand;

			if (BOGlobals.conn == null)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}	

			sCommand = string.Format("exec zsp_StockLocationCommit '{0}', {1}, {2}, '', {3}", 
				mtProps.StockLocationId.ToString(),
				InsertValues(),
				miAuditLevel,
				mlUID.ToString());

			if (BOGlobals.gbInTransaction == false)
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn);
			}
			else
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
			}			

			// If the procedure returns a row, its first column is read as a GUID and becomes the
			// record's id, which is how a new record obtains its key. With no row the id stays
			// unchanged. The reader is disposed before the connection is closed below.
			using (SqlDataReader dr = cmd.ExecuteReader())
			{
				if (dr.Read())
				{
					mtProps.StockLocationId = dr.GetGuid(0);
				}
			}

			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;		
			}
		}

		/// <summary>
		/// Does nothing when the pointer is -1. Otherwise it sends the current id and values, the
		/// audit level, the user id, an empty string, and 1 for a hard delete or 0 otherwise. In
		/// this call the user id comes before the empty string, the reverse of the commit call's
		/// order.
		/// </summary>
		private void DeleteBase(bool bHardDelete = true)
		{
			if (iRowPointer == -1)
			{
				return;
			}

			SqlCommand cmd;
			string sCommand;
			string sHard = bHardDelete ? "1" : "0";

			if (BOGlobals.conn == null)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}	
			
			sCommand = string.Format("exec zsp_StockLocationDelete '{0}', {1}, {2}, {3}, '', {4}", 
				mtProps.StockLocationId.ToString(),
				InsertValues(),
				miAuditLevel,
				mlUID.ToString(),
				sHard);

			if (BOGlobals.gbInTransaction == false)
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn);
			}
			else
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
			}			

			cmd.ExecuteNonQuery();			

			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;		
			}
		}

		/// <summary>
		/// Makes the same call as DeleteBase but sends sCriteria as a quoted literal with its
		/// quotes doubled, so Name = 'A' arrives as 'Name = ''A'''. It runs whatever the cursor
		/// position and still sends the current mtProps values.
		/// </summary>
		private void CriteriaDeleteBase(string sCriteria, bool bHardDelete = true)
		{
			SqlCommand cmd;
			string sCommand;
			string sHard = bHardDelete ? "1" : "0";

			if (BOGlobals.conn == null)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}	

			sCommand = string.Format("exec zsp_StockLocationDelete '{0}', {1}, {2}, {3}, '{4}', {5}", 
				mtProps.StockLocationId.ToString(),
				InsertValues(),
				miAuditLevel,
				mlUID.ToString(),
				sCriteria.Replace("'", "''"),
				sHard);

			if (BOGlobals.gbInTransaction == false)
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn);
			}
			else
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
			}

			cmd.ExecuteNonQuery();

			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;		
			}
		}

		/// <summary>
		/// Begins collecting changed column names. The snapshot keeps the values to restore at the
		/// end, and the list is primed with a single pipe.
		/// </summary>
		public void MassEditStart()
		{
			mtSave = mtProps;
			mbEdit = true;
			msMassUpdateList = "|";
			mbMassEditMode = true;
		}

		/// <summary>
		/// Restores the values from before MassEditStart, discarding whatever the setters assigned,
		/// and stops recording. MassEditCommit reads mtProps, so it has to run before this.
		/// </summary>
		public void MassEditEnd()
		{
			mtProps = mtSave;
			mbEdit = false;
			msMassUpdateList = "";
			mbMassEditMode = false;
		}

		/// <summary>
		/// Adds each column once; setting Name twice still leaves "|Name|".
		/// </summary>
		private void MassEditRecord(string sColumn)
		{
			if (mbMassEditMode == true && !msMassUpdateList.Contains("|" + sColumn + "|"))
			{
				msMassUpdateList = msMassUpdateList + sColumn + "|";
			}	
		}

		/// <summary>
		/// Calls the commit procedure with NULL for each column not set during mass edit, then the
		/// audit level, the quoted criteria and the user id. After setting only Name to X with
		/// criteria StockroomId = 3 and audit level 2, the call reads exec zsp_StockLocationCommit
		/// NULL, 'X', NULL, NULL, NULL, NULL, 2, 'StockroomId = 3', followed by the user id.
		/// Mass-edit mode stays on afterwards.
		/// </summary>
		public void MassEditCommit(string sCriteria)
		{
			string sCommand;

			sCommand = "exec zsp_StockLocationCommit ";
			sCommand = sCommand + (msMassUpdateList.Contains("|StockLocationId|") ? sDbFormat("StockLocationId") + ", " : "NULL, ");
			sCommand = sCommand + (msMassUpdateList.Contains("|Name|") ? sDbFormat("Name") + ", " : "NULL, ");
			sCommand = sCommand + (msMassUpdateList.Contains("|StockroomId|") ? sDbFormat("StockroomId") + ", " : "NULL, ");
			sCommand = sCommand + (msMassUpdateList.Contains("|StockroomBinId|") ? sDbFormat("StockroomBinId") + ", " : "NULL, ");
			sCommand = sCommand + (msMassUpdateList.Contains("|StockroomDeleted|") ? sDbFormat("StockroomDeleted") + ", " : "NULL, ");
			sCommand = sCommand + (msMassUpdateList.Contains("|BinDeleted|") ? sDbFormat("BinDeleted") + ", " : "NULL, ");
			sCommand = sCommand + miAuditLevel.ToString() + ", ";
			sCommand = sCommand + "'" + sCriteria.Replace("'", "''") + "', " + mlUID.ToString();

			if (BOGlobals.conn == null)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}	

			SqlCommand cmd;

			if (BOGlobals.gbInTransaction == false)
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn);
			}
			else
			{
				cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
			}

			cmd.ExecuteNonQuery();

			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;		
			}
		}

		/// <summary>
		/// Opens a new connection and a transaction on it and stores both in the shared globals, so
		/// every later load and write from any object enlists in the transaction. A second call
		/// while one is open does nothing, so transactions do not nest.
		/// </summary>
		public void BeginTrans()
		{
			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
				BOGlobals.trans = BOGlobals.conn.BeginTransaction();
				BOGlobals.gbInTransaction = true;
				BOGlobals.gbTransactionError = false;
			}
		}

		/// <summary>
		/// Commits and closes the shared connection, after which calls go back to opening and
		/// closing a connection each time. It does nothing when no transaction is open.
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
		/// Undoes every write made through any object since BeginTrans, then closes the shared
		/// connection.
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
		/// Reads rows from zzStockLocation, aliased as StockLocation, whose zzAction is 'D' and
		/// whose zzTs lies strictly between the two times, oldest first. Times are written in
		/// invariant-culture yyyy/MM/dd HH:mm:ss.fff form, and the rest of the method mirrors
		/// LoadBase.
		/// </summary>
		private void LoadDeletesBase(DateTime dFrom, DateTime dTo)
		{
			if (BOGlobals.conn == null)
			{
				BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
				BOGlobals.conn.Open();
			}	

			SqlDataAdapter da;

			if (BOGlobals.gbInTransaction == false)
			{
				da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() +
										" FROM zzStockLocation StockLocation" +
										" WHERE zzAction = 'D' AND zzTs > '" + 
										dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + 
										"' AND zzTs < '" +
										dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + 
										"' ORDER BY zzTs", BOGlobals.conn));
			}
			else
			{
				da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() +
										" FROM zzStockLocation StockLocation" +
										" WHERE zzAction = 'D' AND zzTs > '" + 
										dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + 
										"' AND zzTs < '" +
										dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + 
										"' ORDER BY zzTs", BOGlobals.conn, BOGlobals.trans));
			}
	
			ds = new DataSet();
			da.Fill(ds, "StockLocation");

			iRowCount = ds.Tables["StockLocation"].Rows.Count;

			if(iRowCount != 0)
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
			mlValidationCode = enumStockLocation_ERRORCODES.STOCKLOCATION_OKAY;

			if (BOGlobals.gbInTransaction == false)
			{
				BOGlobals.conn.Close();
				BOGlobals.conn = null;		
			}
		}

		/// <summary>
		/// Loads current StockLocation rows whose id appears in zzStockLocation with an 'I' or 'U'
		/// action strictly between the two times. Because the filter is an IN subquery, each row is
		/// returned once however many log entries match it.
		/// </summary>
		private void LoadInsertsUpdatesBase(DateTime dFrom, DateTime dTo)
		{
			LoadBase(
				"StockLocationId IN (SELECT StockLocationId FROM zzStockLocation WHERE zzTs > '" + 
				dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + 
				"' AND zzTs < '" +
				dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + 
				"' AND zzAction IN ('I','U'))");
		}

		/// <summary>
		/// Returns the delete call as text without running it. It ends with an empty string and 0,
		/// the values DeleteBase sends for a soft delete, and string.Format writes the id in the
		/// same form as ToString.
		/// </summary>
		public string GetDeleteCommand()
		{
			return string.Format("EXEC zsp_StockLocationDelete '{0}', {1}, {2}, {3},'',0",
				mtProps.StockLocationId, InsertValues(), miAuditLevel, mlUID);
		}

		/// <summary>
		/// Returns the same text CommitBase executes, without running it, so no id is read back.
		/// </summary>
		public string GetCommitCommand()
		{
			return string.Format("EXEC zsp_StockLocationCommit '{0}', {1}, {2}, '', {3}",
				mtProps.StockLocationId, InsertValues(), miAuditLevel, mlUID);
		}

        public int ListCount()
        {
            return iRowCount;
        }

		/// <summary>
		/// Changes this object's user id. With bGlobal it also sets the global id, which objects
		/// created afterwards copy in their constructor; objects that already exist keep their own
		/// id.
		/// </summary>
		public void SetUserID(int lUID, bool bGlobal = false)
		{
			this.mlUID = lUID;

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
			// Gives the column names in LoadFields order separated by tabs, for example
			// StockLocationId, tab, Name, tab and so on.
			return LoadFields().Replace(", ", "\t");
        }

		/// <summary>
		/// Builds one tab-separated line for the current record: the id, a {tab} placeholder, then
		/// the InsertValues text passed through BOGlobals.TabValues. Real tabs and quotes are then
		/// stripped and CR-LF becomes &lt;LF&gt;. Only after that does the placeholder become a
		/// tab, so the separator after the id survives the tab removal.
		/// </summary>
		public string ColumnList()
		{			
			return (mtProps.StockLocationId.ToString() + "{tab}" + BOGlobals.TabValues(InsertValues())).Replace("\r\n", "<LF>").Replace("\t", "").Replace("'", "").Replace("{tab}", "\t");
		}

		public void UiToObj(string asName, string asValue, bool bMassUpdateMode = false)
		{
		}

		public void Initialize()
		{
		}

		/// <summary>
		/// Reads the shared flag, so this is true while any object has a transaction open.
		/// </summary>
		public bool bInTransaction
		{
			get
			{
				return BOGlobals.gbInTransaction;
			}
		}

		/// <summary>
		/// Cleared by Login and BeginTrans.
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
