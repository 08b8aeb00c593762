/*
 * Value-type records whose public fields mirror table columns. cStockLocation keeps one struct for
 * the current values and one for a snapshot, and because these are structs, assignment copies
 * every field and Equals compares them field by field. A default instance holds null strings, zero
 * numbers, DateTime.MinValue dates and empty GUIDs. All of these types are internal, so only code
 * in this assembly can use them.
 */
using System;
using System.Data.SqlClient;

namespace ReconInventoryCountAdminBO
{
	/// <summary>
	/// IsCurrent is held as a string, like every flag field in these structs, rather than as a
	/// bool.
	/// </summary>
	internal struct cGLFiscalYearStruct
	{
		public int GLFiscalYearId;
		public int CompanyId;
		public int YearEnding;
		public DateTime FromDate;
		public DateTime ToDate;
		public string IsCurrent;
		public decimal WIPHoursBalFwd;
	}

	/// <summary>
	/// Pairs a GUID key with an integer key and a table name. This matches the two key styles used
	/// here: GUID ids in cInventoryCountStruct and cStockLocationStruct, and integer ids in the
	/// other structs.
	/// </summary>
	internal struct cGuidKeyStruct
	{
		public System.Guid GuidKeyId;
		public string ForTable;
		public int IntKeyId;
	}

	/// <summary>
	/// Holds GUID ids next to text fields such as PartNumber and StockLocation. Its integer
	/// ProductActHeaderId and ProductActDetailId have the same names as the integer keys of the
	/// product activity structs below.
	/// </summary>
	internal struct cInventoryCountStruct
	{
		public System.Guid InventoryCountId;
		public System.Guid ProductId;
		public System.Guid UomId;
		public System.Guid PhysicalCountId;
		public System.Guid StockLocationId;
		public System.Guid CountById;
		public string PhysicalCountName;
		public DateTime PhysicalCountDate;
		public string StockLocation;
		public string PartNumber;
		public string PartDescription;
		public string UnitOfMeasure;
		public string StockStatus;
		public decimal StockQty;
		public decimal StockValue;
		public decimal CountQty;
		public string ZeroEntered;
		public string CountedBy;
		public DateTime CountTs;
		public string AddIn;
		public decimal VarQty;
		public decimal VarValue;
		public string MarkAsCounted;
		public int ProductActHeaderId;
		public int ProductActDetailId;
		public string Adjusted;
	}

	/// <summary>
	/// ProductActHeaderId has the same name as the key of cProductActHeaderStruct. Quantities and
	/// costs use decimal, so their arithmetic is exact in base ten.
	/// </summary>
	internal struct cProductActDetailStruct
	{
		public int ProductActDetailId;
		public int ProductActHeaderId;
		public int ProductId;
		public int UomId;
		public int StockRoomId;
		public int StockRoomBinId;
		public decimal Qty;
		public decimal UnitCost;
		public decimal ExtendedCost;
		public string Status;
		public int LotNumber;
		public DateTime CureDate;
		public int ProductInstanceId;
		public int CustomerOrderLineId;
		public int VendorOrderLineId;
		public int CurrencyId;
		public int GLAccountId;
		public decimal ExchRate;
		public decimal ExAmount;
		public string IsConsignment;
		public decimal PhysicalCount;
		public string StockReserved;
		public int ResFileNumberId;
		public string ResFileNumberType;
		public int ResCustomerOrderId;
		public int ResWorkOrderId;
	}

	internal struct cProductActHeaderStruct
	{
		public int ProductActHeaderId;
		public DateTime ActivityDate;
		public int EmployeeId;
		public string TransactionType;
		public string Posted;
		public string Comments;
		public int CustomerOrderId;
		public int VendorOrderId;
		public int DivisionId;
		public DateTime CreationTs;
		public string ApprovalStatus;
		public int ApprovedById;
		public DateTime ApprovalTs;
		public DateTime PostedTs;
		public int PostedById;
		public string IsManual;
		public int CompanyId;
		public int BranchId;
		public int ActivityType;
	}

	internal struct cProductComponentStruct
	{
		public int ProductComponentId;
		public int ProductId;
		public decimal Qty;
		public int ComponentId;
		public string FixedCost;
		public decimal UnitCost;
		public int CurrencyId;
		public decimal SubCost;
		public int PMScheduleId;
	}

	/// <summary>
	/// The widest record here. It holds integer ids for related records and string flags such as
	/// Discontinued and IsStocked, and StockroomId and StockroomBinId are integers, as in
	/// cStockLocationStruct.
	/// </summary>
	internal struct cProductStruct
	{
		public int ProductId;
		public string ProductCode;
		public string NSN;
		public string Description;
		public int ProductCategoryId;
		public decimal LowOrderPoint;
		public decimal HighOrderPoint;
		public string ChargePST;
		public string ChargeGST;
		public int UomId;
		public string HasSerialNo;
		public string ReceiveSerial;
		public string ShipSerial;
		public string AllowFractional;
		public string Discontinued;
		public string IsAssembled;
		public string IsStocked;
		public string IsConsignment;
		public string Contamination;
		public string CureDate;
		public string LotNumber;
		public string QAIncoming;
		public string Exchange;
		public string Repair;
		public string TariffCode;
		public int CountryOfOriginId;
		public int ProductDistributionId;
		public string VendorOrderMessage;
		public string CustomerOrderMessage;
		public decimal MinOrderFromCustomer;
		public decimal MinOrderToVendor;
		public int CustomerLeadTimeId;
		public int VendorLeadTimeId;
		public int CurrencyId;
		public string CostingMethod;
		public decimal TotalWeight;
		public string WeightUnits;
		public decimal DimLength;
		public decimal DimWidth;
		public decimal DimHeight;
		public string DimUnits;
		public string ItemType;
		public int StockroomId;
		public int StockroomBinId;
		public int PickLead;
		public string PickLeadOffset;
		public string DeletedFlag;
		public decimal MaxRepairCost;
		public string RepairEstRequired;
		public string SubRepair;
		public string PublishToWeb;
		public string Featured;
		public DateTime FeatureFrom;
		public DateTime FeatureTo;
		public decimal AvgRating;
		public string AlwaysInStock;
		public string IsCalibrated;
		public int CalibrationInterval;
		public int CalibrationId;
		public int PMTotalTA;
		public int PMInhouseTA;
		public int PMSubTA;
		public string PMExpectedRec;
	}

	/// <summary>
	/// Field set filled by cStockLocation.ItemSet and reset by its BlankBase. That method sets the
	/// strings to empty rather than leaving the struct defaults of null, and sDbFormat quotes and
	/// trims the strings when writing them.
	/// </summary>
	internal struct cStockLocationStruct
	{
		public Guid StockLocationId;
		public string Name;
		public int StockroomId;
		public int StockroomBinId;
		public string StockroomDeleted;
		public string BinDeleted;
	}
}
