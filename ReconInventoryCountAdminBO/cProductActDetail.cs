/*
 * Holds one product activity detail row in memory and saves it by building a single `exec
 * zsp_ProductActDetailCommit` command string. Callers set the public properties, which read and
 * write `mtProps` directly, and then call `Commit`. `sDbFormat` turns each field into a SQL
 * literal and `InsertValues` joins those literals in a fixed order. `CommitBase` runs the command
 * on the shared `BOGlobals` connection and stores the id that comes back. Whether that connection
 * is opened and closed per call, or left to the caller, depends on `BOGlobals.gbInTransaction`.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;

namespace ReconInventoryCountAdminBO
{
    public class cProductActDetail
    {
        /// <summary>
        /// Backing store for every property. `sDbFormat` trims its string fields, so they must be
        /// non-null before `Commit`; `Blank` sets them to "".
        /// </summary>
        cProductActDetailStruct mtProps;
        /// <summary>
        /// Passed unchanged as the third argument of the commit procedure.
        /// </summary>
        int miAuditLevel;

        /// <summary>
        /// Copied from `BOGlobals.glUID` once, in the constructor, so a later change to that global
        /// does not affect this object. It is sent as the last procedure argument.
        /// </summary>
        int mlUID;

        public void Blank()
        {
            BlankBase();
        }

        public void Commit()
        {
            CommitBase();
        }

        /// <summary>
        /// Sets `miAuditLevel` and `mlUID` but does not blank `mtProps`; call `Blank` before
        /// filling a new object.
        /// </summary>
        public cProductActDetail()
        {
            miAuditLevel = 2;
            mlUID = BOGlobals.glUID;
        }

        /// <summary>
        /// Resets every field to the value `sDbFormat` treats as empty. After this,
        /// `ProductActDetailId` is 0 and the nullable ids, `Status`, `ResFileNumberType` and
        /// `CureDate` are all written as Null.
        /// </summary>
        void BlankBase()
        {
            mtProps.ProductActDetailId = 0;
            mtProps.ProductActHeaderId = 0;
            mtProps.ProductId = 0;
            mtProps.UomId = 0;
            mtProps.StockRoomId = 0;
            mtProps.StockRoomBinId = 0;
            mtProps.Qty = 0;
            mtProps.UnitCost = 0;
            mtProps.ExtendedCost = 0;
            mtProps.Status = "";
            mtProps.LotNumber = 0;
            // This date is the "no date" sentinel; `sDbFormat` compares against the same value to
            // emit Null, so the two must stay identical.
            mtProps.CureDate = System.Convert.ToDateTime("1900/01/01");
            mtProps.ProductInstanceId = 0;
            mtProps.CustomerOrderLineId = 0;
            mtProps.VendorOrderLineId = 0;
            mtProps.CurrencyId = 0;
            mtProps.GLAccountId = 0;
            mtProps.ExchRate = 0;
            mtProps.ExAmount = 0;
            mtProps.IsConsignment = "";
            mtProps.PhysicalCount = 0;
            mtProps.StockReserved = "";
            mtProps.ResFileNumberId = 0;
            mtProps.ResFileNumberType = "";
            mtProps.ResCustomerOrderId = 0;
            mtProps.ResWorkOrderId = 0;
        }

        public int ProductActDetailId
        {
            get { return mtProps.ProductActDetailId; }
            set { mtProps.ProductActDetailId = value; }
        }

        public int ProductActHeaderId
        {
            get { return mtProps.ProductActHeaderId; }
            set { mtProps.ProductActHeaderId = value; }
        }

        public int ProductId
        {
            get { return mtProps.ProductId; }
            set { mtProps.ProductId = value; }
        }

        public int UomId
        {
            get { return mtProps.UomId; }
            set { mtProps.UomId = value; }
        }

        public int StockRoomId
        {
            get { return mtProps.StockRoomId; }
            set { mtProps.StockRoomId = value; }
        }

        public int StockRoomBinId
        {
            get { return mtProps.StockRoomBinId; }
            set { mtProps.StockRoomBinId = value; }
        }

        public decimal Qty
        {
            get { return mtProps.Qty; }
            set { mtProps.Qty = value; }
        }

        public decimal UnitCost
        {
            get { return mtProps.UnitCost; }
            set { mtProps.UnitCost = value; }
        }

        public decimal ExtendedCost
        {
            get { return mtProps.ExtendedCost; }
            set { mtProps.ExtendedCost = value; }
        }

        public string Status
        {
            get { return mtProps.Status; }
            set { mtProps.Status = value; }
        }

        public int GLAccountId
        {
            get { return mtProps.GLAccountId; }
            set { mtProps.GLAccountId = value; }
        }

        public decimal ExchRate
        {
            get { return mtProps.ExchRate; }
            set { mtProps.ExchRate = value; }
        }

        public decimal ExAmount
        {
            get { return mtProps.ExAmount; }
            set { mtProps.ExAmount = value; }
        }

        public string IsConsignment
        {
            get { return mtProps.IsConsignment; }
            set { mtProps.IsConsignment = value; }
        }

        public decimal PhysicalCount
        {
            get { return mtProps.PhysicalCount; }
            set { mtProps.PhysicalCount = value; }
        }

        public string StockReserved
        {
            get { return mtProps.StockReserved; }
            set { mtProps.StockReserved = value; }
        }

        public int CurrencyId
        {
            get { return mtProps.CurrencyId; }
            set { mtProps.CurrencyId = value; }
        }

        public string ResFileNumberType
        {
            get { return mtProps.ResFileNumberType; }
            set { mtProps.ResFileNumberType = value; }
        }

        /// <summary>
        /// Returns one field as a SQL literal ready to splice into the command. Ids where 0 means
        /// unset, blank strings and the sentinel date become the bare word Null. Non-empty strings
        /// are trimmed and quoted, and decimals are written in invariant form. An unknown name
        /// falls through and returns "".
        /// </summary>
        string sDbFormat(string asName)
        {
            string sDateFormat = "yyyy/MM/dd HH:mm:ss";
            switch (asName)
            {
                case "ProductActDetailId":
                    return mtProps.ProductActDetailId.ToString();

                case "ProductActHeaderId":
                    return mtProps.ProductActHeaderId.ToString();

                case "ProductId":
                    return mtProps.ProductId.ToString();

                case "UomId":
                    return mtProps.UomId.ToString();

                case "StockRoomId":
                    return mtProps.StockRoomId.ToString();

                case "StockRoomBinId":
                    // A bin id of 0 means no bin, so the column receives Null rather than 0. The
                    // other optional ids below follow the same rule.
                    if (mtProps.StockRoomBinId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.StockRoomBinId.ToString();
                    }

                case "Qty":
                    // The invariant culture keeps the decimal point as '.', e.g. 1234.5 stays
                    // "1234.5" rather than "1234,5", which would add an extra item to the
                    // comma-separated argument list.
                    return mtProps.Qty.ToString(CultureInfo.InvariantCulture);

                case "UnitCost":
                    return mtProps.UnitCost.ToString(CultureInfo.InvariantCulture);

                case "ExtendedCost":
                    return mtProps.ExtendedCost.ToString(CultureInfo.InvariantCulture);

                case "Status":
                    if (mtProps.Status.Trim() == "")
                    {
                        return "Null";
                    }
                    else
                    {
                        // Embedded single quotes are doubled so the literal stays intact, e.g. "
                        // a'b " becomes 'a''b'.
                        return ("'" + mtProps.Status.Trim().Replace("'", "''") + "'");
                    }

                case "LotNumber":
                    if (mtProps.LotNumber == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.LotNumber.ToString();
                    }

                case "CureDate":
                    // Only the exact sentinel maps to Null; any other date is written as
                    // `yyyy/MM/dd HH:mm:ss` using the invariant culture, so the separators stay
                    // '/' and ':' whatever the machine's locale.
                    if (mtProps.CureDate == System.Convert.ToDateTime("1900/01/01"))
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.CureDate.ToString(sDateFormat, CultureInfo.InvariantCulture) + "'");
                    }

                case "ProductInstanceId":
                    if (mtProps.ProductInstanceId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.ProductInstanceId.ToString();
                    }

                case "CustomerOrderLineId":
                    if (mtProps.CustomerOrderLineId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.CustomerOrderLineId.ToString();
                    }

                case "VendorOrderLineId":
                    if (mtProps.VendorOrderLineId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.VendorOrderLineId.ToString();
                    }

                case "CurrencyId":
                    if (mtProps.CurrencyId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.CurrencyId.ToString();
                    }

                case "GLAccountId":
                    if (mtProps.GLAccountId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.GLAccountId.ToString();
                    }

                case "ExchRate":
                    return mtProps.ExchRate.ToString(CultureInfo.InvariantCulture);

                case "ExAmount":
                    return mtProps.ExAmount.ToString(CultureInfo.InvariantCulture);

                case "IsConsignment":
                    // Unlike `Status`, an empty value here is sent as the quoted empty string ''
                    // rather than Null; `StockReserved` behaves the same way.
                    return ("'" + mtProps.IsConsignment.Trim().Replace("'", "''") + "'");

                case "PhysicalCount":
                    return mtProps.PhysicalCount.ToString(CultureInfo.InvariantCulture);

                case "StockReserved":
                    return ("'" + mtProps.StockReserved.Trim().Replace("'", "''") + "'");

                case "ResFileNumberId":
                    if (mtProps.ResFileNumberId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.ResFileNumberId.ToString();
                    }

                case "ResFileNumberType":
                    if (mtProps.ResFileNumberType.Trim() == "")
                    {
                        return "Null";
                    }
                    else
                    {
                        return ("'" + mtProps.ResFileNumberType.Trim().Replace("'", "''") + "'");
                    }

                case "ResCustomerOrderId":
                    if (mtProps.ResCustomerOrderId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.ResCustomerOrderId.ToString();
                    }

                case "ResWorkOrderId":
                    if (mtProps.ResWorkOrderId == 0)
                    {
                        return "Null";
                    }
                    else
                    {
                        return mtProps.ResWorkOrderId.ToString();
                    }
            }
            // Reached only for a name with no case; such a name would leave an empty slot in
            // `InsertValues`.
            return "";
        }

        /// <summary>
        /// Builds the comma-separated argument list in the order the procedure's parameters follow;
        /// adding or moving a field means changing that order on both sides. `ProductActDetailId`
        /// is left out because `CommitBase` passes it separately as the first argument.
        /// </summary>
        string InsertValues()
        {
            return ""
+ sDbFormat("ProductActHeaderId") + ", "
+ sDbFormat("ProductId") + ", "
+ sDbFormat("UomId") + ", "
+ sDbFormat("StockRoomId") + ", "
+ sDbFormat("StockRoomBinId") + ", "
+ sDbFormat("Qty") + ", "
+ sDbFormat("UnitCost") + ", "
+ sDbFormat("ExtendedCost") + ", "
+ sDbFormat("Status") + ", "
+ sDbFormat("LotNumber") + ", "
+ sDbFormat("CureDate") + ", "
+ sDbFormat("ProductInstanceId") + ", "
+ sDbFormat("CustomerOrderLineId") + ", "
+ sDbFormat("VendorOrderLineId") + ", "
+ sDbFormat("CurrencyId") + ", "
+ sDbFormat("GLAccountId") + ", "
+ sDbFormat("ExchRate") + ", "
+ sDbFormat("ExAmount") + ", "
+ sDbFormat("IsConsignment") + ", "
+ sDbFormat("PhysicalCount") + ", "
+ sDbFormat("StockReserved") + ", "
+ sDbFormat("ResFileNumberId") + ", "
+ sDbFormat("ResFileNumberType") + ", "
+ sDbFormat("ResCustomerOrderId") + ", "
+ sDbFormat("ResWorkOrderId");
        }

        /// <summary>
        /// The command's arguments are the current detail id (0 after `Blank`), the value list, the
        /// audit level, an empty string and the user id. Per-object state is only updated from the
        /// first column of the first returned row.
        /// </summary>
        void CommitBase()
        {
            // Set up the connection first
            if (BOGlobals.conn == null)
            {
                // Reused if already open, which is how several commits share one connection inside
                // a transaction.
                BOGlobals.conn = new SqlConnection("server=" + BOGlobals.gsServer
                                                + ";database=" + BOGlobals.gsDatabase
                                                + ";user=" + BOGlobals.gsUser
                                                + ";password=" + BOGlobals.gsPassword);
                BOGlobals.conn.Open();
            }

            // Do the commit
            string sCommand = string.Format("exec zsp_ProductActDetailCommit {0}, {1}, {2}, '', {3}"
                , mtProps.ProductActDetailId.ToString(), InsertValues(), miAuditLevel, mlUID.ToString());

            SqlCommand myCommand;
            // Inside a transaction the command must be enlisted in `BOGlobals.trans`, since a
            // command on a connection with an active transaction has to belong to it.
            if (BOGlobals.gbInTransaction == false)
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn);
            }
            else
            {
                myCommand = new SqlCommand(sCommand, BOGlobals.conn, BOGlobals.trans);
            }

            // Disposing the reader before `Close` releases the connection for the next command.
            using (SqlDataReader sqlRead = myCommand.ExecuteReader())
            {
                if (sqlRead.Read())
                {
                    // Stores the id returned by the procedure, so a later `Commit` on this object
                    // sends that id instead of the old one. If no row comes back, the previous id
                    // is kept.
                    mtProps.ProductActDetailId = sqlRead.GetInt32(0);
                }
            }

            // Close up shop
            if (BOGlobals.gbInTransaction == false)
            {
                // Outside a transaction each commit opens and closes its own connection. Inside
                // one, the connection is left open for the caller to finish the transaction.
                BOGlobals.conn.Close();
                BOGlobals.conn = null;
            }
        }
    }
}
