/*
 * Shows the pharmacy's medicine movements (purchases, sales, transfers and losses) in one paged,
 * filterable grid, and routes each row to the matching insert or edit control by its
 * OPERATION_TYPE value. The constructor sets up input tabs, grid columns and four edit-role
 * controls, fills the first page, and subscribes to the validation idle process so the grid
 * refreshes when validation changes. Paging and page loads read the text and date filters from
 * mobjFilter. Each refresh first stores the confirmed inventory date, then colors each row from a
 * per-load cache of validation colors keyed by message ID, and grays rows dated on or before that
 * inventory. Removal is blocked for movements covered by a message already sent, accepted or
 * saved; otherwise the type-specific remover asks for confirmation, adjusts the lot's stock when
 * the inventory allows it, and deletes the movement link.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;


namespace WinApp.Sections
{
    public partial class MovimentationSectionControl : TableSectionControl
    {
        #region Constructor

        public MovimentationSectionControl()
            : base()
        {
            InitializeComponent();

            // The four tabs are added in the order Entradas, Saídas, Transferências, Perdas, which
            // is the order the legend click handlers below rely on when they set TabSelected to 0,
            // 1, 2 and 3. Each tab gets its own new input control, separate from the edit-role
            // controls held in the fields.
            this.AddInput("Entradas", "CTRL + N", true, Keys.N, new Inputs.PurchaseMedicineInputControl());
            this.AddInput("Saídas", "CTRL + S", true, Keys.S, new Inputs.SellMedicineInputControl());
            this.AddInput("Transferências", "CTRL + T", true, Keys.T, new Inputs.TransferMedicineInputControl());
            this.AddInput("Perdas", "CTRL + P", true, Keys.P, new Inputs.LostMedicineInputControl());
            this.TabSelected = 0;

            this.FilterControl = mobjFilter;

            // imageListIcon holds green, red, yellow and blue at indexes 1 to 4, the same colors
            // the legend uses for purchase, sale, transfer and loss, matching EnumMovimentation
            // values 1 to 4 stored in OPERATION_TYPE.
            this.SetImageIconField("OPERATION_TYPE", this.imageListIcon);
            this.AddColumnField("OPERATION_DATE", "Data", "{0:dd/MM/yy}", 60);
            this.AddColumnField("OPERATION", "Histórico", 200);
            this.AddColumnField("DOCUMENT_NUMBER", "Nº Documento", 100);
            this.AddColumnField("PRODUCT_NAME", "Medicamento", 200);
            this.AddColumnField("MANUFACTURE_GROUP_NUMBER", "Lote", 80);
            this.AddColumnField("PRODUCT_LENGTH", "Quantidade", 80);

            // The first fill uses an empty text filter and the full DateTime range, so every
            // movement is requested before any filter is applied.
            this.FillTable(ViewMedicine.SelectToGridView("", System.DateTime.MinValue, System.DateTime.MaxValue));

            // These field instances are only used for editing a selected row, so each is switched
            // to the Edit role. OnRowSelectionChanged swaps them into EditControl, and
            // OnRowUpdateRequest reloads their rows.
            this.mobjPurchaseMedicineEditControl.InputRole = Inputs.InputControl.InputRoles.Edit;
            this.mobjLostMedicineEditControl.InputRole = Inputs.InputControl.InputRoles.Edit;
            this.mobjSellEditControl.InputRole = Inputs.InputControl.InputRoles.Edit;
            this.mobjTransferEditControl.InputRole = Inputs.InputControl.InputRoles.Edit;
            this.AdjustEditBounds(this.mobjSellEditControl);

            // The idle process is looked up by the name "Validation" on the NotificationSender
            // singleton and cast directly. A process registered under that name with a different
            // type would make the cast throw.
            IdleProcesses.ValidationIdleProcess objValidationIdleProc = (IdleProcesses.ValidationIdleProcess)
                NotificationSender.Instance.GetIdleProcesss("Validation");
            objValidationIdleProc.OnValidationChanged += objValidationIdleProc_OnValidationChanged;
        }

        /// <summary>
        /// The event may be raised outside the UI thread, so the refresh is posted to this
        /// control's thread with BeginInvoke. Any exception is swallowed, which covers BeginInvoke
        /// throwing when the control's handle is not yet created or has been destroyed.
        /// </summary>
        void objValidationIdleProc_OnValidationChanged()
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(UpdateForValidation));
            }
            catch { }
        }

        /// <summary>
        /// Reloading the table clears mobjMessageColorMap, so every row's validation color is
        /// looked up again after a validation change.
        /// </summary>
        private void UpdateForValidation()
        {
            this.RefreshTable();
        }

        #endregion

        #region Function Declarations
        #region Protected Functions
        /// <summary>
        /// Filters[0] is the text filter, and Filters[1] and Filters[2] are the start and end
        /// dates. A null date falls back to the open bound (MinValue or MaxValue). When hasFilter
        /// is false, neither the dates nor the text are used.
        /// </summary>
        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            // DateTime.Parse uses the current culture and throws FormatException on text it can't
            // read, so the filter's date strings must be in a parseable format.
            System.DateTime dtBegin = (!hasFilter || mobjFilter.Filters[1] == null) ?
                System.DateTime.MinValue : System.DateTime.Parse(mobjFilter.Filters[1]);
            System.DateTime dtEnd = (!hasFilter || mobjFilter.Filters[2] == null) ?
                System.DateTime.MaxValue : System.DateTime.Parse(mobjFilter.Filters[2]);
            return ViewMedicine.GetPagesCount(rowsPerPage, 
                hasFilter ? mobjFilter.Filters[0] : string.Empty, dtBegin, dtEnd);
        }

        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            // The color cache only lives for one page load. Clearing it here makes OnItemFill
            // query each message's state again, so a message whose validation state changed shows
            // its new color.
            mobjMessageColorMap.Clear();
            if (hasFilter)
            {
                // Same fallback as GetPagesCount: a null start or end date becomes the open bound,
                // so a filter with text only still covers every date.
                System.DateTime dtBegin = (mobjFilter.Filters[1] == null) ? 
                    System.DateTime.MinValue : System.DateTime.Parse(mobjFilter.Filters[1]);
                System.DateTime dtEnd = (mobjFilter.Filters[2] == null) ? 
                    System.DateTime.MaxValue : System.DateTime.Parse(mobjFilter.Filters[2]);

                this.FillTable(ViewMedicine.SelectToGridView(
                    offset, length, mobjFilter.Filters[0], dtBegin, dtEnd));
            }
            else
            {
                this.FillTable(ViewMedicine.SelectToGridView(offset, length, 
                    string.Empty, System.DateTime.MinValue, System.DateTime.MaxValue));
            }
        }

        protected override void OnRowUpdateRequest(System.Data.DataRow objOldDataRow)
        {
            // The row is reloaded from the database and swapped into the grid. The fresh row is
            // then given to the edit control of the same movement type, so an open editor doesn't
            // keep showing stale values. A type outside the four cases updates the grid only.
            DataRow objUpdatedDataRow = ViewMedicine.SelectRow(objOldDataRow);
            this.UpdateRow(objOldDataRow, objUpdatedDataRow);

            EnumMovimentation objMovimentationType = (EnumMovimentation)objOldDataRow["OPERATION_TYPE"];
            switch (objMovimentationType)
            {
                case EnumMovimentation.Purchase: 
                    mobjPurchaseMedicineEditControl.InputDataRow = objUpdatedDataRow;
                    break;

                case EnumMovimentation.Lost:
                    mobjLostMedicineEditControl.InputDataRow = objUpdatedDataRow;
                    break;

                case EnumMovimentation.Sell:
                    mobjSellEditControl.InputDataRow = objUpdatedDataRow;
                    break;

                case EnumMovimentation.Transfer:
                    mobjTransferEditControl.InputDataRow = objUpdatedDataRow;
                    break;
            }
        }

        protected override void OnRowSelectionChanged(System.Data.DataRow dataRow)
        {
            // All four legend labels are reset to regular weight first, so at most one is bold
            // after the switch below, the one matching the selected row's type.
            lbPurchase.Font = new System.Drawing.Font("Tahoma", 8F);
            lbSell.Font = new System.Drawing.Font("Tahoma", 8F);
            lbTransfer.Font = new System.Drawing.Font("Tahoma", 8F); 
            lbLost.Font = new System.Drawing.Font("Tahoma", 8F);

            if (dataRow != null)
            {
                EnumMovimentation objMovimentationType = (EnumMovimentation)dataRow["OPERATION_TYPE"];
                switch (objMovimentationType)
                {
                    case EnumMovimentation.Purchase:
                        this.EditControl = mobjPurchaseMedicineEditControl;
                        lbPurchase.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
                        break;

                    case EnumMovimentation.Lost:
                        this.EditControl = mobjLostMedicineEditControl;
                        lbLost.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold); 
                        break;

                    case EnumMovimentation.Sell:
                        this.EditControl = mobjSellEditControl;
                        lbSell.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold); 
                        break;

                    case EnumMovimentation.Transfer:
                        this.EditControl = mobjTransferEditControl;
                        lbTransfer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold); 
                        break;
                }
                this.EditControl.InputDataRow = dataRow;
            }
            else
            {
                // With no row selected, the edit area is cleared rather than left on the previous
                // row's editor.
                this.EditControl = null;
            }
        }

        protected override bool OnRowRemoved(DataRow dataRow)
        {
            if (dataRow != null)
            {
                System.DateTime dtOperation 
                    = System.Convert.ToDateTime(dataRow["OPERATION_DATE"]);
                // The movement date is matched against the validation messages; -1 means no
                // message covers that date, and the state check is skipped.
                long lngTopMessageID = TopMessage.GetTopMessageIDIntersection(dtOperation);
                
                if (lngTopMessageID != -1)
                {
                    TopMessage objTopMessage = new TopMessage(lngTopMessageID);
                    ValidationUtils.MessageStates objMsgState 
                        = ValidationUtils.GetMessageState(objTopMessage);
                    switch (objMsgState)
                    {
                        // Sended, Accepted and Saved all block removal. Any other state falls
                        // through to the normal type-specific removal.
                        case ValidationUtils.MessageStates.Sended:
                        case ValidationUtils.MessageStates.Accepted:
                        case ValidationUtils.MessageStates.Saved:
                            MessageBox.Show(this, "Não é possivel remover uma movimentação que já foi enviada ou aceita pela ANVISA.", 
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        default:
                            break;
                    }
                }

                // Returns true only when the type-specific remover deleted the link. A null row,
                // an unknown type or a cancelled confirmation all return false.
                EnumMovimentation objMovimentationType = (EnumMovimentation)dataRow["OPERATION_TYPE"];
                switch (objMovimentationType)
                {
                    case EnumMovimentation.Purchase:
                        return RemovePurchase(dataRow);
                        
                    case EnumMovimentation.Lost:
                        return RemoveLost(dataRow);
      
                    case EnumMovimentation.Sell:
                        return RemoveSell(dataRow);
      
                    case EnumMovimentation.Transfer:
                        return RemoveTransfer(dataRow);
                }
            }
            return false;
        }

        /// <summary>
        /// A purchase added its quantity to the lot, so removing it subtracts that quantity again.
        /// When the store can still be updated for the purchase date, the lot must hold at least
        /// the purchased quantity. For example, a lot now at 3 units whose purchase brought in 5
        /// would drop to -2, so removal is refused before the user is asked to confirm.
        /// </summary>
        private bool RemovePurchase(DataRow dataRow)
        {
            if (dataRow != null)
            {
                long selectedID = System.Convert.ToInt64(dataRow["id"]);
                RelPurchaseManufactureGroup objRelPurchaseManufactureGroup 
                    = new RelPurchaseManufactureGroup(selectedID);
                ManufactureGroup objManufactureGroup = new ManufactureGroup(
                    objRelPurchaseManufactureGroup.ManufactureGroupId);

                Purchase objPurchase = new Purchase(objRelPurchaseManufactureGroup.PurchaseId);
                if (Inventory.CanUpdateStore(objPurchase.PurchaseDate)
                    && objManufactureGroup.ProductLength < objRelPurchaseManufactureGroup.ProductLength)
                {
                    MessageBox.Show(this,
                        string.Format("Não será possível apagar essa venda, pois o estoque ficaria negativo "),
                        Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    return false;
                }

                if (MessageBox.Show(this, string.Format("Você deseja remover está entrada ?"), 
                    Application.ProductName, MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The lot's stock is only changed when Inventory allows updates for the
                    // purchase date. Otherwise only the movement link is deleted and the lot
                    // quantity stays as it is.
                    if (Inventory.CanUpdateStore(objPurchase.PurchaseDate))
                    {
                        objManufactureGroup.ProductLength -= objRelPurchaseManufactureGroup.ProductLength;
                        objManufactureGroup.Update();
                    }
                    objRelPurchaseManufactureGroup.Delete();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A loss took stock out of the lot, so removing it adds the lost quantity back. For
        /// example, a lot at 10 with a loss of 2 returns to 12. The stock change only happens when
        /// the loss date still allows store updates; the link is deleted either way.
        /// </summary>
        private bool RemoveLost(DataRow dataRow)
        {
            if (dataRow != null)
            {
                if (MessageBox.Show(this, string.Format("Você deseja remover a perda ?"), 
                    Application.ProductName, MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    long selectedID = System.Convert.ToInt64(dataRow["id"]);

                    RelLostManufactureGroup objRelLostManufactureGroup 
                        = new RelLostManufactureGroup(selectedID);
                    Lost objLost = new Lost(objRelLostManufactureGroup.LostId);
                    if (Inventory.CanUpdateStore(objLost.LostDate))
                    {
                        ManufactureGroup objManufactureGroup = new ManufactureGroup(
                           objRelLostManufactureGroup.ManufactureGroupId);

                        objManufactureGroup.ProductLength 
                            += objRelLostManufactureGroup.ProductLength;
                        objManufactureGroup.Update();
                    }
                    objRelLostManufactureGroup.Delete();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as RemoveLost: the sold quantity goes back to the lot only when the sale
        /// date still allows store updates, and the sale link is always deleted after confirmation.
        /// </summary>
        private bool RemoveSell(DataRow dataRow)
        {
            if (dataRow != null)
            {
                if (MessageBox.Show(this, string.Format("Você deseja remover a venda ?"), 
                    Application.ProductName, MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    long selectedID = System.Convert.ToInt64(dataRow["id"]);
                    RelSellManufactureGroup objRelSellManufactureGroup = new RelSellManufactureGroup(selectedID);
                    Sell objSell = new Sell(objRelSellManufactureGroup.SellId);
                    if (Inventory.CanUpdateStore(objSell.SellDate))
                    {
                        ManufactureGroup objManufactureGroup =
                            new ManufactureGroup(objRelSellManufactureGroup.ManufactureGroupId);
                        objManufactureGroup.ProductLength += objRelSellManufactureGroup.ProductLength;
                        objManufactureGroup.Update();
                    }
                    objRelSellManufactureGroup.Delete();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as RemoveSell: the transferred quantity is returned to the lot when the
        /// transfer date still allows store updates, then the transfer link is deleted.
        /// </summary>
        private bool RemoveTransfer(DataRow dataRow)
        {
            if (dataRow != null)
            {
                if (MessageBox.Show(this, string.Format("Você deseja remover a transferência ?"), 
                    Application.ProductName, MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    long selectedID = System.Convert.ToInt64(dataRow["id"]);

                    RelTransferManufactureGroup objRelTransferManufactureGroup
                        = new RelTransferManufactureGroup(selectedID);
                    Transfer objTransfer = new Transfer(objRelTransferManufactureGroup.TransferId);
                    if (Inventory.CanUpdateStore(objTransfer.TransferDate))
                    {
                        ManufactureGroup objManufactureGroup = new ManufactureGroup(
                            objRelTransferManufactureGroup.ManufactureGroupId);

                        objManufactureGroup.ProductLength += objRelTransferManufactureGroup.ProductLength;
                        objManufactureGroup.Update();
                    }
                    objRelTransferManufactureGroup.Delete();
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Runs before each refresh so OnItemFill can compare row dates with the last confirmed
        /// inventory. While an inventory is open, or when none is confirmed (-1), mdtInventoryDate
        /// keeps its previous value, which starts at MinValue.
        /// </summary>
        protected override void OnBeforeRefreshTable()
        {
            if (!Inventory.HasOpenInventory())
            {
                long lngInventoryID = Inventory.SelectInventoryConfirmed();
                if (lngInventoryID != -1)
                {
                    Inventory objInventory = new Inventory(lngInventoryID);
                    mdtInventoryDate = objInventory.InventoryDate;
                }
            }
        }


        protected override void OnItemFill(System.Windows.Forms.ListViewItem item, DataRow dataRow)
        {
            // A zero TOP_MESSAGE_ID is treated the same as null: the row is not tied to a message
            // and keeps its default color.
            if (!dataRow.IsNull("TOP_MESSAGE_ID"))
            {
                // Dados retornado em um DataTable, os valores DBNull permanecem.
                long lngMessageId = System.Convert.ToInt64(dataRow["TOP_MESSAGE_ID"]);
                if (lngMessageId != 0)
                {
                    // Many rows can share one message, so its validation color is computed once
                    // per page load and reused from mobjMessageColorMap.
                    if (!mobjMessageColorMap.ContainsKey(lngMessageId))
                    {
                        TopMessage objTopMessage = new TopMessage(lngMessageId);
                        System.Drawing.Color objValidationColor
                            = ValidationUtils.GetValidationColor(objTopMessage);
                        mobjMessageColorMap[lngMessageId] = objValidationColor;
                    }
                    item.BackColor = mobjMessageColorMap[lngMessageId];
                }
            }

            EnumMovimentation objMovimentationType = (EnumMovimentation)dataRow["OPERATION_TYPE"];
            if (objMovimentationType == EnumMovimentation.Lost)
            {
                // For losses the MOTIVE column holds a numeric motive code, so the history cell
                // (sub-item 2: icon field, date, history) is replaced by the motive name.
                item.SubItems[2].Text = Constants.LOST_MOTIVES_CONST.GetNameByValue(
                    System.Convert.ToInt32(dataRow["MOTIVE"]));
            }

            // This check comes after the validation color, so silver overrides it for rows on or
            // before the confirmed inventory date. Rows dated at MinValue are never grayed. With
            // mdtInventoryDate still at MinValue, no row can be both after and on or before it, so
            // nothing is grayed.
            System.DateTime dtOperaion = (System.DateTime)dataRow["OPERATION_DATE"];
            if (dtOperaion > System.DateTime.MinValue 
                && dtOperaion <= mdtInventoryDate)
            {
                item.BackColor = System.Drawing.Color.Silver;
            }

        }

        #endregion
        #endregion



        /// <summary>
        /// Values match the OPERATION_TYPE column, which is cast straight to this enum, and also
        /// the colored indexes 1 to 4 of imageListIcon.
        /// </summary>
        public enum EnumMovimentation : int
        {
            Purchase = 1,
            Sell = 2,
            Transfer = 3,
            Lost = 4
        }
        
        /// <summary>
        /// Each legend label and its picture box share a handler. A click expands the insert area
        /// and selects the tab added in the same position in the constructor: 0 purchases, 1 sales,
        /// 2 transfers, 3 losses.
        /// </summary>
        private void lbPurchase_Click(object sender, EventArgs e)
        {
            this.mhcInsert.Expanded = true;
            this.TabSelected = 0;
        }

        private void lbSell_Click(object sender, EventArgs e)
        {
            this.mhcInsert.Expanded = true;
            this.TabSelected = 1;
        }

        private void lbTransfer_Click(object sender, EventArgs e)
        {
            this.mhcInsert.Expanded = true;
            this.TabSelected = 2;
        }

        private void lbLost_Click(object sender, EventArgs e)
        {
            this.mhcInsert.Expanded = true;
            this.TabSelected = 3;
        }

    }
}
