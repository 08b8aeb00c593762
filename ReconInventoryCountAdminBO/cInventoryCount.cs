/*
 * Presents the InventoryCount table as a cursor-style record object. A load fills an in-memory
 * DataSet, a row pointer walks its rows, and ItemSet copies the current row into mtProps, which
 * the properties read and write. Writes run stored procedures whose argument lists are built as
 * SQL text from mtProps by sDbFormat and InsertValues. The connection, the transaction and the
 * in-transaction flag live in BOGlobals and are shared by all instances, so each database method
 * reuses an open connection or opens one, and closes it again only when no transaction is active.
 * Login must run before any database call, and the Move methods change only the index, so ItemSet
 * must follow them to refresh the properties.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
   public class cInventoryCount
   {
      /// <summary>
      /// Values of the current record; ItemSet fills it from the loaded row, BlankBase resets it,
      /// and every property reads and writes it directly.
      /// </summary>
      private cInventoryCountStruct mtProps;
      /// <summary>
      /// Snapshot taken by Edit and MassEditStart; Undo and MassEditEnd restore from it and bDirty
      /// compares against it.
      /// </summary>
      private cInventoryCountStruct mtSave;
      /// <summary>
      /// Index of the current row in ds. It is -1 when nothing is loaded or the load was empty, and
      /// it equals iRowCount once MoveNext steps past the last row; EOF treats both values as end
      /// of data.
      /// </summary>
      private int iRowPointer;
      private int iRowCount;
      /// <summary>
      /// Sent as a number to the commit and delete procedures; the constructor and Login set it to
      /// 2, and only SetAuditLevel changes it.
      /// </summary>
      private int miAuditLevel;
      private enumInventoryCount_ERRORCODES mlValidationCode;
      private string msValidationErrorText;
      /// <summary>
      /// Pipe-delimited names of the columns set during a mass edit, such as
      /// "|CountQty|StockStatus|". MassEditStart seeds it with "|" so that every name sits between
      /// two pipes, which keeps the Contains checks from matching part of a longer name.
      /// </summary>
      private string msMassUpdateList;
      private bool mbMassEditMode;
      /// <summary>
      /// User id passed to every stored procedure; it starts from BOGlobals.glUID and changes
      /// through SetUserID.
      /// </summary>
      private int mlUID;
      /// <summary>
      /// True after Edit or MassEditStart and false after any load or MassEditEnd; Undo restores
      /// the snapshot only while it is set.
      /// </summary>
      private bool mbEdit;
      /// <summary>
      /// Result of the last load, kept as a table named "InventoryCount"; ItemSet reads the row at
      /// iRowPointer from it.
      /// </summary>
      DataSet ds;
 

      /// <summary>
      /// Resets every field of mtProps to its blank value; the row pointer and the loaded rows are
      /// left unchanged.
      /// </summary>
      public void Blank()
      {
         BlankBase();
      }

      /// <summary>
      /// sCriteria is the text placed after WHERE, and an empty string loads the whole table; lTop
      /// of 0 means no row limit.
      /// </summary>
      public void Load(string sCriteria, int lTop = 0)
      {
         LoadBase(sCriteria, lTop);
      }

      /// <summary>
      /// Inserts or updates the current values through the commit procedure and stores the id the
      /// procedure returns in InventoryCountId.
      /// </summary>
      public void Commit()
      {

         CommitBase();
      }

      /// <summary>
      /// Deletes the current record through the delete procedure; bHardDelete is sent as 1 or 0.
      /// </summary>
      public void Delete(bool bHardDelete = true)
      {
         DeleteBase(bHardDelete);
      }

      /// <summary>
      /// Asks the delete procedure to remove the rows matching sCriteria; the row pointer is not
      /// checked here.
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
      /// Loads the logged images of records deleted between the two times, in the order they were
      /// logged.
      /// </summary>
      public void LoadDeletes(DateTime dFrom, DateTime dTo)
      {
         LoadDeletesBase(dFrom, dTo);
      }

      /// <summary>
      /// Loads the current rows of the records inserted or updated between the two times.
      /// </summary>
      public void LoadInsertsUpdates(DateTime dFrom, DateTime dTo)
      {
         LoadInsertsUpdatesBase(dFrom, dTo);
      }

      /// <summary>
      /// A new object has no rows (pointer -1) and takes its user id from the global default.
      /// </summary>
      public cInventoryCount()
      {
         iRowPointer = -1;
         iRowCount = 0;
         miAuditLevel = 2;
         mlValidationCode = enumInventoryCount_ERRORCODES.INVENTORYCOUNT_OKAY;
         msValidationErrorText = "";
         msMassUpdateList = "";
         mbMassEditMode = false;
         mlUID = BOGlobals.glUID;
      }

      /// <summary>
      /// Stores the server, database and credentials from which every later connection string is
      /// built, and clears the shared connection reference, transaction and flags. This affects all
      /// instances, because the state lives in BOGlobals.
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
      /// Picks one of four query shapes, with or without WHERE and with or without TOP, and enlists
      /// the command in the shared transaction when one is active. For example, Load("PartNumber =
      /// 'A1'", 10) runs "SELECT TOP 10 InventoryCountId, ProductId, ... FROM InventoryCount WHERE
      /// PartNumber = 'A1'".
      /// </summary>
      private void LoadBase(string sCriteria, int lTop = 0)
      {
         
         // Inside a transaction the connection opened by BeginTrans is already here and is reused;
         // otherwise a new one is opened just for this call.
         if (BOGlobals.conn == null)
         {
            BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
            BOGlobals.conn.Open();
         }
         SqlDataAdapter dataAdapter;
         // SqlClient rejects a command on a connection that has a pending local transaction unless
         // the command carries that transaction, so the transactional branch passes
         // BOGlobals.trans.
         if (!BOGlobals.gbInTransaction)
         {
            if (sCriteria == "")
            {
               if (lTop == 0)
               {
                  dataAdapter = new SqlDataAdapter("SELECT " + LoadFields() + " FROM InventoryCount", BOGlobals.conn);
               }
               else
               {
                  dataAdapter = new SqlDataAdapter("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM InventoryCount", BOGlobals.conn);
               }
            }
            else
            {
               if (lTop == 0)
               {
                  dataAdapter = new SqlDataAdapter("SELECT " + LoadFields() + " FROM InventoryCount WHERE " + sCriteria, BOGlobals.conn);
               }
               else
               {
                  dataAdapter = new SqlDataAdapter("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM InventoryCount WHERE " + sCriteria, BOGlobals.conn);
               }
            }
         }
         else
         {
            if (sCriteria == "")
            {
               if (lTop == 0)
               {
                  dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM InventoryCount", BOGlobals.conn, BOGlobals.trans));
               }
               else
               {
                  dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM InventoryCount", BOGlobals.conn, BOGlobals.trans));
               }
            }
            else
            {
               if (lTop == 0)
               {
                  dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM InventoryCount WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
               }
               else
               {
                  dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM InventoryCount WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
               }
            }
         }
         
         // A new DataSet replaces the previous results completely. The pointer moves to the first
         // row, or to -1 when nothing matched, and ItemSet then fills mtProps or blanks it.
         ds = new DataSet();
         dataAdapter.Fill(ds, "InventoryCount");
         iRowCount = ds.Tables["InventoryCount"].Rows.Count;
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
         // A load ends any pending Edit, so a later Undo does nothing until Edit is called again.
         mbEdit = false;
         mlValidationCode = enumInventoryCount_ERRORCODES.INVENTORYCOUNT_OKAY;
         // The connection is closed only outside a transaction; inside one it must stay open until
         // CommitTrans or RollbackTrans.
         if (!BOGlobals.gbInTransaction)
         {
            BOGlobals.conn.Close();
            BOGlobals.conn = null;
         }
      }

      /// <summary>
      /// Copies the row at iRowPointer into mtProps, or blanks mtProps when the pointer is -1 or
      /// past the end. A database null gives an empty string from ToString, so each null column
      /// becomes its blank value: Guid.Empty, 0, empty text or 1900/01/01. The unboxing casts need
      /// the column's exact CLR type, so an int column read as decimal, for example, throws
      /// InvalidCastException.
      /// </summary>
      public void ItemSet()
      {
         if (iRowPointer == -1 || iRowPointer > iRowCount - 1)
         {
            Blank();
            return;
         }
         mtProps.InventoryCountId = ds.Tables["InventoryCount"].Rows[iRowPointer]["InventoryCountId"].ToString() == "" ? Guid.Empty : (Guid)ds.Tables["InventoryCount"].Rows[iRowPointer]["InventoryCountId"];
         mtProps.ProductId = ds.Tables["InventoryCount"].Rows[iRowPointer]["ProductId"].ToString() == "" ? Guid.Empty : (Guid)ds.Tables["InventoryCount"].Rows[iRowPointer]["ProductId"];
         mtProps.UomId = ds.Tables["InventoryCount"].Rows[iRowPointer]["UomId"].ToString() == "" ? Guid.Empty : (Guid)ds.Tables["InventoryCount"].Rows[iRowPointer]["UomId"];
         mtProps.PhysicalCountId = ds.Tables["InventoryCount"].Rows[iRowPointer]["PhysicalCountId"].ToString() == "" ? Guid.Empty : (Guid)ds.Tables["InventoryCount"].Rows[iRowPointer]["PhysicalCountId"];
         mtProps.StockLocationId = ds.Tables["InventoryCount"].Rows[iRowPointer]["StockLocationId"].ToString() == "" ? Guid.Empty : (Guid)ds.Tables["InventoryCount"].Rows[iRowPointer]["StockLocationId"];
         mtProps.CountById = ds.Tables["InventoryCount"].Rows[iRowPointer]["CountById"].ToString() == "" ? Guid.Empty : (Guid)ds.Tables["InventoryCount"].Rows[iRowPointer]["CountById"];
         mtProps.PhysicalCountName = ds.Tables["InventoryCount"].Rows[iRowPointer]["PhysicalCountName"].ToString();
         // Null dates become 1900/01/01, the same value BlankBase uses; sDbFormat writes that
         // value for CountTs back as Null.
         mtProps.PhysicalCountDate = ds.Tables["InventoryCount"].Rows[iRowPointer]["PhysicalCountDate"].ToString() == "" ? Convert.ToDateTime("1900/01/01") : (DateTime)ds.Tables["InventoryCount"].Rows[iRowPointer]["PhysicalCountDate"];
         mtProps.StockLocation = ds.Tables["InventoryCount"].Rows[iRowPointer]["StockLocation"].ToString();
         mtProps.PartNumber = ds.Tables["InventoryCount"].Rows[iRowPointer]["PartNumber"].ToString();
         mtProps.PartDescription = ds.Tables["InventoryCount"].Rows[iRowPointer]["PartDescription"].ToString();
         mtProps.UnitOfMeasure = ds.Tables["InventoryCount"].Rows[iRowPointer]["UnitOfMeasure"].ToString();
         mtProps.StockStatus = ds.Tables["InventoryCount"].Rows[iRowPointer]["StockStatus"].ToString();
         mtProps.StockQty = ds.Tables["InventoryCount"].Rows[iRowPointer]["StockQty"].ToString() == "" ? 0 : (decimal)ds.Tables["InventoryCount"].Rows[iRowPointer]["StockQty"];
         mtProps.StockValue = ds.Tables["InventoryCount"].Rows[iRowPointer]["StockValue"].ToString() == "" ? 0 : (decimal)ds.Tables["InventoryCount"].Rows[iRowPointer]["StockValue"];
         mtProps.CountQty = ds.Tables["InventoryCount"].Rows[iRowPointer]["CountQty"].ToString() == "" ? 0 : (decimal)ds.Tables["InventoryCount"].Rows[iRowPointer]["CountQty"];
         mtProps.ZeroEntered = ds.Tables["InventoryCount"].Rows[iRowPointer]["ZeroEntered"].ToString();
         mtProps.CountedBy = ds.Tables["InventoryCount"].Rows[iRowPointer]["CountedBy"].ToString();
         mtProps.CountTs = ds.Tables["InventoryCount"].Rows[iRowPointer]["CountTs"].ToString() == "" ? Convert.ToDateTime("1900/01/01") : (DateTime)ds.Tables["InventoryCount"].Rows[iRowPointer]["CountTs"];
         mtProps.AddIn = ds.Tables["InventoryCount"].Rows[iRowPointer]["AddIn"].ToString();
         mtProps.VarQty = ds.Tables["InventoryCount"].Rows[iRowPointer]["VarQty"].ToString() == "" ? 0 : (decimal)ds.Tables["InventoryCount"].Rows[iRowPointer]["VarQty"];
         mtProps.VarValue = ds.Tables["InventoryCount"].Rows[iRowPointer]["VarValue"].ToString() == "" ? 0 : (decimal)ds.Tables["InventoryCount"].Rows[iRowPointer]["VarValue"];
         mtProps.MarkAsCounted = ds.Tables["InventoryCount"].Rows[iRowPointer]["MarkAsCounted"].ToString();
         // A null id becomes 0, and sDbFormat sends 0 back to the database as Null for both of
         // these columns.
         mtProps.ProductActHeaderId = ds.Tables["InventoryCount"].Rows[iRowPointer]["ProductActHeaderId"].ToString() == "" ? 0 : (int)ds.Tables["InventoryCount"].Rows[iRowPointer]["ProductActHeaderId"];
         mtProps.ProductActDetailId = ds.Tables["InventoryCount"].Rows[iRowPointer]["ProductActDetailId"].ToString() == "" ? 0 : (int)ds.Tables["InventoryCount"].Rows[iRowPointer]["ProductActDetailId"];
         mtProps.Adjusted = ds.Tables["InventoryCount"].Rows[iRowPointer]["Adjusted"].ToString();
      }

      /// <summary>
      /// Blank values match the ones ItemSet uses for null columns: Guid.Empty, empty text, 0 and
      /// 1900/01/01.
      /// </summary>
      void BlankBase()
      {
         mtProps.InventoryCountId = Guid.Empty;
         mtProps.ProductId = Guid.Empty;
         mtProps.UomId = Guid.Empty;
         mtProps.PhysicalCountId = Guid.Empty;
         mtProps.StockLocationId = Guid.Empty;
         mtProps.CountById = Guid.Empty;
         mtProps.PhysicalCountName = "";
         mtProps.PhysicalCountDate = System.DateTime.Parse("1900/01/01");
         mtProps.StockLocation = "";
         mtProps.PartNumber = "";
         mtProps.PartDescription = "";
         mtProps.UnitOfMeasure = "";
         mtProps.StockStatus = "";
         mtProps.StockQty = 0;
         mtProps.StockValue = 0;
         mtProps.CountQty = 0;
         mtProps.ZeroEntered = "";
         mtProps.CountedBy = "";
         mtProps.CountTs = System.DateTime.Parse("1900/01/01");
         mtProps.AddIn = "";
         mtProps.VarQty = 0;
         mtProps.VarValue = 0;
         mtProps.MarkAsCounted = "";
         mtProps.ProductActHeaderId = 0;
         mtProps.ProductActDetailId = 0;
         mtProps.Adjusted = "";
      }

      /// <summary>
      /// True when there is no current row. The usual loop is MoveFirst, then while EOF is false
      /// call ItemSet, use the values and call MoveNext.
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
      /// Advances only from a valid row, so the pointer stops at iRowCount. With 3 rows, a pointer
      /// at 2 moves to 3 and then stays at 3, where EOF is true.
      /// </summary>
      public void MoveNext()
      {
         if (iRowPointer != -1 && iRowPointer <= iRowCount - 1)
         {
            iRowPointer++;
         }
      }

      /// <summary>
      /// Every setter below also records its column name through MassEditRecord, which keeps the
      /// name only while mass edit mode is on; otherwise the setter just changes mtProps.
      /// </summary>
      public Guid InventoryCountId
      {
         get { return mtProps.InventoryCountId; }
         set { mtProps.InventoryCountId = value; MassEditRecord("InventoryCountId"); }
      }
      public Guid ProductId
      {
         get { return mtProps.ProductId; }
         set { mtProps.ProductId = value; MassEditRecord("ProductId"); }
      }
      public Guid UomId
      {
         get { return mtProps.UomId; }
         set { mtProps.UomId = value; MassEditRecord("UomId"); }
      }
      public Guid PhysicalCountId
      {
         get { return mtProps.PhysicalCountId; }
         set { mtProps.PhysicalCountId = value; MassEditRecord("PhysicalCountId"); }
      }
      public Guid StockLocationId
      {
         get { return mtProps.StockLocationId; }
         set { mtProps.StockLocationId = value; MassEditRecord("StockLocationId"); }
      }
      public Guid CountById
      {
         get { return mtProps.CountById; }
         set { mtProps.CountById = value; MassEditRecord("CountById"); }
      }
      public string PhysicalCountName
      {
         get { return mtProps.PhysicalCountName; }
         set { mtProps.PhysicalCountName = value; MassEditRecord("PhysicalCountName"); }
      }
      public DateTime PhysicalCountDate
      {
         get { return mtProps.PhysicalCountDate; }
         set { mtProps.PhysicalCountDate = value; MassEditRecord("PhysicalCountDate"); }
      }
      public string StockLocation
      {
         get { return mtProps.StockLocation; }
         set { mtProps.StockLocation = value; MassEditRecord("StockLocation"); }
      }
      public string PartNumber
      {
         get { return mtProps.PartNumber; }
         set { mtProps.PartNumber = value; MassEditRecord("PartNumber"); }
      }
      public string PartDescription
      {
         get { return mtProps.PartDescription; }
         set { mtProps.PartDescription = value; MassEditRecord("PartDescription"); }
      }
      public string UnitOfMeasure
      {
         get { return mtProps.UnitOfMeasure; }
         set { mtProps.UnitOfMeasure = value; MassEditRecord("UnitOfMeasure"); }
      }
      public string StockStatus
      {
         get { return mtProps.StockStatus; }
         set { mtProps.StockStatus = value; MassEditRecord("StockStatus"); }
      }
      public decimal StockQty
      {
         get { return mtProps.StockQty; }
         set { mtProps.StockQty = value; MassEditRecord("StockQty"); }
      }
      public decimal StockValue
      {
         get { return mtProps.StockValue; }
         set { mtProps.StockValue = value; MassEditRecord("StockValue"); }
      }
      public decimal CountQty
      {
         get { return mtProps.CountQty; }
         set { mtProps.CountQty = value; MassEditRecord("CountQty"); }
      }
      public string ZeroEntered
      {
         get { return mtProps.ZeroEntered; }
         set { mtProps.ZeroEntered = value; MassEditRecord("ZeroEntered"); }
      }
      public string CountedBy
      {
         get { return mtProps.CountedBy; }
         set { mtProps.CountedBy = value; MassEditRecord("CountedBy"); }
      }
      public DateTime CountTs
      {
         get { return mtProps.CountTs; }
         set { mtProps.CountTs = value; MassEditRecord("CountTs"); }
      }
      public string AddIn
      {
         get { return mtProps.AddIn; }
         set { mtProps.AddIn = value; MassEditRecord("AddIn"); }
      }
      public decimal VarQty
      {
         get { return mtProps.VarQty; }
         set { mtProps.VarQty = value; MassEditRecord("VarQty"); }
      }
      public decimal VarValue
      {
         get { return mtProps.VarValue; }
         set { mtProps.VarValue = value; MassEditRecord("VarValue"); }
      }
      public string MarkAsCounted
      {
         get { return mtProps.MarkAsCounted; }
         set { mtProps.MarkAsCounted = value; MassEditRecord("MarkAsCounted"); }
      }
      public int ProductActHeaderId
      {
         get { return mtProps.ProductActHeaderId; }
         set { mtProps.ProductActHeaderId = value; MassEditRecord("ProductActHeaderId"); }
      }
      public int ProductActDetailId
      {
         get { return mtProps.ProductActDetailId; }
         set { mtProps.ProductActDetailId = value; MassEditRecord("ProductActDetailId"); }
      }
      public string Adjusted
      {
         get { return mtProps.Adjusted; }
         set { mtProps.Adjusted = value; MassEditRecord("Adjusted"); }
      }

      public string TableName { get { return "InventoryCount"; } }

      /// <summary>
      /// Moves the pointer only; call ItemSet afterwards to load the row's values.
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
      /// Moves the pointer only, to iRowCount - 1 or to -1 when there are no rows; ItemSet must
      /// follow.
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
      /// From the first row or from -1 the pointer goes to -1, where EOF is true; from anywhere
      /// else up to iRowCount it steps back one. With 3 rows, 3 becomes 2 and 0 becomes -1.
      /// </summary>
      public void MovePrevious()
      {
         if (iRowPointer <= 0)
         {
            iRowPointer = -1;
            return;
         }
         if (iRowPointer <= iRowCount)
         {
            iRowPointer--;
         }
      }

      /// <summary>
      /// Accepts -1 through iRowCount, which includes the two positions outside the rows; any other
      /// value is ignored without error.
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

      /// <summary>
      /// Goes through MoveToSlot, so it has the same range check and also needs ItemSet afterwards.
      /// </summary>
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

      /// <summary>
      /// Takes the snapshot that Undo restores and bDirty compares against.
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
      /// Compares the current values with the snapshot from Edit or MassEditStart using the struct
      /// type's Equals.
      /// </summary>
      public bool bDirty()
      {
         return !mtProps.Equals(mtSave);
      }

      /// <summary>
      /// A record counts as new while its id is Guid.Empty; CommitBase fills the id from the
      /// procedure's result.
      /// </summary>
      public bool bNew()
      {
         return mtProps.InventoryCountId == Guid.Empty;
      }

      public string ValidationErrorText { get { return msValidationErrorText; } }
      public enumInventoryCount_ERRORCODES ErrorCode { get { return mlValidationCode; } }

      /// <summary>
      /// Turns one field of mtProps into a SQL literal. Guids and text are quoted; text is trimmed
      /// and its quotes doubled; dates use yyyy/MM/dd HH:mm:ss, and numbers use the invariant
      /// culture so the decimal separator is always a point. For example, PartNumber " O'Ring "
      /// becomes 'O''Ring', and StockQty 12.5 becomes 12.5 under any culture. An unknown name
      /// returns an empty string.
      /// </summary>
      private string sDbFormat(string asName)
      {
         string DATE_OUT_FORMAT = "yyyy/MM/dd HH:mm:ss";
         switch (asName)
         {
            case "InventoryCountId": return "'" + mtProps.InventoryCountId.ToString() + "'";
            case "ProductId": return "'" + mtProps.ProductId.ToString() + "'";
            case "UomId": return "'" + mtProps.UomId.ToString() + "'";
            case "PhysicalCountId": return "'" + mtProps.PhysicalCountId.ToString() + "'";
            case "StockLocationId": return "'" + mtProps.StockLocationId.ToString() + "'";
            case "CountById": return "'" + mtProps.CountById.ToString() + "'";
            case "PhysicalCountName": return "'" + mtProps.PhysicalCountName.Trim().Replace("'", "''") + "'";
            case "PhysicalCountDate": return "'" + mtProps.PhysicalCountDate.ToString(DATE_OUT_FORMAT, CultureInfo.InvariantCulture) + "'";
            case "StockLocation": return "'" + mtProps.StockLocation.Trim().Replace("'", "''") + "'";
            case "PartNumber": return "'" + mtProps.PartNumber.Trim().Replace("'", "''") + "'";
            case "PartDescription": return "'" + mtProps.PartDescription.Trim().Replace("'", "''") + "'";
            case "UnitOfMeasure": return "'" + mtProps.UnitOfMeasure.Trim().Replace("'", "''") + "'";
            case "StockStatus": return "'" + mtProps.StockStatus.Trim().Replace("'", "''") + "'";
            case "StockQty": return mtProps.StockQty.ToString(CultureInfo.InvariantCulture);
            case "StockValue": return mtProps.StockValue.ToString(CultureInfo.InvariantCulture);
            case "CountQty": return mtProps.CountQty.ToString(CultureInfo.InvariantCulture);
            case "ZeroEntered": return "'" + mtProps.ZeroEntered.Trim().Replace("'", "''") + "'";
            // Blank CountedBy, a CountTs of 1900/01/01 and ProductAct ids of 0 are sent as Null,
            // which reverses the way ItemSet maps nulls to these values.
            case "CountedBy": if(mtProps.CountedBy.Trim() == "") { return "Null"; } return "'" + mtProps.CountedBy.Trim().Replace("'", "''") + "'";
            case "CountTs": if(mtProps.CountTs == Convert.ToDateTime("1900/01/01")) { return "Null"; } return "'" + mtProps.CountTs.ToString(DATE_OUT_FORMAT, CultureInfo.InvariantCulture) + "'";
            case "AddIn": return "'" + mtProps.AddIn.Trim().Replace("'", "''") + "'";
            case "VarQty": return mtProps.VarQty.ToString(CultureInfo.InvariantCulture);
            case "VarValue": return mtProps.VarValue.ToString(CultureInfo.InvariantCulture);
            case "MarkAsCounted": return "'" + mtProps.MarkAsCounted.Trim().Replace("'", "''") + "'";
            case "ProductActHeaderId": if(mtProps.ProductActHeaderId == 0) { return "Null"; } return mtProps.ProductActHeaderId.ToString();
            case "ProductActDetailId": if(mtProps.ProductActDetailId == 0) { return "Null"; } return mtProps.ProductActDetailId.ToString();
            case "Adjusted": return "'" + mtProps.Adjusted.Trim().Replace("'", "''") + "'";
            default: return "";
         }
      }

      /// <summary>
      /// Positional procedure arguments for every column except InventoryCountId, which callers
      /// pass separately ahead of them. Their order must match the procedure's parameters, so a
      /// column added here must go in the same position there.
      /// </summary>
      private string InsertValues()
      {
         return ""
         + sDbFormat("ProductId") + ", "
         + sDbFormat("UomId") + ", "
         + sDbFormat("PhysicalCountId") + ", "
         + sDbFormat("StockLocationId") + ", "
         + sDbFormat("CountById") + ", "
         + sDbFormat("PhysicalCountName") + ", "
         + sDbFormat("PhysicalCountDate") + ", "
         + sDbFormat("StockLocation") + ", "
         + sDbFormat("PartNumber") + ", "
         + sDbFormat("PartDescription") + ", "
         + sDbFormat("UnitOfMeasure") + ", "
         + sDbFormat("StockStatus") + ", "
         + sDbFormat("StockQty") + ", "
         + sDbFormat("StockValue") + ", "
         + sDbFormat("CountQty") + ", "
         + sDbFormat("ZeroEntered") + ", "
         + sDbFormat("CountedBy") + ", "
         + sDbFormat("CountTs") + ", "
         + sDbFormat("AddIn") + ", "
         + sDbFormat("VarQty") + ", "
         + sDbFormat("VarValue") + ", "
         + sDbFormat("MarkAsCounted") + ", "
         + sDbFormat("ProductActHeaderId") + ", "
         + sDbFormat("ProductActDetailId") + ", "
         + sDbFormat("Adjusted");
      }

      private string InsertFields()
      {
         return ""
         + "ProductId, "
         + "UomId, "
         + "PhysicalCountId, "
         + "StockLocationId, "
         + "CountById, "
         + "PhysicalCountName, "
         + "PhysicalCountDate, "
         + "StockLocation, "
         + "PartNumber, "
         + "PartDescription, "
         + "UnitOfMeasure, "
         + "StockStatus, "
         + "StockQty, "
         + "StockValue, "
         + "CountQty, "
         + "ZeroEntered, "
         + "CountedBy, "
         + "CountTs, "
         + "AddIn, "
         + "VarQty, "
         + "VarValue, "
         + "MarkAsCounted, "
         + "ProductActHeaderId, "
         + "ProductActDetailId, "
         + "Adjusted";
      }

      /// <summary>
      /// Column list for every SELECT; ItemSet reads each column by name, so removing one here
      /// makes ItemSet throw. ColumnHeading also derives its headings from this list.
      /// </summary>
      private string LoadFields()
      {
         return ""
         + "InventoryCountId, "
         + "ProductId, "
         + "UomId, "
         + "PhysicalCountId, "
         + "StockLocationId, "
         + "CountById, "
         + "PhysicalCountName, "
         + "PhysicalCountDate, "
         + "StockLocation, "
         + "PartNumber, "
         + "PartDescription, "
         + "UnitOfMeasure, "
         + "StockStatus, "
         + "StockQty, "
         + "StockValue, "
         + "CountQty, "
         + "ZeroEntered, "
         + "CountedBy, "
         + "CountTs, "
         + "AddIn, "
         + "VarQty, "
         + "VarValue, "
         + "MarkAsCounted, "
         + "ProductActHeaderId, "
         + "ProductActDetailId, "
         + "Adjusted";
      }

      /// <summary>
      /// Runs the commit procedure with the quoted id, the values from InsertValues, the audit
      /// level, an empty string and the user id, as in "exec zsp_InventoryCountCommit '&lt;id&gt;',
      /// &lt;values&gt;, 2, '', 5". When the procedure returns a row, its first column is read as a
      /// Guid and becomes the record's id, which is how a new record gets its key.
      /// </summary>
      private void CommitBase()
      {         
         if (BOGlobals.conn == null)
         {
            BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
            BOGlobals.conn.Open();
         }
         string sCommand = string.Format("exec zsp_InventoryCountCommit '{0}', {1}, {2}, '', {3}", mtProps.InventoryCountId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString());
         SqlCommand SqlCmd;
         if (!BOGlobals.gbInTransaction)
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn);
         }
         else
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
         }
         // The reader is disposed before the connection may be closed; a SqlConnection cannot run
         // another command while a reader on it is open.
         using (SqlDataReader dataReader = SqlCmd.ExecuteReader())
         {
            if (dataReader.Read())
            {
               mtProps.InventoryCountId = dataReader.GetGuid(0);
            }
         }
         if (!BOGlobals.gbInTransaction)
         {
            BOGlobals.conn.Close();
            BOGlobals.conn = null;
         }
      }

      /// <summary>
      /// Does nothing when there is no current row. The argument order differs from commit: the
      /// user id comes before the empty string, and the hard-delete flag is last.
      /// </summary>
      private void DeleteBase(bool bHardDelete = true)
      {
         if (iRowPointer == -1)
         {
            return;
         }
         string sCommand;
         // The procedure receives the flag as the number 1 or 0.
         string sHard = (bHardDelete)?"1":"0";
         if (BOGlobals.conn == null)
         {
            BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
            BOGlobals.conn.Open();
         }
         sCommand = string.Format("exec zsp_InventoryCountDelete '{0}', {1}, {2}, {3}, '', {4}", mtProps.InventoryCountId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sHard);
         SqlCommand SqlCmd;
         if (!BOGlobals.gbInTransaction)
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn);
         }
         else
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
         }
         SqlCmd.ExecuteNonQuery();
         if (!BOGlobals.gbInTransaction)
         {
            BOGlobals.conn.Close();
            BOGlobals.conn = null;
         }
      }

      /// <summary>
      /// Uses the same delete procedure, but sends sCriteria as a quoted string with its quotes
      /// doubled, so the procedure receives the WHERE text as a value. The current record's values
      /// are still sent with it.
      /// </summary>
      private void CriteriaDeleteBase(string sCriteria, bool bHardDelete = true)
      {
         string sCommand;
         string sHard = (bHardDelete) ? "1" : "0";
         if (BOGlobals.conn == null)
         {
            BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
            BOGlobals.conn.Open();
         }
         sCommand = string.Format("exec zsp_InventoryCountDelete '{0}', {1}, {2}, {3}, '{4}', {5}", mtProps.InventoryCountId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sCriteria.Replace("'", "''"), sHard);
         SqlCommand SqlCmd;
         if (!BOGlobals.gbInTransaction)
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn);
         }
         else
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
         }
         SqlCmd.ExecuteNonQuery();
         if (!BOGlobals.gbInTransaction)
         {
            BOGlobals.conn.Close();
            BOGlobals.conn = null;
         }
      }

      /// <summary>
      /// Snapshots the current values and starts recording which columns the property setters
      /// change.
      /// </summary>
      public void MassEditStart()
      {
         mtSave = mtProps;
         mbEdit = true;
         msMassUpdateList = "|";
         mbMassEditMode = true;
      }

      /// <summary>
      /// Restores the snapshot, so the values set for the mass update do not stay on the current
      /// record, and clears the recorded column list.
      /// </summary>
      public void MassEditEnd()
      {
         mtProps = mtSave;
         mbEdit = false;
         msMassUpdateList = "";
         mbMassEditMode = false;
      }

      /// <summary>
      /// Adds each column once. Setting CountQty twice and then StockStatus gives
      /// "|CountQty|StockStatus|".
      /// </summary>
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
      /// Sends every recorded column's formatted value and NULL for each column not set, then the
      /// audit level, the quoted criteria and the user id. It must be called before MassEditEnd,
      /// because MassEditEnd empties the list and every column would then go as NULL. A recorded
      /// ProductAct id of 0 still goes as Null through sDbFormat.
      /// </summary>
      public void MassEditCommit(string sCriteria)
      {

         string sCommand = "exec zsp_InventoryCountCommit ";
         // InventoryCountId leads the list here as well, but it is NULL unless it was set during
         // the mass edit.
         sCommand += msMassUpdateList.Contains("|InventoryCountId|") ? sDbFormat("InventoryCountId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|ProductId|") ? sDbFormat("ProductId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|UomId|") ? sDbFormat("UomId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|PhysicalCountId|") ? sDbFormat("PhysicalCountId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|StockLocationId|") ? sDbFormat("StockLocationId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|CountById|") ? sDbFormat("CountById") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|PhysicalCountName|") ? sDbFormat("PhysicalCountName") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|PhysicalCountDate|") ? sDbFormat("PhysicalCountDate") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|StockLocation|") ? sDbFormat("StockLocation") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|PartNumber|") ? sDbFormat("PartNumber") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|PartDescription|") ? sDbFormat("PartDescription") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|UnitOfMeasure|") ? sDbFormat("UnitOfMeasure") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|StockStatus|") ? sDbFormat("StockStatus") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|StockQty|") ? sDbFormat("StockQty") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|StockValue|") ? sDbFormat("StockValue") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|CountQty|") ? sDbFormat("CountQty") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|ZeroEntered|") ? sDbFormat("ZeroEntered") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|CountedBy|") ? sDbFormat("CountedBy") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|CountTs|") ? sDbFormat("CountTs") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|AddIn|") ? sDbFormat("AddIn") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|VarQty|") ? sDbFormat("VarQty") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|VarValue|") ? sDbFormat("VarValue") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|MarkAsCounted|") ? sDbFormat("MarkAsCounted") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|ProductActHeaderId|") ? sDbFormat("ProductActHeaderId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|ProductActDetailId|") ? sDbFormat("ProductActDetailId") + ", " : "NULL, ";
         sCommand += msMassUpdateList.Contains("|Adjusted|") ? sDbFormat("Adjusted") + ", " : "NULL, ";
         // Quotes in the criteria are doubled because the criteria travel as a quoted string
         // argument.
         sCommand += miAuditLevel.ToString() + ", '" + sCriteria.Replace("'", "''") + "', " + mlUID.ToString();
                  
         if (BOGlobals.conn == null)
         {
            BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
            BOGlobals.conn.Open();
         }
         SqlCommand SqlCmd;
         if (!BOGlobals.gbInTransaction)
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn);
         }
         else
         {
            SqlCmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
         }
         SqlCmd.ExecuteNonQuery();
         if (!BOGlobals.gbInTransaction)
         {
            BOGlobals.conn.Close();
            BOGlobals.conn = null;
         }
      }

      /// <summary>
      /// Opens one connection and transaction that all instances share until CommitTrans or
      /// RollbackTrans. A second call while a transaction is active does nothing, so transactions
      /// do not nest.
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
      /// Does nothing outside a transaction. Afterwards the shared connection is closed and
      /// cleared, so the next call opens a new one in non-transactional mode.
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

      /// <summary>
      /// Mirrors CommitTrans but discards the work; loads and writes made through the shared
      /// transaction are undone together.
      /// </summary>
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
      /// Reads the zzInventoryCount log under the alias InventoryCount, so LoadFields and ItemSet
      /// read it exactly like the live table. It selects rows whose zzAction is 'D' and whose zzTs
      /// lies strictly between dFrom and dTo, formatted to the millisecond, in zzTs order. A row
      /// logged exactly at either bound is excluded.
      /// </summary>
      private void LoadDeletesBase(DateTime dFrom, DateTime dTo)
      {

         if (BOGlobals.conn == null)
         {
            BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
            BOGlobals.conn.Open();
         }
         SqlDataAdapter dataAdapter;
         if (!BOGlobals.gbInTransaction)
         {
            dataAdapter = new SqlDataAdapter("SELECT " + LoadFields() + " FROM zzInventoryCount InventoryCount WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn);
         }
         else
         {
            dataAdapter = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM zzInventoryCount InventoryCount WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn, BOGlobals.trans));
         }
         
         ds = new DataSet();
         dataAdapter.Fill(ds, "InventoryCount");
         iRowCount = ds.Tables["InventoryCount"].Rows.Count;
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
         mlValidationCode = enumInventoryCount_ERRORCODES.INVENTORYCOUNT_OKAY;
         if (!BOGlobals.gbInTransaction)
         {
            BOGlobals.conn.Close();
            BOGlobals.conn = null;
         }
      }

      /// <summary>
      /// Selects live rows whose ids have an 'I' or 'U' log entry strictly inside the range.
      /// Because IN matches each id once, a record changed several times appears once with its
      /// current values. Records deleted since then are no longer in InventoryCount and so do not
      /// appear.
      /// </summary>
      private void LoadInsertsUpdatesBase(DateTime dFrom, DateTime dTo)
      {  
         LoadBase("InventoryCountId IN (SELECT InventoryCountId FROM zzInventoryCount WHERE zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzAction IN ('I','U'))");
      }

      /// <summary>
      /// Returns the delete command text without running it, with the hard-delete flag fixed at 0.
      /// string.Format renders the Guid in its standard hyphenated form.
      /// </summary>
      public string GetDeleteCommand()
      {
         return string.Format("EXEC zsp_InventoryCountDelete '{0}', {1}, {2}, {3},'',0", mtProps.InventoryCountId, InsertValues(), miAuditLevel, mlUID);
      }

      /// <summary>
      /// Returns the same command text that CommitBase runs, without executing it, so a caller can
      /// run it later or elsewhere.
      /// </summary>
      public string GetCommitCommand()
      {
         return string.Format("EXEC zsp_InventoryCountCommit '{0}', {1}, {2}, '', {3}", mtProps.InventoryCountId, InsertValues(), miAuditLevel, mlUID);
      }

      public int ListCount() { return iRowCount; }

      /// <summary>
      /// With bGlobal set, the value also becomes the default that the constructor gives to objects
      /// created afterwards.
      /// </summary>
      public void SetUserID(int lUID, bool bGlobal = false) { 
         mlUID = lUID;
         if (bGlobal)
         {
            BOGlobals.glUID = lUID;
         }
      }

      public int UserID { get { return mlUID; } }
      public int GlobalUserID { get { return BOGlobals.glUID; } }

      /// <summary>
      /// Turns the SELECT column list into tab-separated headings, such as
      /// "InventoryCountId\tProductId\t...".
      /// </summary>
      public string ColumnHeading() { return LoadFields().Replace(", ", "\t"); }
      /// <summary>
      /// The replacements run in order. Line breaks become "&lt;LF&gt;", tabs are removed, quotes
      /// are removed, and only then does "{tab}" become a tab, so the only tabs in the result come
      /// from "{tab}" markers. Removing quotes also drops doubled ones, so the value 'O''Ring'
      /// shows as ORing.
      /// </summary>
      public string ColumnList() { return ((mtProps.InventoryCountId.ToString() + "{tab}" + BOGlobals.TabValues(InsertValues())).Replace("\r\n", "<LF>")).Replace("\t", "").Replace("'", "").Replace("{tab}", "\t"); }

      public void UiToObj(string asName, string asValue, bool bMassUpdateMode = false) { }
      public void Initialize() { }

      /// <summary>
      /// Both flags read shared state, so they reflect a BeginTrans or CommitTrans made by any
      /// instance.
      /// </summary>
      public bool bInTransaction { get { return BOGlobals.gbInTransaction; } }
      public bool bTransactionError { get { return BOGlobals.gbTransactionError; } }

   }
}
