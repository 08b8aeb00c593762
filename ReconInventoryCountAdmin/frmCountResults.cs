/*
 * Reads a count-results spreadsheet loaded in the form, checks its header row, and stores each new
 * row as an inventory count record through the business-object layer. It then, for cycle counts
 * unless bypassed, links each counted product to the CYCLECOUNT product as a zero-quantity
 * component and marks the rows as counted. Finally it gathers every unadjusted count row with a
 * non-zero variance into one pending manual ADJUST activity header with one detail line per
 * mappable row. The whole flow runs in the import button's click handler, reusing a few business
 * objects whose loaded row changes with each Load call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ReconInventoryCountAdminBO;
using DevExpress.Spreadsheet;

namespace ReconInventoryCountAdmin
{
    public partial class frmCountResults : DevExpress.XtraEditors.XtraForm
    {
        public frmCountResults()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole import synchronously on the UI thread; the wait cursor and disabled
        /// button are restored on each early return after the import starts and at the end.
        /// </summary>
        private void simpleButtonImportIntoRecon_Click(object sender, EventArgs e)
        {
            //Check Headers Are As We Need
            int i = 0;
            int RowCount = 0;
            // Must hold exactly 22 entries in spreadsheet column order, because the check below
            // walks indexes 0 to 21 and the row mapping reads columns by these same positions.
            string[] Headers = new string[]
				{"cyvetia_inventoryid",
				"cyvetia_productid",
				"cyvetia_uomid",
				"cyvetia_physicalcountid",
				"cyvetia_stocklocationid",
				"cyvetia_countbyid",
				"PhysicalCountName",
				"PhysicalCountDate",
				"Stock Location",
				"Part Number",
				"Part Description",
				"Unit Of Measure",
				"Stock Status",
				"Stock Qty",
				"Stock Value",
				"Count Qty",
				"Zero Entered?",
				"Counted By",
				"Count Date/Time",
				"Add In?",
				"Var Qty",
				"Var Value" };
            // Set once from the first imported row and then used to pick the count for the
            // cycle-count step.
            string PhysicalCountName = "";

            // Only the first worksheet is read; row 0 holds headers and data starts at row 1.
            DevExpress.Spreadsheet.Worksheet oSheet = spreadsheetControl1.Document.Worksheets[0];
            for (i = 0; i <= 21; i++)
            {
                if (oSheet[0, i].Value.ToString() != Headers[i])
                {
                    MessageBox.Show(string.Format("Column {0} Header Needs To Be {1}.  Please Ensure This Is The Correct Spreadsheet.",i,Headers[i]), "Headers Not Correct", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The key object first logs in to the server named in the settings and is then reused
            // to translate GUID ids into integer ids.
            cGuidKey oGuidKey = new cGuidKey();
            cStockLocation oStockLocation = new cStockLocation();
            oGuidKey.Login(Properties.Settings.Default.ReconServer, "ReconMaster", "sa", "<password>");

            //Count Number Of Rows
            RowCount = 0;
            i = 1;
            // Counting stops at the first blank cell in column 0, so any rows below a gap are
            // never imported.
            while (oSheet[i, 0].Value.ToString() != "")
            {
                i++;
                RowCount++;
            }
            if (RowCount == 0)
            {
                MessageBox.Show("There Appear To Be No Rows To Import","Cannot Import",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return;
            }
            //Import Values Into Recon
            this.Cursor = Cursors.WaitCursor;
            simpleButtonImportIntoRecon.Enabled = false;

            cInventoryCount oInventoryCount = new cInventoryCount();
            for (i = 1; i <= RowCount; i++)
            {
                //This Check Is Required Otherwise Can Take 2hrs To Import
                oInventoryCount.Load(string.Format("InventoryCountId = '{0}'", oSheet[i, 0].Value.ToString().Replace("'", "''")));

                // Rows whose id already exists are left untouched, which lets the same sheet be
                // imported again without duplicating records.
                if (oInventoryCount.EOF() == true)
                {
                    oInventoryCount.Blank();

                    oInventoryCount.InventoryCountId = new Guid(oSheet[i, 0].Value.ToString());
                    oInventoryCount.MarkAsCounted = "N";
                    oInventoryCount.Adjusted = "N";

                    oInventoryCount.ProductId = new Guid(oSheet[i, 1].Value.ToString());
                    oInventoryCount.UomId = new Guid(oSheet[i, 2].Value.ToString());
                    oInventoryCount.PhysicalCountId = new Guid(oSheet[i, 3].Value.ToString());
                    oInventoryCount.StockLocationId = new Guid(oSheet[i, 4].Value.ToString());

                    // A blank counter cell is stored as Guid.Empty instead of failing the Guid
                    // parse.
                    if (oSheet[i, 5].Value.ToString() != "")
                    {
                        oInventoryCount.CountById = new Guid(oSheet[i, 5].Value.ToString());
                    }
                    else
                    {
                        oInventoryCount.CountById = Guid.Empty;
                    }
                    oInventoryCount.PhysicalCountName = oSheet[i, 6].Value.ToString().Trim();
                    oInventoryCount.PhysicalCountDate = oSheet[i, 7].Value.DateTimeValue;
                    oInventoryCount.StockLocation = oSheet[i, 8].Value.ToString().Trim();
                    oInventoryCount.PartNumber = oSheet[i, 9].Value.ToString().Trim();
                    oInventoryCount.PartDescription = oSheet[i, 10].Value.ToString().Trim();
                    oInventoryCount.UnitOfMeasure = oSheet[i, 11].Value.ToString().Trim();
                    oInventoryCount.StockStatus = oSheet[i, 12].Value.ToString().Trim();
                    // Numeric cells go through decimal.Parse on their text, so a blank or
                    // non-numeric cell throws here.
                    oInventoryCount.StockQty = decimal.Parse(oSheet[i, 13].Value.ToString());
                    oInventoryCount.StockValue = decimal.Parse(oSheet[i, 14].Value.ToString());
                    oInventoryCount.CountQty = decimal.Parse(oSheet[i, 15].Value.ToString());
                    oInventoryCount.ZeroEntered = oSheet[i, 16].Value.ToString().Trim();
                    oInventoryCount.CountedBy = oSheet[i, 17].Value.ToString().Trim();
                    // A blank count time falls back to the physical count date, so CountTs always
                    // has a value.
                    if (oSheet[i, 18].Value.ToString() == "")
                    {
                        oInventoryCount.CountTs = oInventoryCount.PhysicalCountDate;
                    }
                    else
                    {
                        oInventoryCount.CountTs = oSheet[i, 18].Value.DateTimeValue;
                    }
                    oInventoryCount.AddIn = oSheet[i, 19].Value.ToString().Trim();
                    oInventoryCount.VarQty = decimal.Parse(oSheet[i, 20].Value.ToString());
                    oInventoryCount.VarValue = decimal.Parse(oSheet[i, 21].Value.ToString());

                    oInventoryCount.Commit();
                }
                // Only the first row sets the name, so a sheet mixing several counts is handled
                // under the first one's name.
                if (PhysicalCountName == "")
                {
                    PhysicalCountName = oInventoryCount.PhysicalCountName;
                }
            }
            //Stockloss
            if (PhysicalCountName.Contains("Cycle Count") && checkEditBypass.Checked == false)
            {
                cGLFiscalYear oGLFiscalYear = new cGLFiscalYear();
                cProduct oProduct = new cProduct();
                cProductComponent oProductComponent = new cProductComponent();

                oGLFiscalYear.Load("1=1");

                // The cycle-count step needs this product as the parent; without it the import
                // stops before any adjustment is made, though the count rows are already stored.
                oProduct.Load("DeletedFlag = 'N' AND ProductCode = 'CYCLECOUNT' ORDER BY ProductCode");
                if (oProduct.EOF() == true)
                {
                    this.Cursor = Cursors.Default;
                    simpleButtonImportIntoRecon.Enabled = true;
                    MessageBox.Show("Cannot Locate CYCLECOUNT Product For Logging Items Already Counted", "Cannot Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Selects every not-yet-counted row for this count name, not only rows added by
                // this run.
                oInventoryCount.Load(string.Format("MarkAsCounted = 'N' AND PhysicalCountName = '{0}'", PhysicalCountName.Replace("'","''")));
                while (oInventoryCount.EOF() == false)
                {
                    oInventoryCount.ItemSet();

                    // Product GUIDs are mapped to the integer product id through the key table;
                    // rows without a mapping stay unmarked and are retried next time.
                    oGuidKey.Load(string.Format("GuidKeyId = '{0}' AND ForTable = 'Product'",oInventoryCount.ProductId));
                    if (oGuidKey.EOF() == false)
                    {
                        // The link is created only if missing, so repeated runs add at most one
                        // zero-quantity component per product.
                        oProductComponent.Load(string.Format("ProductId = {0} AND ComponentId = {1}", oProduct.ProductId, oGuidKey.IntKeyId));
                        if (oProductComponent.EOF() == true)
                        {
                            oProductComponent.Blank();

                            oProductComponent.ProductId = oProduct.ProductId;
                            oProductComponent.ComponentId = oGuidKey.IntKeyId;
                            oProductComponent.Qty = 0.0m;
                            oProductComponent.FixedCost = "N";
                            oProductComponent.UnitCost = 0.0m;
                            oProductComponent.CurrencyId = 1;
                            oProductComponent.SubCost = 0.0m;
                            oProductComponent.Commit();
                        }

                        oInventoryCount.MarkAsCounted = "Y";
                        oInventoryCount.Commit();
                    }
                    oInventoryCount.MoveNext();
                }
            }
            
            //First Off Need To Create Product Activity Header As Counting Is Complete
            cProductActHeader oProductActHeader = new cProductActHeader();
            cProductActDetail oProductActDetail = new cProductActDetail();

            // This query has no count-name filter, so unadjusted non-zero variances from earlier
            // imports are also swept into this adjustment.
            oInventoryCount.Load("Adjusted = 'N' AND VarQty <> 0 ORDER BY PartNumber");
            if (oInventoryCount.EOF() == true)
            {
                this.Cursor = Cursors.Default;
                simpleButtonImportIntoRecon.Enabled = true;
                MessageBox.Show("No Items For Adjustment.  Skipping Creation Of Inventory Adjustment.", "No Items", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The form closes here even though the count rows were stored, since nothing
                // remains to adjust.
                this.Close();
                return;
            }

            while (oInventoryCount.EOF() == false)
            {
                oInventoryCount.ItemSet();
                // The header id is zero until the first commit assigns it, so later rows reuse
                // this one header; its date and comment come from the first row in part-number
                // order.
                if (oProductActHeader.ProductActHeaderId == 0)
                {
                    //Only Want To Create One Header
                    oProductActHeader.Blank();

                    oProductActHeader.ActivityDate = oInventoryCount.PhysicalCountDate.Date;
                    oProductActHeader.EmployeeId = 35;      //System ID
                    oProductActHeader.TransactionType = "ADJUST";
                    oProductActHeader.Posted = "N";
                    oProductActHeader.Comments = oInventoryCount.PhysicalCountName;
                    oProductActHeader.CreationTs = DateTime.Now;
                    oProductActHeader.ApprovalStatus = "PEN";
                    oProductActHeader.IsManual = "Y";       //Must Be Manual So Shows In List
                    oProductActHeader.CompanyId = 1;

                    oProductActHeader.Commit();
                }

                //Now Start Processing Lines
                oProductActDetail.Blank();

                // The same detail object is blanked and refilled for each row, so every committed
                // line gets its own new record.
                oProductActDetail.ProductActHeaderId = oProductActHeader.ProductActHeaderId;

                oGuidKey.Load(string.Format("GuidKeyId = '{0}' AND ForTable = 'Product'", oInventoryCount.ProductId));
                oProductActDetail.ProductId = oGuidKey.IntKeyId;
                // Captured before the UOM lookup because the next Load replaces the key object's
                // EOF state.
                bool bMapped = oGuidKey.EOF() == false;

                oGuidKey.Load(string.Format("GuidKeyId = '{0}' AND ForTable = 'UOM'", oInventoryCount.UomId));
                oProductActDetail.UomId = oGuidKey.IntKeyId;

                // A row whose product or unit has no key mapping gets no line and stays unadjusted,
                // so it is picked up again on a later run.
                if (bMapped == false || oGuidKey.EOF() == true)
                {
                    oInventoryCount.MoveNext();
                    continue;
                }

                // The stock location GUID gives both the stockroom and bin ids for the line.
                oStockLocation.Load(string.Format("StockLocationId = '{0}'", oInventoryCount.StockLocationId));
                oProductActDetail.StockRoomId = oStockLocation.StockroomId;
                oProductActDetail.StockRoomBinId = oStockLocation.StockroomBinId;

                oProductActDetail.Qty = oInventoryCount.VarQty;
                oProductActDetail.ExtendedCost = oInventoryCount.VarValue;
                // VarQty is never zero here because the query excludes it; for example a variance
                // of -4 units worth -10.00 gives a unit cost of 2.5.
                oProductActDetail.UnitCost = oInventoryCount.VarValue / oInventoryCount.VarQty;
                oProductActDetail.Status = oInventoryCount.StockStatus;
                oProductActDetail.GLAccountId = 97567;   //Fixed

                oProductActDetail.ExchRate = 10000000;
                oProductActDetail.ExAmount = 0.0m;
                oProductActDetail.IsConsignment = "N";
                oProductActDetail.StockReserved = "N";
                oProductActDetail.CurrencyId = 1;
                oProductActDetail.PhysicalCount = -1;
                oProductActDetail.ResFileNumberType = "B"; //Batch ID

                oProductActDetail.Commit();
                
                // Marking the row adjusted and recording the header and detail ids keeps it out of
                // the next run's adjustment query.
                oInventoryCount.Adjusted = "Y";
                oInventoryCount.ProductActHeaderId = oProductActHeader.ProductActHeaderId;
                oInventoryCount.ProductActDetailId = oProductActDetail.ProductActDetailId;
                oInventoryCount.Commit();

                oInventoryCount.MoveNext();
            }
            this.Cursor = Cursors.Default;
            simpleButtonImportIntoRecon.Enabled = true;
            // The adjustment is left with pending approval status and is not posted by this code.
            MessageBox.Show("Inventory Adjustment Created Into Pending Approval.  Check Recon.", "Operation Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }
    }
}
