/*
 * Presents the Product table as a one-row-at-a-time cursor. A load method fills a DataSet table
 * named Product, and a row pointer picks the current row. ItemSet copies that row into mtProps,
 * which every property reads and writes. Writes go the other way: sDbFormat turns each mtProps
 * value into a SQL literal, and InsertValues joins them for the commit and delete stored
 * procedures. Every database call shares the static connection, transaction and flags in
 * BOGlobals: outside a transaction each call opens and closes its own connection, while after
 * BeginTrans all calls reuse the open connection and enlist in the shared transaction. Mass
 * editing records which properties were set, so only those columns reach the commit procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
  public class cProduct
  {
    /// <summary>
    /// Values of the current row. ItemSet and BlankBase fill it, the properties read and write it,
    /// and sDbFormat reads it to build every SQL statement, so it is the single source for both
    /// display and saving.
    /// </summary>
    cProductStruct mtProps;
    /// <summary>
    /// Snapshot taken by Edit and MassEditStart. Undo and MassEditEnd restore mtProps from it and
    /// bDirty compares against it. Loads do not refresh it, so it only means something after one of
    /// those two calls.
    /// </summary>
    cProductStruct mtSave;
    /// <summary>
    /// Index of the current row in ds; -1 means no current row. Valid rows are 0 to iRowCount - 1.
    /// MoveNext and MoveToSlot can also leave it at iRowCount, which EOF treats as past the end.
    /// </summary>
    int iRowPointer;
    int iRowCount;

    /// <summary>
    /// Passed as an argument to every commit and delete procedure call; the constructor and Login
    /// both reset it to 2.
    /// </summary>
    int miAuditLevel;
    enumProduct_ERRORCODES mlValidationCode;
    string msValidationErrorText;

    /// <summary>
    /// Pipe-delimited names of properties set during mass edit. MassEditStart sets it to "|";
    /// setting NSN then Description makes it "|NSN|Description|". The pipe on both sides of each
    /// name lets MassEditCommit test for a column without matching part of a longer name.
    /// </summary>
    string msMassUpdateList;
    bool mbMassEditMode;

    /// <summary>
    /// User id sent as the last argument to the commit and delete procedures. It is copied from
    /// BOGlobals.glUID when the object is built, so a later change to the global does not reach
    /// existing objects unless SetUserID is called.
    /// </summary>
    int mlUID;
    /// <summary>
    /// True after Edit or MassEditStart; Undo only restores when it is set. Loads and MassEditEnd
    /// clear it.
    /// </summary>
    bool mbEdit;
    /// <summary>
    /// Result of the most recent load. Each load replaces it, and ItemSet reads rows from its
    /// "Product" table.
    /// </summary>
    DataSet ds;

    public void Blank()
    {
      BlankBase();
    }
    /// <summary>
    /// sCriteria is the body of a WHERE clause inserted into the SELECT as written, so it must be
    /// valid SQL against the Product table; an empty string loads without a WHERE. lTop of 0 means
    /// no row limit.
    /// </summary>
    public void Load(string sCriteria, int lTop=0)
    {
      LoadBase( sCriteria,lTop);
    }
    /// <summary>
    /// Linear scan from the first row, comparing trimmed codes with a case-sensitive ordinal match.
    /// On a match it returns with that row current and in mtProps. With no match the pointer ends
    /// at iRowCount, so EOF is true and mtProps still holds the last row scanned. With an empty
    /// list ItemSet is never called and mtProps is unchanged. Callers must test EOF rather than the
    /// properties.
    /// </summary>
    public void Find(string code)
    {
      MoveFirst();
      while(EOF()==false)
      {
        ItemSet();
        if (ProductCode.Trim() == code.Trim())
          return;
        MoveNext();
      }
    }
    /// <summary>
    /// Sends the whole current mtProps to zsp_ProductCommit. For a new record (ProductId 0) the id
    /// returned by the procedure is written back into mtProps.
    /// </summary>
    public void Commit()
    {
      CommitBase();
    }
    /// <summary>
    /// Deletes the current row by calling zsp_ProductDelete. bHardDelete is sent as 1 or 0; with no
    /// current row (pointer -1) nothing is sent.
    /// </summary>
    public  void Delete( bool bHardDelete = true)
    {
      DeleteBase(bHardDelete);
    }
    /// <summary>
    /// Passes sCriteria to zsp_ProductDelete as a quoted string argument, together with the current
    /// mtProps values and the hard-delete flag as 1 or 0.
    /// </summary>
    public void CriteriaDelete( string  sCriteria, bool bHardDelete = true)
    {
      CriteriaDeleteBase( sCriteria,bHardDelete);
    }
    public bool bValid( string sNewLine = "\r\n")
    {
      return true;
    }

    /// <summary>
    /// Loads deleted rows recorded in zzProduct between the two times, replacing the current list
    /// the same way Load does.
    /// </summary>
    public void LoadDeletes(DateTime dFrom, DateTime dTo)
    {
      LoadDeletesBase(dFrom, dTo);
    }
    /// <summary>
    /// Loads current Product rows whose ids were inserted or updated between the two times
    /// according to zzProduct.
    /// </summary>
    public void LoadInsertsUpdates(DateTime dFrom, DateTime dTo)
    {
      LoadInsertsUpdatesBase(dFrom, dTo);
    }


    /// <summary>
    /// Starts with no current row. mtProps is not filled here, so call Load or Blank before reading
    /// properties.
    /// </summary>
    public cProduct()
    {
      iRowPointer = -1;
      iRowCount = 0;

      miAuditLevel = 2;
      mlValidationCode = enumProduct_ERRORCODES.PRODUCT_OKAY;
      msValidationErrorText = "";

      msMassUpdateList = "";
      mbMassEditMode = false;

      mlUID = BOGlobals.glUID;
    }
    /// <summary>
    /// Stores the credentials that every later connection is built from, and opens no connection.
    /// Setting conn and trans to null and clearing both flags makes the next database call open a
    /// fresh connection. Because BOGlobals is static, this changes the state seen by every object
    /// that uses it.
    /// </summary>
    public void Login( string sServer, string sDatabase, string sUser, string sPassword)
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
    /// Runs the SELECT, replaces ds, positions on the first row and fills mtProps from it. A load
    /// always leaves mbEdit false and the error code at PRODUCT_OKAY.
    /// </summary>
    private void LoadBase( string sCriteria, int lTop = 0)
    {
      SqlDataAdapter da;

      // Opens a connection only when none is shared. Inside a transaction BeginTrans has already
      // opened one, so this branch is skipped and the transaction's connection is used.
      if (BOGlobals.conn == null)
      {
        BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
        BOGlobals.conn.Open();
      }
      // Picks one of four SELECT shapes from whether a criteria string and a row limit were given,
      // and enlists the command in BOGlobals.trans when a transaction is open. For example, lTop
      // 10 with criteria "Discontinued = 'Y'" gives "SELECT TOP 10 ProductId, ProductCode, ...
      // FROM Product WHERE Discontinued = 'Y'".
      if (BOGlobals.gbInTransaction == false)
        if (sCriteria == "")
          if (lTop == 0)
            da = new SqlDataAdapter("SELECT " + LoadFields() + " FROM Product", BOGlobals.conn);
          else
            da = new SqlDataAdapter("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM Product", BOGlobals.conn);
        else
          if (lTop == 0)
          da = new SqlDataAdapter("SELECT " + LoadFields() + " FROM Product WHERE " + sCriteria, BOGlobals.conn);
        else
          da = new SqlDataAdapter("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM Product WHERE " + sCriteria, BOGlobals.conn);
      else
        if (sCriteria == "")
        if (lTop == 0)
          da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM Product", BOGlobals.conn, BOGlobals.trans));
        else
          da = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM Product", BOGlobals.conn, BOGlobals.trans));
      else
        if (lTop == 0)
          da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM Product WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
        else
          da = new SqlDataAdapter(new SqlCommand("SELECT TOP " + lTop.ToString() + " " + LoadFields() + " FROM Product WHERE " + sCriteria, BOGlobals.conn, BOGlobals.trans));
      // The table is named "Product" because ItemSet, EOF counting and every row lookup index
      // ds.Tables by that name.
      ds = new DataSet();
      da.Fill(ds, "Product");

      // With rows, the pointer goes to 0 and ItemSet copies row 0. With none, the pointer goes to
      // -1 and ItemSet blanks mtProps, so properties never keep values from an earlier load.
      iRowCount = ds.Tables["Product"].Rows.Count;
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
      mlValidationCode = enumProduct_ERRORCODES.PRODUCT_OKAY;

      // Closes and forgets the connection only outside a transaction. Inside one, the connection
      // must stay open for later commands and for CommitTrans or RollbackTrans.
      if (BOGlobals.gbInTransaction == false)
      {
        BOGlobals.conn.Close();
        BOGlobals.conn = null;
      }
    }
    /// <summary>
    /// Copies the row at iRowPointer into mtProps, or blanks mtProps when the pointer is -1 or past
    /// the end. Navigation methods only move the pointer, so callers must call this afterwards to
    /// see the new row's values. A database NULL has an empty text form, so it becomes 0, "" or
    /// 1900/01/01, the same defaults BlankBase uses.
    /// </summary>
    public void ItemSet()
    {
      if ((iRowPointer == -1) || (iRowPointer > iRowCount - 1)) { Blank(); return; }

      // The cast unboxes the column value, which only works when the column's type is exactly int;
      // a bigint or smallint column throws InvalidCastException. A NULL ProductCategoryId becomes
      // 0 here, and sDbFormat turns 0 back into Null on save.
      mtProps.ProductId = (ds.Tables["Product"].Rows[iRowPointer]["ProductId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["ProductId"]);
      mtProps.ProductCode = ds.Tables["Product"].Rows[iRowPointer]["ProductCode"].ToString();
      mtProps.NSN = ds.Tables["Product"].Rows[iRowPointer]["NSN"].ToString();
      mtProps.Description = ds.Tables["Product"].Rows[iRowPointer]["Description"].ToString();
      mtProps.ProductCategoryId = (ds.Tables["Product"].Rows[iRowPointer]["ProductCategoryId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["ProductCategoryId"]);
      // Decimal columns are unboxed as decimal, so each must come back from SQL Server as decimal,
      // numeric or money; a float column throws InvalidCastException.
      mtProps.LowOrderPoint = (ds.Tables["Product"].Rows[iRowPointer]["LowOrderPoint"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["LowOrderPoint"]);
      mtProps.HighOrderPoint = (ds.Tables["Product"].Rows[iRowPointer]["HighOrderPoint"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["HighOrderPoint"]);
      mtProps.ChargePST = ds.Tables["Product"].Rows[iRowPointer]["ChargePST"].ToString();
      mtProps.ChargeGST = ds.Tables["Product"].Rows[iRowPointer]["ChargeGST"].ToString();
      mtProps.UomId = (ds.Tables["Product"].Rows[iRowPointer]["UomId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["UomId"]);
      mtProps.HasSerialNo = ds.Tables["Product"].Rows[iRowPointer]["HasSerialNo"].ToString();
      mtProps.ReceiveSerial = ds.Tables["Product"].Rows[iRowPointer]["ReceiveSerial"].ToString();
      mtProps.ShipSerial = ds.Tables["Product"].Rows[iRowPointer]["ShipSerial"].ToString();
      mtProps.AllowFractional = ds.Tables["Product"].Rows[iRowPointer]["AllowFractional"].ToString();
      mtProps.Discontinued = ds.Tables["Product"].Rows[iRowPointer]["Discontinued"].ToString();
      mtProps.IsAssembled = ds.Tables["Product"].Rows[iRowPointer]["IsAssembled"].ToString();
      mtProps.IsStocked = ds.Tables["Product"].Rows[iRowPointer]["IsStocked"].ToString();
      mtProps.IsConsignment = ds.Tables["Product"].Rows[iRowPointer]["IsConsignment"].ToString();
      mtProps.Contamination = ds.Tables["Product"].Rows[iRowPointer]["Contamination"].ToString();
      // CureDate is read as text through ToString and saved as a quoted string, unlike FeatureFrom
      // and FeatureTo, which are held as DateTime.
      mtProps.CureDate = ds.Tables["Product"].Rows[iRowPointer]["CureDate"].ToString();
      mtProps.LotNumber = ds.Tables["Product"].Rows[iRowPointer]["LotNumber"].ToString();
      mtProps.QAIncoming = ds.Tables["Product"].Rows[iRowPointer]["QAIncoming"].ToString();
      mtProps.Exchange = ds.Tables["Product"].Rows[iRowPointer]["Exchange"].ToString();
      mtProps.Repair = ds.Tables["Product"].Rows[iRowPointer]["Repair"].ToString();
      mtProps.TariffCode = ds.Tables["Product"].Rows[iRowPointer]["TariffCode"].ToString();
      mtProps.CountryOfOriginId = (ds.Tables["Product"].Rows[iRowPointer]["CountryOfOriginId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["CountryOfOriginId"]);
      mtProps.ProductDistributionId = (ds.Tables["Product"].Rows[iRowPointer]["ProductDistributionId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["ProductDistributionId"]);
      mtProps.VendorOrderMessage = ds.Tables["Product"].Rows[iRowPointer]["VendorOrderMessage"].ToString();
      mtProps.CustomerOrderMessage = ds.Tables["Product"].Rows[iRowPointer]["CustomerOrderMessage"].ToString();
      mtProps.MinOrderFromCustomer = (ds.Tables["Product"].Rows[iRowPointer]["MinOrderFromCustomer"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["MinOrderFromCustomer"]);
      mtProps.MinOrderToVendor = (ds.Tables["Product"].Rows[iRowPointer]["MinOrderToVendor"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["MinOrderToVendor"]);
      mtProps.CustomerLeadTimeId = (ds.Tables["Product"].Rows[iRowPointer]["CustomerLeadTimeId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["CustomerLeadTimeId"]);
      mtProps.VendorLeadTimeId = (ds.Tables["Product"].Rows[iRowPointer]["VendorLeadTimeId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["VendorLeadTimeId"]);
      mtProps.CurrencyId = (ds.Tables["Product"].Rows[iRowPointer]["CurrencyId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["CurrencyId"]);
      mtProps.CostingMethod = ds.Tables["Product"].Rows[iRowPointer]["CostingMethod"].ToString();
      mtProps.TotalWeight = (ds.Tables["Product"].Rows[iRowPointer]["TotalWeight"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["TotalWeight"]);
      mtProps.WeightUnits = ds.Tables["Product"].Rows[iRowPointer]["WeightUnits"].ToString();
      mtProps.DimLength = (ds.Tables["Product"].Rows[iRowPointer]["DimLength"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["DimLength"]);
      mtProps.DimWidth = (ds.Tables["Product"].Rows[iRowPointer]["DimWidth"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["DimWidth"]);
      mtProps.DimHeight = (ds.Tables["Product"].Rows[iRowPointer]["DimHeight"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["DimHeight"]);
      mtProps.DimUnits = ds.Tables["Product"].Rows[iRowPointer]["DimUnits"].ToString();
      mtProps.ItemType = ds.Tables["Product"].Rows[iRowPointer]["ItemType"].ToString();
      mtProps.StockroomId = (ds.Tables["Product"].Rows[iRowPointer]["StockroomId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["StockroomId"]);
      mtProps.StockroomBinId = (ds.Tables["Product"].Rows[iRowPointer]["StockroomBinId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["StockroomBinId"]);
      mtProps.PickLead = (ds.Tables["Product"].Rows[iRowPointer]["PickLead"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["PickLead"]);
      mtProps.PickLeadOffset = ds.Tables["Product"].Rows[iRowPointer]["PickLeadOffset"].ToString();
      mtProps.DeletedFlag = ds.Tables["Product"].Rows[iRowPointer]["DeletedFlag"].ToString();
      mtProps.MaxRepairCost = (ds.Tables["Product"].Rows[iRowPointer]["MaxRepairCost"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["MaxRepairCost"]);
      mtProps.RepairEstRequired = ds.Tables["Product"].Rows[iRowPointer]["RepairEstRequired"].ToString();
      mtProps.SubRepair = ds.Tables["Product"].Rows[iRowPointer]["SubRepair"].ToString();
      mtProps.PublishToWeb = ds.Tables["Product"].Rows[iRowPointer]["PublishToWeb"].ToString();
      mtProps.Featured = ds.Tables["Product"].Rows[iRowPointer]["Featured"].ToString();
      // 1900/01/01 marks a missing date. sDbFormat compares against the same value and writes
      // Null, so an empty date survives a load and save unchanged.
      mtProps.FeatureFrom = (ds.Tables["Product"].Rows[iRowPointer]["FeatureFrom"].ToString() == "" ? DateTime.Parse("1900/01/01") : (DateTime)ds.Tables["Product"].Rows[iRowPointer]["FeatureFrom"]);
      mtProps.FeatureTo = (ds.Tables["Product"].Rows[iRowPointer]["FeatureTo"].ToString() == "" ? DateTime.Parse("1900/01/01") : (DateTime)ds.Tables["Product"].Rows[iRowPointer]["FeatureTo"]);
      mtProps.AvgRating = (ds.Tables["Product"].Rows[iRowPointer]["AvgRating"].ToString() == "" ? 0 : (decimal)ds.Tables["Product"].Rows[iRowPointer]["AvgRating"]);
      mtProps.AlwaysInStock = ds.Tables["Product"].Rows[iRowPointer]["AlwaysInStock"].ToString();
      mtProps.IsCalibrated = ds.Tables["Product"].Rows[iRowPointer]["IsCalibrated"].ToString();
      mtProps.CalibrationInterval = (ds.Tables["Product"].Rows[iRowPointer]["CalibrationInterval"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["CalibrationInterval"]);
      mtProps.CalibrationId = (ds.Tables["Product"].Rows[iRowPointer]["CalibrationId"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["CalibrationId"]);
      mtProps.PMTotalTA = (ds.Tables["Product"].Rows[iRowPointer]["PMTotalTA"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["PMTotalTA"]);
      mtProps.PMInhouseTA = (ds.Tables["Product"].Rows[iRowPointer]["PMInhouseTA"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["PMInhouseTA"]);
      mtProps.PMSubTA = (ds.Tables["Product"].Rows[iRowPointer]["PMSubTA"].ToString() == "" ? 0 : (int)ds.Tables["Product"].Rows[iRowPointer]["PMSubTA"]);
      mtProps.PMExpectedRec = ds.Tables["Product"].Rows[iRowPointer]["PMExpectedRec"].ToString();
    }
    /// <summary>
    /// Sets every field to the defaults ItemSet uses for NULL columns, so a blank record saves with
    /// the same Null or default values as an empty loaded row. ProductId 0 makes bNew true.
    /// </summary>
    private void BlankBase()
    {

      mtProps.ProductId = 0;
      mtProps.ProductCode = "";
      mtProps.NSN = "";
      mtProps.Description = "";
      mtProps.ProductCategoryId = 0;
      mtProps.LowOrderPoint = 0;
      mtProps.HighOrderPoint = 0;
      mtProps.ChargePST = "";
      mtProps.ChargeGST = "";
      mtProps.UomId = 0;
      mtProps.HasSerialNo = "";
      mtProps.ReceiveSerial = "";
      mtProps.ShipSerial = "";
      mtProps.AllowFractional = "";
      mtProps.Discontinued = "";
      mtProps.IsAssembled = "";
      mtProps.IsStocked = "";
      mtProps.IsConsignment = "";
      mtProps.Contamination = "";
      mtProps.CureDate = "";
      mtProps.LotNumber = "";
      mtProps.QAIncoming = "";
      mtProps.Exchange = "";
      mtProps.Repair = "";
      mtProps.TariffCode = "";
      mtProps.CountryOfOriginId = 0;
      mtProps.ProductDistributionId = 0;
      mtProps.VendorOrderMessage = "";
      mtProps.CustomerOrderMessage = "";
      mtProps.MinOrderFromCustomer = 0;
      mtProps.MinOrderToVendor = 0;
      mtProps.CustomerLeadTimeId = 0;
      mtProps.VendorLeadTimeId = 0;
      mtProps.CurrencyId = 0;
      mtProps.CostingMethod = "";
      mtProps.TotalWeight = 0;
      mtProps.WeightUnits = "";
      mtProps.DimLength = 0;
      mtProps.DimWidth = 0;
      mtProps.DimHeight = 0;
      mtProps.DimUnits = "";
      mtProps.ItemType = "";
      mtProps.StockroomId = 0;
      mtProps.StockroomBinId = 0;
      mtProps.PickLead = 0;
      mtProps.PickLeadOffset = "";
      mtProps.DeletedFlag = "";
      mtProps.MaxRepairCost = 0;
      mtProps.RepairEstRequired = "";
      mtProps.SubRepair = "";
      mtProps.PublishToWeb = "";
      mtProps.Featured = "";
      mtProps.FeatureFrom = DateTime.Parse("1900/01/01");
      mtProps.FeatureTo = DateTime.Parse("1900/01/01");
      mtProps.AvgRating = 0;
      mtProps.AlwaysInStock = "";
      mtProps.IsCalibrated = "";
      mtProps.CalibrationInterval = 0;
      mtProps.CalibrationId = 0;
      mtProps.PMTotalTA = 0;
      mtProps.PMInhouseTA = 0;
      mtProps.PMSubTA = 0;
      mtProps.PMExpectedRec = "";
      
    }


    /// <summary>
    /// True when there is no current row: before the first row (-1), on an empty list, or after
    /// MoveNext has stepped past the last row.
    /// </summary>
    public bool EOF()
    {
      if ((iRowPointer == -1) || (iRowPointer > iRowCount - 1))
        return true;
      else
        return false;
    }
    /// <summary>
    /// Does nothing when already at EOF. From the last row (index iRowCount - 1) it moves to
    /// iRowCount, which makes EOF true. mtProps is not refreshed; call ItemSet to read the new row.
    /// </summary>
    public void MoveNext()
    {
      if( iRowPointer == -1 || iRowPointer > iRowCount-1)
        return;
      iRowPointer++;
    }
    /// <summary>
    /// Each setter stores into mtProps and calls MassEditRecord, which only records the column name
    /// while mass edit is on. ProductId decides bNew and is the first argument of every commit and
    /// delete call.
    /// </summary>
    public int ProductId
    {
      set
      {
        mtProps.ProductId = value;
        MassEditRecord("ProductId");
      }
      get {return mtProps.ProductId;}
    }
    /// <summary>
    /// Find compares against this value after trimming. sDbFormat trims it and always quotes it, so
    /// an empty code is saved as '' rather than Null.
    /// </summary>
    public string ProductCode
    {
      set
      {
        mtProps.ProductCode = value;
        MassEditRecord("ProductCode");
      }
      get {return mtProps.ProductCode;}
    }
    public string NSN
    {
      set
      {
        mtProps.NSN = value;
        MassEditRecord("NSN");
      }
      get {return mtProps.NSN;}
    }
    public string Description
    {
      set
      {
        mtProps.Description = value;
        MassEditRecord("Description");
      }
      get {return mtProps.Description;}
    }
    public int ProductCategoryId
    {
      set
      {
        mtProps.ProductCategoryId = value;
        MassEditRecord("ProductCategoryId");
      }
      get {return mtProps.ProductCategoryId;}
    }
    public decimal LowOrderPoint
    {
      set
      {
        mtProps.LowOrderPoint = value;
        MassEditRecord("LowOrderPoint");
      }
      get {return mtProps.LowOrderPoint;}
    }
    public decimal HighOrderPoint
    {
      set
      {
        mtProps.HighOrderPoint = value;
        MassEditRecord("HighOrderPoint");
      }
      get {return mtProps.HighOrderPoint;}
    }
    public string ChargePST
    {
      set
      {
        mtProps.ChargePST = value;
        MassEditRecord("ChargePST");
      }
      get {return mtProps.ChargePST;}
    }
    public string ChargeGST
    {
      set
      {
        mtProps.ChargeGST = value;
        MassEditRecord("ChargeGST");
      }
      get {return mtProps.ChargeGST;}
    }
    public int UomId
    {
      set
      {
        mtProps.UomId = value;
        MassEditRecord("UomId");
      }
      get {return mtProps.UomId;}
    }
    public string HasSerialNo
    {
      set
      {
        mtProps.HasSerialNo = value;
        MassEditRecord("HasSerialNo");
      }
      get {return mtProps.HasSerialNo;}
    }
    public string ReceiveSerial
    {
      set
      {
        mtProps.ReceiveSerial = value;
        MassEditRecord("ReceiveSerial");
      }
      get {return mtProps.ReceiveSerial;}
    }
    public string ShipSerial
    {
      set
      {
        mtProps.ShipSerial = value;
        MassEditRecord("ShipSerial");
      }
      get {return mtProps.ShipSerial;}
    }
    public string AllowFractional
    {
      set
      {
        mtProps.AllowFractional = value;
        MassEditRecord("AllowFractional");
      }
      get {return mtProps.AllowFractional;}
    }
    public string Discontinued
    {
      set
      {
        mtProps.Discontinued = value;
        MassEditRecord("Discontinued");
      }
      get {return mtProps.Discontinued;}
    }
    public string IsAssembled
    {
      set
      {
        mtProps.IsAssembled = value;
        MassEditRecord("IsAssembled");
      }
      get {return mtProps.IsAssembled;}
    }
    public string IsStocked
    {
      set
      {
        mtProps.IsStocked = value;
        MassEditRecord("IsStocked");
      }
      get {return mtProps.IsStocked;}
    }
    public string IsConsignment
    {
      set
      {
        mtProps.IsConsignment = value;
        MassEditRecord("IsConsignment");
      }
      get {return mtProps.IsConsignment;}
    }
    public string Contamination
    {
      set
      {
        mtProps.Contamination = value;
        MassEditRecord("Contamination");
      }
      get {return mtProps.Contamination;}
    }
    public string CureDate
    {
      set
      {
        mtProps.CureDate = value;
        MassEditRecord("CureDate");
      }
      get {return mtProps.CureDate;}
    }
    public string LotNumber
    {
      set
      {
        mtProps.LotNumber = value;
        MassEditRecord("LotNumber");
      }
      get {return mtProps.LotNumber;}
    }
    public string QAIncoming
    {
      set
      {
        mtProps.QAIncoming = value;
        MassEditRecord("QAIncoming");
      }
      get {return mtProps.QAIncoming;}
    }
    public string Exchange
    {
      set
      {
        mtProps.Exchange = value;
        MassEditRecord("Exchange");
      }
      get {return mtProps.Exchange;}
    }
    public string Repair
    {
      set
      {
        mtProps.Repair = value;
        MassEditRecord("Repair");
      }
      get {return mtProps.Repair;}
    }
    public string TariffCode
    {
      set
      {
        mtProps.TariffCode = value;
        MassEditRecord("TariffCode");
      }
      get {return mtProps.TariffCode;}
    }
    public int CountryOfOriginId
    {
      set
      {
        mtProps.CountryOfOriginId = value;
        MassEditRecord("CountryOfOriginId");
      }
      get {return mtProps.CountryOfOriginId;}
    }
    public int ProductDistributionId
    {
      set
      {
        mtProps.ProductDistributionId = value;
        MassEditRecord("ProductDistributionId");
      }
      get {return mtProps.ProductDistributionId;}
    }
    public string VendorOrderMessage
    {
      set
      {
        mtProps.VendorOrderMessage = value;
        MassEditRecord("VendorOrderMessage");
      }
      get {return mtProps.VendorOrderMessage;}
    }
    public string CustomerOrderMessage
    {
      set
      {
        mtProps.CustomerOrderMessage = value;
        MassEditRecord("CustomerOrderMessage");
      }
      get {return mtProps.CustomerOrderMessage;}
    }
    public decimal MinOrderFromCustomer
    {
      set
      {
        mtProps.MinOrderFromCustomer = value;
        MassEditRecord("MinOrderFromCustomer");
      }
      get {return mtProps.MinOrderFromCustomer;}
    }
    public decimal MinOrderToVendor
    {
      set
      {
        mtProps.MinOrderToVendor = value;
        MassEditRecord("MinOrderToVendor");
      }
      get {return mtProps.MinOrderToVendor;}
    }
    public int CustomerLeadTimeId
    {
      set
      {
        mtProps.CustomerLeadTimeId = value;
        MassEditRecord("CustomerLeadTimeId");
      }
      get {return mtProps.CustomerLeadTimeId;}
    }
    public int VendorLeadTimeId
    {
      set
      {
        mtProps.VendorLeadTimeId = value;
        MassEditRecord("VendorLeadTimeId");
      }
      get {return mtProps.VendorLeadTimeId;}
    }
    public int CurrencyId
    {
      set
      {
        mtProps.CurrencyId = value;
        MassEditRecord("CurrencyId");
      }
      get {return mtProps.CurrencyId;}
    }
    public string CostingMethod
    {
      set
      {
        mtProps.CostingMethod = value;
        MassEditRecord("CostingMethod");
      }
      get {return mtProps.CostingMethod;}
    }
    public decimal TotalWeight
    {
      set
      {
        mtProps.TotalWeight = value;
        MassEditRecord("TotalWeight");
      }
      get {return mtProps.TotalWeight;}
    }
    public string WeightUnits
    {
      set
      {
        mtProps.WeightUnits = value;
        MassEditRecord("WeightUnits");
      }
      get {return mtProps.WeightUnits;}
    }
    public decimal DimLength
    {
      set
      {
        mtProps.DimLength = value;
        MassEditRecord("DimLength");
      }
      get {return mtProps.DimLength;}
    }
    public decimal DimWidth
    {
      set
      {
        mtProps.DimWidth = value;
        MassEditRecord("DimWidth");
      }
      get {return mtProps.DimWidth;}
    }
    public decimal DimHeight
    {
      set
      {
        mtProps.DimHeight = value;
        MassEditRecord("DimHeight");
      }
      get {return mtProps.DimHeight;}
    }
    public string DimUnits
    {
      set
      {
        mtProps.DimUnits = value;
        MassEditRecord("DimUnits");
      }
      get {return mtProps.DimUnits;}
    }
    public string ItemType
    {
      set
      {
        mtProps.ItemType = value;
        MassEditRecord("ItemType");
      }
      get {return mtProps.ItemType;}
    }
    public int StockroomId
    {
      set
      {
        mtProps.StockroomId = value;
        MassEditRecord("StockroomId");
      }
      get {return mtProps.StockroomId;}
    }
    public int StockroomBinId
    {
      set
      {
        mtProps.StockroomBinId = value;
        MassEditRecord("StockroomBinId");
      }
      get {return mtProps.StockroomBinId;}
    }
    public int PickLead
    {
      set
      {
        mtProps.PickLead = value;
        MassEditRecord("PickLead");
      }
      get {return mtProps.PickLead;}
    }
    public string PickLeadOffset
    {
      set
      {
        mtProps.PickLeadOffset = value;
        MassEditRecord("PickLeadOffset");
      }
      get {return mtProps.PickLeadOffset;}
    }
    public string DeletedFlag
    {
      set
      {
        mtProps.DeletedFlag = value;
        MassEditRecord("DeletedFlag");
      }
      get {return mtProps.DeletedFlag;}
    }
    public decimal MaxRepairCost
    {
      set
      {
        mtProps.MaxRepairCost = value;
        MassEditRecord("MaxRepairCost");
      }
      get {return mtProps.MaxRepairCost;}
    }
    public string RepairEstRequired
    {
      set
      {
        mtProps.RepairEstRequired = value;
        MassEditRecord("RepairEstRequired");
      }
      get {return mtProps.RepairEstRequired;}
    }
    public string SubRepair
    {
      set
      {
        mtProps.SubRepair = value;
        MassEditRecord("SubRepair");
      }
      get {return mtProps.SubRepair;}
    }
    public string PublishToWeb
    {
      set
      {
        mtProps.PublishToWeb = value;
        MassEditRecord("PublishToWeb");
      }
      get {return mtProps.PublishToWeb;}
    }
    public string Featured
    {
      set
      {
        mtProps.Featured = value;
        MassEditRecord("Featured");
      }
      get {return mtProps.Featured;}
    }
    /// <summary>
    /// 1900/01/01 here means no date and is saved as Null; any other value is written as a
    /// yyyy/MM/dd HH:mm:ss literal.
    /// </summary>
    public DateTime FeatureFrom
    {
      set
      {
        mtProps.FeatureFrom = value;
        MassEditRecord("FeatureFrom");
      }
      get {return mtProps.FeatureFrom;}
    }
    public DateTime FeatureTo
    {
      set
      {
        mtProps.FeatureTo = value;
        MassEditRecord("FeatureTo");
      }
      get {return mtProps.FeatureTo;}
    }
    public decimal AvgRating
    {
      set
      {
        mtProps.AvgRating = value;
        MassEditRecord("AvgRating");
      }
      get {return mtProps.AvgRating;}
    }
    public string AlwaysInStock
    {
      set
      {
        mtProps.AlwaysInStock = value;
        MassEditRecord("AlwaysInStock");
      }
      get {return mtProps.AlwaysInStock;}
    }
    public string IsCalibrated
    {
      set
      {
        mtProps.IsCalibrated = value;
        MassEditRecord("IsCalibrated");
      }
      get {return mtProps.IsCalibrated;}
    }
    public int CalibrationInterval
    {
      set
      {
        mtProps.CalibrationInterval = value;
        MassEditRecord("CalibrationInterval");
      }
      get {return mtProps.CalibrationInterval;}
    }
    public int CalibrationId
    {
      set
      {
        mtProps.CalibrationId = value;
        MassEditRecord("CalibrationId");
      }
      get {return mtProps.CalibrationId;}
    }
    public int PMTotalTA
    {
      set
      {
        mtProps.PMTotalTA = value;
        MassEditRecord("PMTotalTA");
      }
      get {return mtProps.PMTotalTA;}
    }
    public int PMInhouseTA
    {
      set
      {
        mtProps.PMInhouseTA = value;
        MassEditRecord("PMInhouseTA");
      }
      get {return mtProps.PMInhouseTA;}
    }
    public int PMSubTA
    {
      set
      {
        mtProps.PMSubTA = value;
        MassEditRecord("PMSubTA");
      }
      get {return mtProps.PMSubTA;}
    }
    public string PMExpectedRec
    {
      set
      {
        mtProps.PMExpectedRec = value;
        MassEditRecord("PMExpectedRec");
      }
      get {return mtProps.PMExpectedRec;}
    }
    
    
    
    public string TableName { get { return "Product"; } }
    
    /// <summary>
    /// Sets the pointer to row 0, or -1 when the list is empty. It does not call ItemSet.
    /// </summary>
    public void MoveFirst()
    {
      if(iRowCount!=0)
      {
        iRowPointer = 0;
      }
      else
        iRowPointer = -1;
    }
    /// <summary>
    /// Sets the pointer to the last row, or -1 when the list is empty. It does not call ItemSet.
    /// </summary>
    public void MoveLast()
    {
      if(iRowCount!=0)
      {
        iRowPointer = iRowCount-1;
      }
      else
        iRowPointer = -1;
    }
    /// <summary>
    /// From row 0, or from -1, the pointer becomes -1 and EOF is true. From iRowCount (past the
    /// end) it steps back to the last row. With 5 rows: pointer 5 becomes 4, pointer 0 becomes -1.
    /// It does not call ItemSet.
    /// </summary>
    public void MovePrevious()
    {
      if(iRowPointer <= 0)
      {
        iRowPointer = -1;
        return;
      }
      if(iRowPointer<=iRowCount)
      {
        iRowPointer--;
      }
    }
    /// <summary>
    /// Accepts -1 through iRowCount inclusive and ignores anything else. With 5 rows, slot 5 gives
    /// EOF and slot 7 leaves the pointer where it was. It does not call ItemSet.
    /// </summary>
    public void MoveToSlot(int lSlot)
    {
      if(lSlot >= -1 && lSlot<= iRowCount)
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
    public void SetAuditLevel(int lSet)
    {
      miAuditLevel = lSet;
    }
    public int iAuditLevel()
    {
      return miAuditLevel;
    }
    /// <summary>
    /// Takes the snapshot that Undo restores and bDirty compares against. Call it before changing
    /// properties.
    /// </summary>
    public void Edit()
    {
      mtSave = mtProps;
      mbEdit = true;
    }
    /// <summary>
    /// Restores the snapshot only after Edit or MassEditStart since the last load, because loads
    /// clear mbEdit.
    /// </summary>
    public void Undo()
    {
      if(mbEdit == true)
      {
        mtProps = mtSave;
      }
    }
    /// <summary>
    /// Compares the current values with the snapshot from the last Edit or MassEditStart. Loads do
    /// not refresh the snapshot, so without a prior Edit the answer says nothing about the loaded
    /// row.
    /// </summary>
    public bool bDirty()
    {
      return (mtProps.Equals(mtSave) == false);
    }
    /// <summary>
    /// A ProductId of 0 or below means the row has not been committed. Blank leaves 0, and
    /// CommitBase replaces it with the id read back from the procedure.
    /// </summary>
    public bool bNew()
    { return (mtProps.ProductId <=0); }
    public string ValidationErrorText { get { return msValidationErrorText;}}
    public enumProduct_ERRORCODES ErrorCode { get {return mlValidationCode;}}

    /// <summary>
    /// Returns the SQL literal for one mtProps field, named exactly as the property. Strings are
    /// trimmed, their single quotes doubled and wrapped in quotes. Some columns map an empty
    /// string, a zero id or amount, or the 1900/01/01 date to Null; others always send the value,
    /// even when it is 0 or ''.
    /// </summary>
    string sDbFormat( string asName)
    {
      // Dates are written in an invariant year-first format so the literal does not depend on the
      // client's regional settings.
      string sDateFormat="yyyy/MM/dd HH:mm:ss";
      switch (asName)
      {
        case "ProductId":
          // Written without quotes. CommitBase and DeleteBase pass ProductId as their own first
          // argument, outside the InsertValues list.
          return mtProps.ProductId.ToString();
        case "ProductCode":
          // Doubling single quotes keeps the value inside one string literal: a code of " O'Neil "
          // becomes 'O''Neil'.
          return "\'" + mtProps.ProductCode.Trim().Replace("\'", "\'\'") + "\'";
        case "NSN":
          // An empty or all-space NSN is sent as Null rather than ''; columns without this check
          // always send a quoted string.
          if (mtProps.NSN.Trim() == "") return "Null"; else return "\'" + mtProps.NSN.Trim().Replace("\'", "\'\'") + "\'";
        case "Description":
          if (mtProps.Description.Trim() == "") return "Null"; else return "\'" + mtProps.Description.Trim().Replace("\'", "\'\'") + "\'";
        case "ProductCategoryId":
          // A zero id here is the value ItemSet gives a NULL column, so sending Null keeps a
          // missing link as NULL.
          if (mtProps.ProductCategoryId == 0) return "Null"; else return mtProps.ProductCategoryId.ToString();
        case "LowOrderPoint":
          // The invariant culture keeps the decimal point a dot, so 12.5 is written 12.5 and never
          // 12,5, which SQL would read as two values.
          return mtProps.LowOrderPoint.ToString(CultureInfo.InvariantCulture);
        case "HighOrderPoint":
          return mtProps.HighOrderPoint.ToString(CultureInfo.InvariantCulture);
        case "ChargePST":
          return "\'" + mtProps.ChargePST.Trim().Replace("\'", "\'\'") + "\'";
        case "ChargeGST":
          return "\'" + mtProps.ChargeGST.Trim().Replace("\'", "\'\'") + "\'";
        case "UomId":
          return mtProps.UomId.ToString();
        case "HasSerialNo":
          return "\'" + mtProps.HasSerialNo.Trim().Replace("\'", "\'\'") + "\'";
        case "ReceiveSerial":
          return "\'" + mtProps.ReceiveSerial.Trim().Replace("\'", "\'\'") + "\'";
        case "ShipSerial":
          return "\'" + mtProps.ShipSerial.Trim().Replace("\'", "\'\'") + "\'";
        case "AllowFractional":
          return "\'" + mtProps.AllowFractional.Trim().Replace("\'", "\'\'") + "\'";
        case "Discontinued":
          return "\'" + mtProps.Discontinued.Trim().Replace("\'", "\'\'") + "\'";
        case "IsAssembled":
          return "\'" + mtProps.IsAssembled.Trim().Replace("\'", "\'\'") + "\'";
        case "IsStocked":
          return "\'" + mtProps.IsStocked.Trim().Replace("\'", "\'\'") + "\'";
        case "IsConsignment":
          return "\'" + mtProps.IsConsignment.Trim().Replace("\'", "\'\'") + "\'";
        case "Contamination":
          return "\'" + mtProps.Contamination.Trim().Replace("\'", "\'\'") + "\'";
        case "CureDate":
          return "\'" + mtProps.CureDate.Trim().Replace("\'", "\'\'") + "\'";
        case "LotNumber":
          return "\'" + mtProps.LotNumber.Trim().Replace("\'", "\'\'") + "\'";
        case "QAIncoming":
          return "\'" + mtProps.QAIncoming.Trim().Replace("\'", "\'\'") + "\'";
        case "Exchange":
          return "\'" + mtProps.Exchange.Trim().Replace("\'", "\'\'") + "\'";
        case "Repair":
          return "\'" + mtProps.Repair.Trim().Replace("\'", "\'\'") + "\'";
        case "TariffCode":
          if (mtProps.TariffCode.Trim() == "") return "Null"; else return "\'" + mtProps.TariffCode.Trim().Replace("\'", "\'\'") + "\'";
        case "CountryOfOriginId":
          if (mtProps.CountryOfOriginId == 0) return "Null"; else return mtProps.CountryOfOriginId.ToString();
        case "ProductDistributionId":
          return mtProps.ProductDistributionId.ToString();
        case "VendorOrderMessage":
          if (mtProps.VendorOrderMessage.Trim() == "") return "Null"; else return "\'" + mtProps.VendorOrderMessage.Trim().Replace("\'", "\'\'") + "\'";
        case "CustomerOrderMessage":
          if (mtProps.CustomerOrderMessage.Trim() == "") return "Null"; else return "\'" + mtProps.CustomerOrderMessage.Trim().Replace("\'", "\'\'") + "\'";
        case "MinOrderFromCustomer":
          // Zero and NULL cannot be told apart after loading, so a stored 0 is written back as
          // Null.
          if (mtProps.MinOrderFromCustomer == 0) return "Null"; else return mtProps.MinOrderFromCustomer.ToString(CultureInfo.InvariantCulture);
        case "MinOrderToVendor":
          if (mtProps.MinOrderToVendor == 0) return "Null"; else return mtProps.MinOrderToVendor.ToString(CultureInfo.InvariantCulture);
        case "CustomerLeadTimeId":
          if (mtProps.CustomerLeadTimeId == 0) return "Null"; else return mtProps.CustomerLeadTimeId.ToString();
        case "VendorLeadTimeId":
          if (mtProps.VendorLeadTimeId == 0) return "Null"; else return mtProps.VendorLeadTimeId.ToString();
        case "CurrencyId":
          if (mtProps.CurrencyId == 0) return "Null"; else return mtProps.CurrencyId.ToString();
        case "CostingMethod":
          return "\'" + mtProps.CostingMethod.Trim().Replace("\'", "\'\'") + "\'";
        case "TotalWeight":
          return mtProps.TotalWeight.ToString(CultureInfo.InvariantCulture);
        case "WeightUnits":
          return "\'" + mtProps.WeightUnits.Trim().Replace("\'", "\'\'") + "\'";
        case "DimLength":
          if (mtProps.DimLength == 0) return "Null"; else return mtProps.DimLength.ToString(CultureInfo.InvariantCulture);
        case "DimWidth":
          if (mtProps.DimWidth == 0) return "Null"; else return mtProps.DimWidth.ToString(CultureInfo.InvariantCulture);
        case "DimHeight":
          if (mtProps.DimHeight == 0) return "Null"; else return mtProps.DimHeight.ToString(CultureInfo.InvariantCulture);
        case "DimUnits":
          return "\'" + mtProps.DimUnits.Trim().Replace("\'", "\'\'") + "\'";
        case "ItemType":
          return "\'" + mtProps.ItemType.Trim().Replace("\'", "\'\'") + "\'";
        case "StockroomId":
          if (mtProps.StockroomId == 0) return "Null"; else return mtProps.StockroomId.ToString();
        case "StockroomBinId":
          if (mtProps.StockroomBinId == 0) return "Null"; else return mtProps.StockroomBinId.ToString();
        case "PickLead":
          return mtProps.PickLead.ToString();
        case "PickLeadOffset":
          return "\'" + mtProps.PickLeadOffset.Trim().Replace("\'", "\'\'") + "\'";
        case "DeletedFlag":
          if (mtProps.DeletedFlag.Trim() == "") return "Null"; else return "\'" + mtProps.DeletedFlag.Trim().Replace("\'", "\'\'") + "\'";
        case "MaxRepairCost":
          return mtProps.MaxRepairCost.ToString(CultureInfo.InvariantCulture);
        case "RepairEstRequired":
          return "\'" + mtProps.RepairEstRequired.Trim().Replace("\'", "\'\'") + "\'";
        case "SubRepair":
          return "\'" + mtProps.SubRepair.Trim().Replace("\'", "\'\'") + "\'";
        case "PublishToWeb":
          return "\'" + mtProps.PublishToWeb.Trim().Replace("\'", "\'\'") + "\'";
        case "Featured":
          return "\'" + mtProps.Featured.Trim().Replace("\'", "\'\'") + "\'";
        case "FeatureFrom":
          // Only the exact 1900/01/01 value becomes Null; any other date, including one a second
          // later, is written as a quoted literal.
          if (mtProps.FeatureFrom == DateTime.Parse("1900/01/01")) return "Null"; else return "\'" + mtProps.FeatureFrom.ToString(sDateFormat, CultureInfo.InvariantCulture) + "\'";
        case "FeatureTo":
          if (mtProps.FeatureTo == DateTime.Parse("1900/01/01")) return "Null"; else return "\'" + mtProps.FeatureTo.ToString(sDateFormat, CultureInfo.InvariantCulture) + "\'";
        case "AvgRating":
          return mtProps.AvgRating.ToString(CultureInfo.InvariantCulture);
        case "AlwaysInStock":
          return "\'" + mtProps.AlwaysInStock.Trim().Replace("\'", "\'\'") + "\'";
        case "IsCalibrated":
          return "\'" + mtProps.IsCalibrated.Trim().Replace("\'", "\'\'") + "\'";
        case "CalibrationInterval":
          return mtProps.CalibrationInterval.ToString();
        case "CalibrationId":
          if (mtProps.CalibrationId == 0) return "Null"; else return mtProps.CalibrationId.ToString();
        case "PMTotalTA":
          if (mtProps.PMTotalTA == 0) return "Null"; else return mtProps.PMTotalTA.ToString();
        case "PMInhouseTA":
          if (mtProps.PMInhouseTA == 0) return "Null"; else return mtProps.PMInhouseTA.ToString();
        case "PMSubTA":
          if (mtProps.PMSubTA == 0) return "Null"; else return mtProps.PMSubTA.ToString();
        case "PMExpectedRec":
          if (mtProps.PMExpectedRec.Trim() == "") return "Null"; else return "\'" + mtProps.PMExpectedRec.Trim().Replace("\'", "\'\'") + "\'";
        // An unrecognised name yields an empty string, which would leave an empty slot in the
        // argument list. Each name passed in must match a case above.
        default: 
          return "";
      }
    }
    /// <summary>
    /// Joins the SQL literals for every column except ProductId, in the same order as InsertFields.
    /// The commit and delete procedures take these as positional arguments, so a column added or
    /// moved must change here, in sDbFormat, in MassEditCommit and in the procedures together.
    /// </summary>
    private string InsertValues()
    {
      return ""
          +  sDbFormat("ProductCode") + ", "
          +  sDbFormat("NSN") + ", "
          +  sDbFormat("Description") + ", "
          +  sDbFormat("ProductCategoryId") + ", "
          +  sDbFormat("LowOrderPoint") + ", "
          +  sDbFormat("HighOrderPoint") + ", "
          +  sDbFormat("ChargePST") + ", "
          +  sDbFormat("ChargeGST") + ", "
          +  sDbFormat("UomId") + ", "
          +  sDbFormat("HasSerialNo") + ", "
          +  sDbFormat("ReceiveSerial") + ", "
          +  sDbFormat("ShipSerial") + ", "
          +  sDbFormat("AllowFractional") + ", "
          +  sDbFormat("Discontinued") + ", "
          +  sDbFormat("IsAssembled") + ", "
          +  sDbFormat("IsStocked") + ", "
          +  sDbFormat("IsConsignment") + ", "
          +  sDbFormat("Contamination") + ", "
          +  sDbFormat("CureDate") + ", "
          +  sDbFormat("LotNumber") + ", "
          +  sDbFormat("QAIncoming") + ", "
          +  sDbFormat("Exchange") + ", "
          +  sDbFormat("Repair") + ", "
          +  sDbFormat("TariffCode") + ", "
          +  sDbFormat("CountryOfOriginId") + ", "
          +  sDbFormat("ProductDistributionId") + ", "
          +  sDbFormat("VendorOrderMessage") + ", "
          +  sDbFormat("CustomerOrderMessage") + ", "
          +  sDbFormat("MinOrderFromCustomer") + ", "
          +  sDbFormat("MinOrderToVendor") + ", "
          +  sDbFormat("CustomerLeadTimeId") + ", "
          +  sDbFormat("VendorLeadTimeId") + ", "
          +  sDbFormat("CurrencyId") + ", "
          +  sDbFormat("CostingMethod") + ", "
          +  sDbFormat("TotalWeight") + ", "
          +  sDbFormat("WeightUnits") + ", "
          +  sDbFormat("DimLength") + ", "
          +  sDbFormat("DimWidth") + ", "
          +  sDbFormat("DimHeight") + ", "
          +  sDbFormat("DimUnits") + ", "
          +  sDbFormat("ItemType") + ", "
          +  sDbFormat("StockroomId") + ", "
          +  sDbFormat("StockroomBinId") + ", "
          +  sDbFormat("PickLead") + ", "
          +  sDbFormat("PickLeadOffset") + ", "
          +  sDbFormat("DeletedFlag") + ", "
          +  sDbFormat("MaxRepairCost") + ", "
          +  sDbFormat("RepairEstRequired") + ", "
          +  sDbFormat("SubRepair") + ", "
          +  sDbFormat("PublishToWeb") + ", "
          +  sDbFormat("Featured") + ", "
          +  sDbFormat("FeatureFrom") + ", "
          +  sDbFormat("FeatureTo") + ", "
          +  sDbFormat("AvgRating") + ", "
          +  sDbFormat("AlwaysInStock") + ", "
          +  sDbFormat("IsCalibrated") + ", "
          +  sDbFormat("CalibrationInterval") + ", "
          +  sDbFormat("CalibrationId") + ", "
          +  sDbFormat("PMTotalTA") + ", "
          +  sDbFormat("PMInhouseTA") + ", "
          +  sDbFormat("PMSubTA") + ", "
          +  sDbFormat("PMExpectedRec");
    }
    /// <summary>
    /// Same columns and order as InsertValues, without ProductId.
    /// </summary>
    private string InsertFields()
    {
      return ""
          + "ProductCode, "
          + "NSN, "
          + "Description, "
          + "ProductCategoryId, "
          + "LowOrderPoint, "
          + "HighOrderPoint, "
          + "ChargePST, "
          + "ChargeGST, "
          + "UomId, "
          + "HasSerialNo, "
          + "ReceiveSerial, "
          + "ShipSerial, "
          + "AllowFractional, "
          + "Discontinued, "
          + "IsAssembled, "
          + "IsStocked, "
          + "IsConsignment, "
          + "Contamination, "
          + "CureDate, "
          + "LotNumber, "
          + "QAIncoming, "
          + "Exchange, "
          + "Repair, "
          + "TariffCode, "
          + "CountryOfOriginId, "
          + "ProductDistributionId, "
          + "VendorOrderMessage, "
          + "CustomerOrderMessage, "
          + "MinOrderFromCustomer, "
          + "MinOrderToVendor, "
          + "CustomerLeadTimeId, "
          + "VendorLeadTimeId, "
          + "CurrencyId, "
          + "CostingMethod, "
          + "TotalWeight, "
          + "WeightUnits, "
          + "DimLength, "
          + "DimWidth, "
          + "DimHeight, "
          + "DimUnits, "
          + "ItemType, "
          + "StockroomId, "
          + "StockroomBinId, "
          + "PickLead, "
          + "PickLeadOffset, "
          + "DeletedFlag, "
          + "MaxRepairCost, "
          + "RepairEstRequired, "
          + "SubRepair, "
          + "PublishToWeb, "
          + "Featured, "
          + "FeatureFrom, "
          + "FeatureTo, "
          + "AvgRating, "
          + "AlwaysInStock, "
          + "IsCalibrated, "
          + "CalibrationInterval, "
          + "CalibrationId, "
          + "PMTotalTA, "
          + "PMInhouseTA, "
          + "PMSubTA, "
          + "PMExpectedRec";
    }
    /// <summary>
    /// ProductId followed by the InsertFields columns. ItemSet reads each of these by name, so a
    /// column removed here makes ItemSet throw ArgumentException when it indexes the row.
    /// </summary>
    private string LoadFields()
    {
      return ""
          + "ProductId, "
          + "ProductCode, "
          + "NSN, "
          + "Description, "
          + "ProductCategoryId, "
          + "LowOrderPoint, "
          + "HighOrderPoint, "
          + "ChargePST, "
          + "ChargeGST, "
          + "UomId, "
          + "HasSerialNo, "
          + "ReceiveSerial, "
          + "ShipSerial, "
          + "AllowFractional, "
          + "Discontinued, "
          + "IsAssembled, "
          + "IsStocked, "
          + "IsConsignment, "
          + "Contamination, "
          + "CureDate, "
          + "LotNumber, "
          + "QAIncoming, "
          + "Exchange, "
          + "Repair, "
          + "TariffCode, "
          + "CountryOfOriginId, "
          + "ProductDistributionId, "
          + "VendorOrderMessage, "
          + "CustomerOrderMessage, "
          + "MinOrderFromCustomer, "
          + "MinOrderToVendor, "
          + "CustomerLeadTimeId, "
          + "VendorLeadTimeId, "
          + "CurrencyId, "
          + "CostingMethod, "
          + "TotalWeight, "
          + "WeightUnits, "
          + "DimLength, "
          + "DimWidth, "
          + "DimHeight, "
          + "DimUnits, "
          + "ItemType, "
          + "StockroomId, "
          + "StockroomBinId, "
          + "PickLead, "
          + "PickLeadOffset, "
          + "DeletedFlag, "
          + "MaxRepairCost, "
          + "RepairEstRequired, "
          + "SubRepair, "
          + "PublishToWeb, "
          + "Featured, "
          + "FeatureFrom, "
          + "FeatureTo, "
          + "AvgRating, "
          + "AlwaysInStock, "
          + "IsCalibrated, "
          + "CalibrationInterval, "
          + "CalibrationId, "
          + "PMTotalTA, "
          + "PMInhouseTA, "
          + "PMSubTA, "
          + "PMExpectedRec";
    }

    /// <summary>
    /// Runs zsp_ProductCommit with the id, all values, the audit level, an empty criteria string
    /// and the user id. The procedure's first result column becomes the new ProductId.
    /// </summary>
    private void CommitBase()
    {
      string sCommand;

      if (BOGlobals.conn == null)
      {
        BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
        BOGlobals.conn.Open();
      }
      // For a blank record with code ABC, audit level 2 and user 7 this reads "exec
      // zsp_ProductCommit 0, 'ABC', Null, Null, Null, 0, 0, ..., 2, '', 7". The procedure tells
      // insert from update by the leading id.
      sCommand = string.Format("exec zsp_ProductCommit {0}, {1}, {2}, '', {3}", mtProps.ProductId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString());



      SqlCommand cmd;
      if (BOGlobals.gbInTransaction == false)
        cmd = new SqlCommand(sCommand,BOGlobals.conn);
      else
        cmd = new SqlCommand(sCommand, BOGlobals.conn,BOGlobals.trans);




      // Reads only the first column of the first row, as an int. If the procedure returns no rows,
      // ProductId keeps its old value, so a new record would still test true for bNew.
      using (SqlDataReader reader = cmd.ExecuteReader())
      {
        if (reader.Read())
          mtProps.ProductId = reader.GetInt32(0);
      }

      // Outside a transaction the connection is closed and cleared so the next call opens its own.
      // Inside one it stays open for the rest of the transaction.
      if (BOGlobals.gbInTransaction == false)
      {
        BOGlobals.conn.Close();
        BOGlobals.conn = null;
      }
    }
    /// <summary>
    /// With no current row (pointer -1) nothing is sent. Otherwise the id and all current values go
    /// to zsp_ProductDelete, with an empty criteria string and the hard-delete flag last.
    /// </summary>
    private void DeleteBase( bool bHardDelete = true)
    {
      if(iRowPointer == -1)
        return;

      string sCommand;
      string sHardDelete = bHardDelete ? "1" : "0";

      if (BOGlobals.conn == null)
      {
        BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
        BOGlobals.conn.Open();
      }
      // Argument order is id, values, audit level, user id, criteria, flag. In zsp_ProductCommit
      // the user id comes after the criteria instead.
      sCommand = string.Format("exec zsp_ProductDelete {0}, {1}, {2}, {3}, '', {4}", mtProps.ProductId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sHardDelete);

      SqlCommand cmd;
      if (BOGlobals.gbInTransaction == false)
        cmd = new SqlCommand(sCommand, BOGlobals.conn);
      else
        cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);

      cmd.ExecuteNonQuery();

      if (BOGlobals.gbInTransaction == false)
      {
        BOGlobals.conn.Close();
        BOGlobals.conn = null;
      }
    }
    /// <summary>
    /// Unlike DeleteBase this runs even when there is no current row, so mtProps may hold blank
    /// values. The row selection is left to the criteria string the procedure receives.
    /// </summary>
    private void CriteriaDeleteBase( string sCriteria, bool bHardDelete = true)
    {
      string sCommand;
      string sHardDelete = bHardDelete ? "1" : "0";

      if (BOGlobals.conn == null)
      {
        BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
        BOGlobals.conn.Open();
      }
      // The criteria is sent as a string literal with its quotes doubled: ProductCode = 'A1'
      // becomes 'ProductCode = ''A1'''.
      sCommand = string.Format("exec zsp_ProductDelete {0}, {1}, {2}, {3}, '{4}', {5}", mtProps.ProductId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString(), sCriteria.Replace("\'", "\'\'"), sHardDelete);




      SqlCommand cmd;
      if (BOGlobals.gbInTransaction == false)
        cmd = new SqlCommand(sCommand, BOGlobals.conn);
      else
        cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);

      cmd.ExecuteNonQuery();

      if (BOGlobals.gbInTransaction == false)
      {
        BOGlobals.conn.Close();
        BOGlobals.conn = null;
      }
    }




    /// <summary>
    /// Saves the current values and starts recording which properties are set. Expected order:
    /// MassEditStart, set the properties to change, MassEditCommit with the row criteria, then
    /// MassEditEnd.
    /// </summary>
    public void MassEditStart()
    {
      mtSave = mtProps;
      mbEdit = true;
      msMassUpdateList = "|";
      mbMassEditMode = true;
    }
    /// <summary>
    /// Restores mtProps from the snapshot, so the mass-edit values do not stay in the object. Call
    /// it after MassEditCommit, because the commit reads those values from mtProps.
    /// </summary>
    public void MassEditEnd()
    {
      mtProps = mtSave;
      mbEdit = false;
      msMassUpdateList = "";
      mbMassEditMode = false;
    }
    /// <summary>
    /// Adds a column name once. With "|NSN|", setting NSN again changes nothing, and setting
    /// Description gives "|NSN|Description|". It does nothing outside mass-edit mode, so ordinary
    /// property sets cost no bookkeeping.
    /// </summary>
    void MassEditRecord( string sColumn)
    {
      if (mbMassEditMode == false)
        return;
      if (msMassUpdateList.Contains("|" + sColumn +"|"))
        return;
      msMassUpdateList+= sColumn +"|";
    }
    /// <summary>
    /// Builds one zsp_ProductCommit call in which each column set since MassEditStart carries its
    /// sDbFormat literal and every other column carries NULL, followed by the audit level, the
    /// quoted criteria and the user id. A value that sDbFormat maps to Null is sent the same way as
    /// an untouched column. The procedure applies the call to the rows the criteria selects.
    /// </summary>
    public void MassEditCommit( string sCriteria)
    {
      string sCommand;

      sCommand = "exec zsp_ProductCommit ";
      // ProductId sits in the leading id slot and becomes NULL unless it was set during the mass
      // edit, unlike CommitBase, which always sends the current id.
      sCommand += msMassUpdateList.Contains("|ProductId|") ? sDbFormat("ProductId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ProductCode|") ? sDbFormat("ProductCode") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|NSN|") ? sDbFormat("NSN") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|Description|") ? sDbFormat("Description") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ProductCategoryId|") ? sDbFormat("ProductCategoryId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|LowOrderPoint|") ? sDbFormat("LowOrderPoint") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|HighOrderPoint|") ? sDbFormat("HighOrderPoint") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ChargePST|") ? sDbFormat("ChargePST") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ChargeGST|") ? sDbFormat("ChargeGST") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|UomId|") ? sDbFormat("UomId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|HasSerialNo|") ? sDbFormat("HasSerialNo") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ReceiveSerial|") ? sDbFormat("ReceiveSerial") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ShipSerial|") ? sDbFormat("ShipSerial") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|AllowFractional|") ? sDbFormat("AllowFractional") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|Discontinued|") ? sDbFormat("Discontinued") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|IsAssembled|") ? sDbFormat("IsAssembled") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|IsStocked|") ? sDbFormat("IsStocked") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|IsConsignment|") ? sDbFormat("IsConsignment") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|Contamination|") ? sDbFormat("Contamination") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CureDate|") ? sDbFormat("CureDate") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|LotNumber|") ? sDbFormat("LotNumber") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|QAIncoming|") ? sDbFormat("QAIncoming") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|Exchange|") ? sDbFormat("Exchange") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|Repair|") ? sDbFormat("Repair") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|TariffCode|") ? sDbFormat("TariffCode") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CountryOfOriginId|") ? sDbFormat("CountryOfOriginId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ProductDistributionId|") ? sDbFormat("ProductDistributionId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|VendorOrderMessage|") ? sDbFormat("VendorOrderMessage") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CustomerOrderMessage|") ? sDbFormat("CustomerOrderMessage") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|MinOrderFromCustomer|") ? sDbFormat("MinOrderFromCustomer") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|MinOrderToVendor|") ? sDbFormat("MinOrderToVendor") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CustomerLeadTimeId|") ? sDbFormat("CustomerLeadTimeId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|VendorLeadTimeId|") ? sDbFormat("VendorLeadTimeId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CurrencyId|") ? sDbFormat("CurrencyId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CostingMethod|") ? sDbFormat("CostingMethod") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|TotalWeight|") ? sDbFormat("TotalWeight") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|WeightUnits|") ? sDbFormat("WeightUnits") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|DimLength|") ? sDbFormat("DimLength") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|DimWidth|") ? sDbFormat("DimWidth") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|DimHeight|") ? sDbFormat("DimHeight") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|DimUnits|") ? sDbFormat("DimUnits") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|ItemType|") ? sDbFormat("ItemType") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|StockroomId|") ? sDbFormat("StockroomId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|StockroomBinId|") ? sDbFormat("StockroomBinId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PickLead|") ? sDbFormat("PickLead") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PickLeadOffset|") ? sDbFormat("PickLeadOffset") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|DeletedFlag|") ? sDbFormat("DeletedFlag") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|MaxRepairCost|") ? sDbFormat("MaxRepairCost") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|RepairEstRequired|") ? sDbFormat("RepairEstRequired") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|SubRepair|") ? sDbFormat("SubRepair") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PublishToWeb|") ? sDbFormat("PublishToWeb") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|Featured|") ? sDbFormat("Featured") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|FeatureFrom|") ? sDbFormat("FeatureFrom") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|FeatureTo|") ? sDbFormat("FeatureTo") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|AvgRating|") ? sDbFormat("AvgRating") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|AlwaysInStock|") ? sDbFormat("AlwaysInStock") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|IsCalibrated|") ? sDbFormat("IsCalibrated") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CalibrationInterval|") ? sDbFormat("CalibrationInterval") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|CalibrationId|") ? sDbFormat("CalibrationId") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PMTotalTA|") ? sDbFormat("PMTotalTA") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PMInhouseTA|") ? sDbFormat("PMInhouseTA") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PMSubTA|") ? sDbFormat("PMSubTA") + ", " : "NULL, ";
      sCommand += msMassUpdateList.Contains("|PMExpectedRec|") ? sDbFormat("PMExpectedRec") + ", " : "NULL, ";
      // The criteria is quoted with its single quotes doubled, as in CriteriaDeleteBase, so it
      // arrives at the procedure as one string argument.
      sCommand += miAuditLevel.ToString() + ", '" + sCriteria.Replace("\'", "\'\'") + "', " + mlUID.ToString();

      

      // Unlike the other database methods, the connection is opened only after the command text is
      // built. The close-outside-transaction rule is the same.
      if (BOGlobals.conn == null)
      {
        BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
        BOGlobals.conn.Open();
      }
      SqlCommand cmd;
      if (BOGlobals.gbInTransaction == false)
        cmd = new SqlCommand(sCommand, BOGlobals.conn);
      else
        cmd = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);

      cmd.ExecuteNonQuery();

      if (BOGlobals.gbInTransaction == false)
      {
        BOGlobals.conn.Close();
        BOGlobals.conn = null;
      }
    }


    /// <summary>
    /// Opens a new connection and starts a transaction on it, stored in BOGlobals so every later
    /// load, commit and delete, from any object using BOGlobals, joins it. A second call while a
    /// transaction is open does nothing, so calls do not nest.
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
    /// Does nothing without an open transaction. Otherwise it commits, then closes and clears the
    /// shared connection, so later calls return to one connection per call.
    /// </summary>
    public void CommitTrans()
    {
      if (BOGlobals.gbInTransaction == false)
        return;

      BOGlobals.trans.Commit();
      BOGlobals.trans = null;
      BOGlobals.conn.Close();
      BOGlobals.conn = null;
      BOGlobals.gbInTransaction = false;
    }
    /// <summary>
    /// Mirrors CommitTrans but rolls back every command run since BeginTrans by any object using
    /// the shared transaction.
    /// </summary>
    public void RollbackTrans()
    {
      if (BOGlobals.gbInTransaction == false)
        return;
      BOGlobals.trans.Rollback();
      BOGlobals.trans = null;
      BOGlobals.conn.Close();
      BOGlobals.conn = null;
      BOGlobals.gbInTransaction = false;
    }
        
      
    /// <summary>
    /// Loads the rows recorded with action 'D' in zzProduct, replacing ds and repositioning the
    /// same way LoadBase does, so the deleted rows' values can be read through the usual
    /// properties.
    /// </summary>
    private void LoadDeletesBase(DateTime dFrom, DateTime dTo)
    {
      SqlDataAdapter da;

      if (BOGlobals.conn == null)
      {
        BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer + ";database=" + BOGlobals.gsDatabase + ";user=" + BOGlobals.gsUser + ";password=" + BOGlobals.gsPassword);
        BOGlobals.conn.Open();
      }
      // The alias Product lets the LoadFields column list apply to zzProduct. Both time bounds are
      // exclusive: with dFrom 2:00:00.000, a change stamped at exactly 2:00:00.000 is not
      // returned. The .fff part keeps milliseconds, and ORDER BY zzTs returns deletions oldest
      // first.
      if (BOGlobals.gbInTransaction == false)
        da = new SqlDataAdapter("SELECT "  + LoadFields() + " FROM zzProduct Product WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn);
      else
        da = new SqlDataAdapter(new SqlCommand("SELECT " + LoadFields() + " FROM zzProduct Product WHERE zzAction = 'D' AND zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ORDER BY zzTs", BOGlobals.conn, BOGlobals.trans));
      ds = new DataSet();
      // Filled under the name "Product" so ItemSet and the navigation methods work on these rows
      // unchanged.
      da.Fill(ds, "Product");

      iRowCount = ds.Tables["Product"].Rows.Count;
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
      mlValidationCode = enumProduct_ERRORCODES.PRODUCT_OKAY;

      if (BOGlobals.gbInTransaction == false)
      {
        BOGlobals.conn.Close();
        BOGlobals.conn = null;
      }
    }
    /// <summary>
    /// Reads current Product rows, not zzProduct history. A product inserted or updated in the
    /// window but deleted since then is not returned, and each product appears once however many
    /// changes it had.
    /// </summary>
    private void LoadInsertsUpdatesBase(DateTime dFrom, DateTime dTo)
    {
      LoadBase("ProductId IN (SELECT ProductId FROM zzProduct WHERE zzTs > '" + dFrom.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzTs < '" + dTo.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' AND zzAction IN ('I','U'))");
    }

    /// <summary>
    /// Returns the same command DeleteBase would run, without executing it, and always with the
    /// hard-delete flag 0.
    /// </summary>
    public string GetDeleteCommand()
    {
      return string.Format("EXEC zsp_ProductDelete {0}, {1}, {2}, {3},'',0", mtProps.ProductId, InsertValues(), miAuditLevel, mlUID);
    }
    /// <summary>
    /// Returns the text CommitBase would run for the current values, without executing it or
    /// reading back a new id.
    /// </summary>
    public string GetCommitCommand()
    {
      return string.Format("EXEC zsp_ProductCommit {0}, {1}, {2}, '', {3}", mtProps.ProductId, InsertValues(), miAuditLevel, mlUID);
    }
    /// <summary>
    /// Number of rows in the last load; 0 when it returned none.
    /// </summary>
    public int ListCount() { return iRowCount; }
    /// <summary>
    /// With bGlobal set, the id is also stored in BOGlobals.glUID, which objects built afterwards
    /// copy in their constructor.
    /// </summary>
    public void SetUserID( int lUID, bool bGlobal = false)
    {
      mlUID = lUID;
      if (bGlobal == true)
        BOGlobals.glUID = lUID;
    }
    public int UserID { get { return mlUID; } }
    public int GlobalUserID { get { return BOGlobals.glUID; } }

    /// <summary>
    /// Column names separated by tabs, in load order: "ProductId\tProductCode\tNSN...".
    /// </summary>
    public string ColumnHeading()
    {
      return LoadFields().Replace(", ", "\t");
    }
    /// <summary>
    /// Builds one display line of the current values: the id, a {tab} placeholder, then the values
    /// from InsertValues passed through BOGlobals.TabValues.
    /// </summary>
    public string ColumnList()
    {
      string sData;

      sData = mtProps.ProductId.ToString() +"{tab}" + BOGlobals.TabValues(InsertValues());
      // Line breaks become <LF>, real tabs inside the data are removed, and only then is {tab}
      // turned into a tab, so data cannot add columns. Removing every single quote also strips the
      // SQL quoting: 'O''Neil' becomes ONeil.
      sData = sData.Replace("\r\n", "<LF>").Replace("\t", "").Replace("\'", "").Replace("{tab}", "\t");
      return sData;
    }

    public void UiToObj( string asName, string asValue, bool bMassUpdateMode = false)
    {

    }
    public void Initialize()
    {

    }
    /// <summary>
    /// Reads the shared flag, so it is true while any object using BOGlobals has a transaction
    /// open.
    /// </summary>
    public bool bInTransaction { get { return BOGlobals.gbInTransaction; } }
    public bool bTransactionError { get { return BOGlobals.gbTransactionError; } }
  }
}
