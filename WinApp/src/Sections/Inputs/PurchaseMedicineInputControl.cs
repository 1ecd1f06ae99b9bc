/*
 * Records and edits medicine purchase entries. Each entry is made of a sale ticket, a purchase on
 * a receipt date, a lot with its quantity, and the row linking purchase and lot. SaveMovimentation
 * runs these steps in that order, each feeding its id to the next, and the link row is updated
 * when editing and inserted otherwise. Stock lives in the lot's ProductLength: a purchase adds its
 * quantity, and an edit first takes back the quantity saved earlier, read from the relation loaded
 * by LoadFields. Receipt dates before the inventory leave stock alone. Subclasses change the
 * relation query, the measure type and the lot insert through the virtual methods.
 */
namespace WinApp.Sections.Inputs
{
    using System;
    using System.Windows.Forms;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using TalnoZa;

    /// <summary>
    /// Inclusão e alteração das entradas (compras) de medicamentos: nota fiscal, fornecedor,
    /// medicamento, lote, quantidade e data de recebimento.
    /// </summary>
    public class PurchaseMedicineInputControl : MovimentationInputControl
    {
        protected TalnoZa.Data.TextBox.QueryHyperTextBox htbTicketSaleNumber;
        protected TalnoZa.HyperTextBox htbTicketSaleDate;
        protected TalnoZa.Data.TextBox.QueryHyperTextBox htbSupplier;
        protected TalnoZa.HyperTextBox htbPurchaseDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;

        /// <summary>
        /// Entrada em edição: guarda o lote e a quantidade gravados.
        /// </summary>
        private RelPurchaseManufactureGroup mobjRelPurchaseManufactureGroup;

        public PurchaseMedicineInputControl()
            : base()
        {
            InitializeComponent();
            InsertDateOnTop(htbPurchaseDate, DateTime.Now);
            InsertDateOnTop(htbTicketSaleDate, DateTime.Now);
        }

        #region Component Designer generated code
        /// <summary>
        /// The product, lot, quantity and receipt-date row is laid out by
        /// InitializeManufactureGroupRow, and only names and texts are set here. Three events are
        /// wired: choosing a ticket fills its date and supplier, an unknown supplier shows an
        /// error, and leaving the receipt date runs the inventory warning.
        /// </summary>
        private void InitializeComponent()
        {
            this.htbTicketSaleNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.htbTicketSaleDate = new TalnoZa.HyperTextBox();
            this.htbSupplier = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbManufactureGroupNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.htbPurchaseDate = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.htbTicketSaleNumber);
            this.pnlUserArea.Controls.Add(this.htbTicketSaleDate);
            this.pnlUserArea.Controls.Add(this.htbSupplier);
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.htbManufactureGroupNumber);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Controls.Add(this.htbPurchaseDate);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.label6);
            this.pnlUserArea.Controls.Add(this.label7);
            this.pnlUserArea.Size = new System.Drawing.Size(630, 188);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 131);
            this.pnlButtons.Size = new System.Drawing.Size(630, 57);
            this.pnlButtons.TabIndex = 8;
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 160);
            this.msgCtrl.Size = new System.Drawing.Size(630, 28);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 10);
            this.label1.Name = "label1";
            this.label1.Text = "Nº da Nota";
            // 
            // htbTicketSaleNumber
            // 
            this.htbTicketSaleNumber.Blocked = false;
            this.htbTicketSaleNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbTicketSaleNumber.DataFieldText = "NUMBER";
            this.htbTicketSaleNumber.DataFieldValue = "ID";
            this.htbTicketSaleNumber.IsDigits = true;
            this.htbTicketSaleNumber.IsDropDown = false;
            this.htbTicketSaleNumber.Limit = 20;
            this.htbTicketSaleNumber.Location = new System.Drawing.Point(20, 26);
            this.htbTicketSaleNumber.Name = "htbTicketSaleNumber";
            this.htbTicketSaleNumber.QuerySQL = "select id,number from ticket_sale where operation_type=1";
            this.htbTicketSaleNumber.ShowPopDown = true;
            this.htbTicketSaleNumber.Size = new System.Drawing.Size(163, 20);
            this.htbTicketSaleNumber.TabIndex = 0;
            this.htbTicketSaleNumber.SelectionChanged += new System.EventHandler(this.htbTicketSaleNumber_SelectionChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(186, 10);
            this.label2.Name = "label2";
            this.label2.Text = "Data Nota";
            // 
            // htbTicketSaleDate
            // 
            this.htbTicketSaleDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbTicketSaleDate.IsDropDown = false;
            this.htbTicketSaleDate.Location = new System.Drawing.Point(189, 26);
            this.htbTicketSaleDate.Mask = "00/00/00";
            this.htbTicketSaleDate.Name = "htbTicketSaleDate";
            this.htbTicketSaleDate.ShowPopDown = true;
            this.htbTicketSaleDate.Size = new System.Drawing.Size(59, 20);
            this.htbTicketSaleDate.TabIndex = 1;
            this.htbTicketSaleDate.ValidatingType = typeof(System.DateTime);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(251, 10);
            this.label3.Name = "label3";
            this.label3.Text = "Fornecedor";
            // 
            // htbSupplier
            // 
            this.htbSupplier.Blocked = true;
            this.htbSupplier.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbSupplier.DataFieldText = "NAME";
            this.htbSupplier.DataFieldValue = "ID";
            this.htbSupplier.IsDropDown = true;
            this.htbSupplier.Limit = 20;
            this.htbSupplier.Location = new System.Drawing.Point(254, 26);
            this.htbSupplier.Name = "htbSupplier";
            this.htbSupplier.QuerySQL = "select id,name from vw_supplier";
            this.htbSupplier.ShowPopDown = true;
            this.htbSupplier.Size = new System.Drawing.Size(364, 20);
            this.htbSupplier.TabIndex = 2;
            this.htbSupplier.ItemNotInCollection += new System.EventHandler(this.htbSupplier_ItemNotInCollection);
            // 
            // label4, htbProduct, label5, htbManufactureGroupNumber, label6, htbLength, label7, htbPurchaseDate
            // 
            InitializeManufactureGroupRow(49, 3, this.label4, this.label5, this.label6, this.label7, this.htbPurchaseDate);
            this.label4.Name = "label4";
            this.label5.Name = "label5";
            this.label6.Name = "label6";
            this.label7.Name = "label7";
            this.label7.Tag = "Data de Recebimento";
            this.label7.Text = "Data Receb.";
            this.htbManufactureGroupNumber.Blocked = false;
            this.htbManufactureGroupNumber.IsDropDown = false;
            this.htbLength.IsDigits = true;
            this.htbPurchaseDate.Name = "htbPurchaseDate";
            this.htbPurchaseDate.Leave += new System.EventHandler(this.htbPurchaseDate_Leave);
            // 
            // PurchaseMedicineInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PurchaseMedicineInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(630, 188);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Os lotes oferecidos são os do produto escolhido; o tipo de produto dos lotes vem daqui.
        /// </summary>
        protected override string ManufactureGroupQuery
        {
            // The {0} placeholder takes the chosen product id, so product 12 gives "... where
            // m.product_id=12".
            get { return "select m.id,m.number from manufacture_group m where m.product_id={0}"; }
        }

        protected override HyperTextBox DocumentDateBox
        {
            get { return htbTicketSaleDate; }
        }

        protected override Control FirstBox
        {
            get { return htbTicketSaleNumber; }
        }

        /// <summary>
        /// Nota, compra, lote e a relação da compra com o lote.
        /// </summary>
        protected override void SaveMovimentation()
        {
            // The order is required: the purchase needs the ticket id, and the relation needs the
            // lot and purchase ids.
            long lngTicketSaleID = InsertTicketSale();
            long lngPurchaseID = InsertPurchase(lngTicketSaleID);
            long lngManufactureGroupID = InsertManufactureGroup();

            // In edit role the loaded relation object is reused so that Update writes to the
            // existing row. Otherwise a fresh object is inserted.
            SaveRelation((this.InputRole == InputRoles.Edit) ? mobjRelPurchaseManufactureGroup : new RelPurchaseManufactureGroup(),
                lngManufactureGroupID, lngPurchaseID);
        }

        protected override void LoadFields()
        {
            base.LoadFields();

            // The input row's id is the relation's id. It is used both to load the relation object
            // and to select the row shown on screen.
            long lngID = Convert.ToInt64(this.InputDataRow["id"]);
            mobjRelPurchaseManufactureGroup = new RelPurchaseManufactureGroup(lngID);
            DataObjectRow objRow = SelectRelation(lngID);

            htbTicketSaleNumber.Text = objRow["ticket_sale_number"].ToString();
            // Dates use dd/MM/yy to fit the 00/00/00 mask. The quantity keeps up to four decimals
            // with trailing zeros dropped, so 12.5000 shows as 12.5 in the current culture's
            // format.
            htbTicketSaleDate.Text = ((DateTime)objRow["ticket_sale_date"]).ToString("dd/MM/yy");
            htbSupplier.Text = objRow["supplier_name"].ToString();
            htbProduct.Text = objRow["product_name"].ToString();
            htbManufactureGroupNumber.Text = objRow["manufacturegroup_number"].ToString();
            htbLength.Text = Convert.ToDecimal(objRow["product_length"]).ToString("0.####");
            htbPurchaseDate.Text = ((DateTime)objRow["purchase_date"]).ToString("dd/MM/yy");

            // Clears any message left showing once the fields are filled.
            this.HideMessage();
        }

        /// <summary>
        /// Dados da entrada gravada, para a edição.
        /// </summary>
        protected virtual DataObjectRow SelectRelation(long lngID)
        {
            return RelPurchaseManufactureGroup.Select(lngID);
        }

        /// <summary>
        /// Unidade de medida gravada na entrada; 0 para medicamentos.
        /// </summary>
        protected virtual long GetMeasureType(long lngManufactureGroupID)
        {
            // The base stores 0 as the relation's MeasureType. The chemistry subclass returns the
            // chosen unit instead.
            return 0;
        }

        /// <summary>
        /// Insere o lote novo digitado; o insumo grava também os dados do lote de insumo.
        /// </summary>
        protected virtual long InsertNewManufactureGroup(long lngProductID, decimal decLength)
        {
            // A plain lot, saved with number, product and starting quantity only.
            ManufactureGroup objManufactureGroup = new ManufactureGroup();
            objManufactureGroup.Number = htbManufactureGroupNumber.Text;
            objManufactureGroup.ProductId = lngProductID;
            objManufactureGroup.ProductLength = decLength;
            objManufactureGroup.Insert();
            return objManufactureGroup.Id;
        }

        #endregion

        #region SQL

        /// <summary>
        /// Reusa a nota escolhida; senão grava uma nota de compra do fornecedor para a farmácia.
        /// </summary>
        private long InsertTicketSale()
        {
            // A ticket picked from the list is reused as it is. Its date and supplier were already
            // filled by SelectionChanged.
            if (htbTicketSaleNumber.SelectedValue != null)
                return Convert.ToInt64(htbTicketSaleNumber.SelectedValue);

            TicketSale objTicketSale = new TicketSale();
            // A typed number must parse as Int64, or Convert throws. The new ticket goes from the
            // chosen supplier to the current drugstore's company.
            objTicketSale.Number = Convert.ToInt64(htbTicketSaleNumber.Text);
            objTicketSale.OperationType = Convert.ToInt64(Constants.OPERATION_TYPES_CONST.GetValueByName("Compra"));
            objTicketSale.OriginCompanyID = Convert.ToInt64(htbSupplier.SelectedValue);
            objTicketSale.DestinyCompanyID = WinApp.Singleton.CurrentDrugstore.Instance.CompanyID;
            // The dd/MM/yy text is parsed with the current culture.
            objTicketSale.TicketDate = Convert.ToDateTime(htbTicketSaleDate.Text);
            objTicketSale.Insert();
            return objTicketSale.Id;
        }

        /// <summary>
        /// Uma compra por nota e data de recebimento.
        /// </summary>
        private long InsertPurchase(long lngTicketSaleID)
        {
            DateTime dtPurchase = Convert.ToDateTime(htbPurchaseDate.Text);
            // An existing purchase for the same ticket and date is reused, so several lots
            // received together under one ticket share one purchase.
            Purchase objPurchase = Purchase.GetFromTicketSaleDate(lngTicketSaleID, dtPurchase);
            if (objPurchase == null)
            {
                objPurchase = new Purchase();
                objPurchase.TicketSaleId = lngTicketSaleID;
                objPurchase.PurchaseDate = dtPurchase;
                objPurchase.Insert();
            }
            return objPurchase.Id;
        }

        /// <summary>
        /// A compra soma a quantidade ao lote; na edição a quantidade gravada sai primeiro do lote
        /// antigo. Datas anteriores ao inventário não mexem no estoque.
        /// </summary>
        private long InsertManufactureGroup()
        {
            // Read once so that taking the old quantity back and adding the new one follow the
            // same rule.
            bool blnBlockLengthUpdate = IsBeforeInventory;
            decimal decLength = Convert.ToDecimal(htbLength.Text);

            // For example, take an entry that saved 10 units into lot A. If it now says 4 units of
            // lot B, A loses 10 and B gains 4. If it keeps lot A with 4 units, A changes by -10
            // and then +4, a net -6.
            if (this.InputRole == InputRoles.Edit && !blnBlockLengthUpdate)
                AddToStock(mobjRelPurchaseManufactureGroup.ManufactureGroupId, -mobjRelPurchaseManufactureGroup.ProductLength);

            if (htbManufactureGroupNumber.SelectedValue != null)
            {
                long lngID = Convert.ToInt64(htbManufactureGroupNumber.SelectedValue);
                if (!blnBlockLengthUpdate)
                    AddToStock(lngID, decLength);
                return lngID;
            }
            // A typed number not in the list creates a new lot. It starts with the typed quantity,
            // or with 0 when the date is before the inventory.
            return InsertNewManufactureGroup(Convert.ToInt64(htbProduct.SelectedValue),
                blnBlockLengthUpdate ? 0 : decLength);
        }

        private void SaveRelation(RelPurchaseManufactureGroup objRel, long lngManufactureGroupID, long lngPurchaseID)
        {
            objRel.ManufactureGroupId = lngManufactureGroupID;
            objRel.PurchaseId = lngPurchaseID;
            // The relation always keeps the typed quantity, even when the stock was not changed.
            objRel.ProductLength = Convert.ToDecimal(htbLength.Text);
            objRel.MeasureType = GetMeasureType(lngManufactureGroupID);
            if (this.InputRole == InputRoles.Edit)
                objRel.Update();
            else
                objRel.Insert();
        }

        #endregion

        #region Validation

        protected override bool ValidateFields()
        {
            this.HideMessage();

            // Checks run in screen order, and the first failure shows its message and returns
            // false.
            if (ErrorOnTextEmpty(htbTicketSaleNumber, true, true, "É necessário preencher o campo Nº da Nota."))
                return false;
            if (ErrorOnCondition(!CaldazoUtils.IsDate(htbTicketSaleDate.Text), htbTicketSaleDate, true, "Digite a data da nota."))
                return false;
            if (ErrorOnTextEmpty(htbSupplier, true, true, "É necessário preencher o campo Fornecedor."))
                return false;
            if (ErrorOnTextEmpty(htbProduct, true, true, "É necessário informar o medicamento."))
                return false;
            if (ErrorOnTextEmpty(htbManufactureGroupNumber, true, true, "É necessário informar o lote."))
                return false;
            // The quantity and receipt-date checks are left to ValidateLengthAndDate.
            return ValidateLengthAndDate("Digite a data de recebimento.");
        }

        /// <summary>
        /// Na edição o lote antigo perde a quantidade gravada: o estoque não pode ficar
        /// negativo, como na remoção.
        /// </summary>
        protected override bool ValidateStock(decimal decLength)
        {
            // Example: the old lot holds 8 now and this entry saved 10, so 8 - 10 = -2 remains.
            // Moving to another lot is refused. Staying on the same lot with 3 gives 1, which is
            // allowed, and with 1 gives -1, which is refused.
            if (this.InputRole == InputRoles.Edit)
            {
                ManufactureGroup objOld = new ManufactureGroup(mobjRelPurchaseManufactureGroup.ManufactureGroupId);
                decimal decLeft = objOld.ProductLength - mobjRelPurchaseManufactureGroup.ProductLength;
                // Ids are compared as strings. A typed new lot has no selected value and never
                // matches.
                if (Convert.ToString(objOld.Id) == Convert.ToString(htbManufactureGroupNumber.SelectedValue))
                    decLeft += decLength;
                if (ErrorOnCondition(decLeft < 0, htbLength, true, "Não será possível alterar essa entrada, pois o estoque ficaria negativo."))
                    return false;
            }
            return true;
        }

        #endregion

        #region Auxiliares

        protected override void ClearFields()
        {
            htbTicketSaleNumber.Clear();
            htbTicketSaleDate.Clear();
            htbSupplier.Clear();
            // Unlocks the supplier box, which choosing an existing ticket may have left read-only.
            htbSupplier.ReadOnly = false;
            base.ClearFields();
        }

        private void htbTicketSaleNumber_SelectionChanged(object sender, EventArgs e)
        {
            // Uma nota já gravada traz a sua data e o seu fornecedor, que ficam só para leitura.
            if (htbTicketSaleNumber.SelectedValue != null)
            {
                DataObjectRow dsr = TicketSale.Select(Convert.ToInt64(htbTicketSaleNumber.SelectedValue));
                htbTicketSaleDate.Text = ((DateTime)dsr["ticket_date"]).ToString("dd/MM/yy");
                htbSupplier.Text = dsr["name_origin"].ToString();
                htbSupplier.ReadOnly = true;
            }
            else
            {
                // A number not in the list unlocks the supplier again but leaves the date and
                // supplier text as they were.
                htbSupplier.ReadOnly = false;
            }
        }

        private void htbSupplier_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Error, "Erro: O fornecedor digitado não foi encontrado.");
        }

        private void htbPurchaseDate_Leave(object sender, EventArgs e)
        {
            WarnIfBeforeInventory();
        }

        #endregion
    }
}
