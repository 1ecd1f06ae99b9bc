/*
 * Records and edits sales of medicines together with their prescription, on top of a shared
 * movement form. LoadFields fills every box from the joined row returned by SelectRelation and
 * keeps the stored relation in mobjRelSellManufactureGroup. ValidateFields and ValidateStock then
 * check the input, and SaveMovimentation writes the parts in a fixed order: sale, prescription,
 * lot stock, and finally the sale-to-lot relation. The virtual members GetStockLength, SubLength,
 * SetMeasureTypes and SelectRelation are the points a subclass overrides to change how quantity
 * and measures are computed or where the row is read from.
 */
namespace WinApp.Sections.Inputs
{
    using System;
    using System.Windows.Forms;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using TalnoZa;

    /// <summary>
    /// Inclusão e alteração das saídas (vendas) de medicamentos com a sua receita: cliente,
    /// médico, número, data e tipo da receita, medicamento, lote, quantidade e data da venda.
    /// </summary>
    public class SellMedicineInputControl : MovimentationInputControl
    {
        /// <summary>
        /// The customer and doctor boxes are bound to CUSTOMER and VW_DOCTOR in the designer code,
        /// and their SelectedValue is read as the row ID when the sale and prescription are saved.
        /// </summary>
        protected TalnoZa.Data.TextBox.DataHyperTextBox htbCustomer;
        protected TalnoZa.Data.TextBox.DataHyperTextBox htbDoctor;
        protected TalnoZa.HyperTextBox htbPrescriptionNumber;
        protected TalnoZa.HyperTextBox htbPrescriptionDate;
        protected TalnoZa.HyperTextBox htbPrescriptionType;
        protected TalnoZa.HyperTextBox htbUseType;
        protected TalnoZa.HyperTextBox htbSellDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        protected System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;

        /// <summary>
        /// Venda em edição: guarda o lote, a quantidade e a receita gravados.
        /// </summary>
        protected RelSellManufactureGroup mobjRelSellManufactureGroup;

        /// <summary>
        /// Fills both type lists with one item per constant, pairing its display name with its
        /// value as text. ValidateFields rejects the form when either list has no selected item.
        /// </summary>
        public SellMedicineInputControl()
            : base()
        {
            InitializeComponent();
            foreach (object val in Constants.PRESCRIPTION_TYPES_CONST.Values)
                htbPrescriptionType.Items.Add(new HyperTextItem(Constants.PRESCRIPTION_TYPES_CONST.GetNameByValue(val), val.ToString()));
            foreach (object val in Constants.PRESCRIPTION_USE_TYPES_CONST.Values)
                htbUseType.Items.Add(new HyperTextItem(Constants.PRESCRIPTION_USE_TYPES_CONST.GetNameByValue(val), val.ToString()));
            // Today's date is passed to both the sale date box and the prescription date box.
            InsertDateOnTop(htbSellDate, DateTime.Now);
            InsertDateOnTop(htbPrescriptionDate, DateTime.Now);
        }

        #region Component Designer generated code
        /// <summary>
        /// Lays out the customer, doctor and prescription rows here. The product, lot, quantity and
        /// sale date row is built by InitializeManufactureGroupRow at a vertical offset of 88. The
        /// lot, quantity and sale date boxes then get their event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.htbCustomer = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbDoctor = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbPrescriptionNumber = new TalnoZa.HyperTextBox();
            this.htbPrescriptionDate = new TalnoZa.HyperTextBox();
            this.htbPrescriptionType = new TalnoZa.HyperTextBox();
            this.htbUseType = new TalnoZa.HyperTextBox();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbManufactureGroupNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.htbSellDate = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.htbCustomer);
            this.pnlUserArea.Controls.Add(this.htbDoctor);
            this.pnlUserArea.Controls.Add(this.htbPrescriptionNumber);
            this.pnlUserArea.Controls.Add(this.htbPrescriptionDate);
            this.pnlUserArea.Controls.Add(this.htbPrescriptionType);
            this.pnlUserArea.Controls.Add(this.htbUseType);
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.htbManufactureGroupNumber);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Controls.Add(this.htbSellDate);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.label6);
            this.pnlUserArea.Controls.Add(this.label7);
            this.pnlUserArea.Controls.Add(this.label8);
            this.pnlUserArea.Controls.Add(this.label9);
            this.pnlUserArea.Controls.Add(this.label10);
            this.pnlUserArea.Size = new System.Drawing.Size(630, 227);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 170);
            this.pnlButtons.Size = new System.Drawing.Size(630, 57);
            this.pnlButtons.TabIndex = 10;
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 199);
            this.msgCtrl.Size = new System.Drawing.Size(630, 28);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 10);
            this.label1.Name = "label1";
            this.label1.Text = "Cliente";
            // 
            // htbCustomer
            // 
            this.htbCustomer.Blocked = true;
            this.htbCustomer.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbCustomer.DataFieldText = "NAME";
            this.htbCustomer.DataFieldValue = "ID";
            this.htbCustomer.DataTable = "CUSTOMER";
            this.htbCustomer.IsDropDown = true;
            this.htbCustomer.Limit = 20;
            this.htbCustomer.Location = new System.Drawing.Point(20, 26);
            this.htbCustomer.Name = "htbCustomer";
            this.htbCustomer.ShowPopDown = true;
            this.htbCustomer.Size = new System.Drawing.Size(290, 20);
            this.htbCustomer.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(313, 10);
            this.label2.Name = "label2";
            this.label2.Text = "Médico";
            // 
            // htbDoctor
            // 
            this.htbDoctor.Blocked = true;
            this.htbDoctor.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbDoctor.DataFieldText = "FULL_NAME";
            this.htbDoctor.DataFieldValue = "ID";
            this.htbDoctor.DataTable = "VW_DOCTOR";
            this.htbDoctor.IsDropDown = true;
            this.htbDoctor.Limit = 20;
            this.htbDoctor.Location = new System.Drawing.Point(316, 26);
            this.htbDoctor.Name = "htbDoctor";
            this.htbDoctor.ShowPopDown = true;
            this.htbDoctor.Size = new System.Drawing.Size(302, 20);
            this.htbDoctor.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 49);
            this.label3.Name = "label3";
            this.label3.Text = "Nº Receita";
            // 
            // htbPrescriptionNumber
            // 
            this.htbPrescriptionNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbPrescriptionNumber.IsDropDown = false;
            this.htbPrescriptionNumber.Location = new System.Drawing.Point(20, 65);
            this.htbPrescriptionNumber.Name = "htbPrescriptionNumber";
            this.htbPrescriptionNumber.ShowPopDown = false;
            this.htbPrescriptionNumber.Size = new System.Drawing.Size(120, 20);
            this.htbPrescriptionNumber.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(143, 49);
            this.label4.Name = "label4";
            this.label4.Text = "Data Receita";
            // 
            // htbPrescriptionDate
            // 
            this.htbPrescriptionDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbPrescriptionDate.IsDropDown = false;
            this.htbPrescriptionDate.Location = new System.Drawing.Point(146, 65);
            this.htbPrescriptionDate.Mask = "00/00/00";
            this.htbPrescriptionDate.Name = "htbPrescriptionDate";
            this.htbPrescriptionDate.ShowPopDown = true;
            this.htbPrescriptionDate.Size = new System.Drawing.Size(64, 20);
            this.htbPrescriptionDate.TabIndex = 3;
            this.htbPrescriptionDate.ValidatingType = typeof(System.DateTime);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(213, 49);
            this.label5.Name = "label5";
            this.label5.Text = "Tipo Receita";
            // 
            // htbPrescriptionType
            // 
            this.htbPrescriptionType.Blocked = true;
            this.htbPrescriptionType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbPrescriptionType.IsDropDown = true;
            this.htbPrescriptionType.Location = new System.Drawing.Point(216, 65);
            this.htbPrescriptionType.Name = "htbPrescriptionType";
            this.htbPrescriptionType.ShowPopDown = true;
            this.htbPrescriptionType.Size = new System.Drawing.Size(150, 20);
            this.htbPrescriptionType.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(369, 49);
            this.label6.Name = "label6";
            this.label6.Text = "Uso";
            // 
            // htbUseType
            // 
            this.htbUseType.Blocked = true;
            this.htbUseType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbUseType.IsDropDown = true;
            this.htbUseType.Location = new System.Drawing.Point(372, 65);
            this.htbUseType.Name = "htbUseType";
            this.htbUseType.ShowPopDown = true;
            this.htbUseType.Size = new System.Drawing.Size(100, 20);
            this.htbUseType.TabIndex = 5;
            // 
            // label7, htbProduct, label8, htbManufactureGroupNumber, label9, htbLength, label10, htbSellDate
            // 
            InitializeManufactureGroupRow(88, 6, this.label7, this.label8, this.label9, this.label10, this.htbSellDate);
            this.label7.Name = "label7";
            this.label8.Name = "label8";
            this.label9.Name = "label9";
            this.label10.Name = "label10";
            this.label10.Text = "Data Venda";
            this.htbManufactureGroupNumber.Blocked = true;
            this.htbManufactureGroupNumber.IsDropDown = true;
            this.htbManufactureGroupNumber.ItemNotInCollection += new System.EventHandler(this.htbManufactureGroupNumber_ItemNotInCollection);
            this.htbLength.Enter += new System.EventHandler(this.htbLength_Enter);
            this.htbSellDate.Name = "htbSellDate";
            this.htbSellDate.Leave += new System.EventHandler(this.htbSellDate_Leave);
            // 
            // SellMedicineInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SellMedicineInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(630, 227);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Lotes do produto escolhido que ainda têm estoque.
        /// </summary>
        protected override string ManufactureGroupQuery
        {
            // {0} takes a product ID, and only lots with stock above zero are listed. LoadFields
            // replaces this query during editing so that the saved lot stays selectable.
            get { return "select m.id,m.number from manufacture_group m where m.prod_length>0 and m.product_id={0}"; }
        }

        /// <summary>
        /// Quantidade que a venda tira do lote; o insumo multiplica pela sub-quantidade.
        /// </summary>
        protected virtual decimal GetStockLength(decimal decLength, decimal decSubLength)
        {
            // For a medicine the stock taken equals the typed quantity, and the sub-quantity is
            // ignored; for example, 3 with sub-quantity 0 gives 3.
            return decLength;
        }

        /// <summary>
        /// Sub-quantidade digitada (só o insumo tem); 0 para medicamentos.
        /// </summary>
        protected virtual decimal SubLength
        {
            get { return 0; }
        }

        /// <summary>
        /// Unidades de medida da venda (medida, sub-medida); 0 para medicamentos.
        /// </summary>
        protected virtual void SetMeasureTypes(RelSellManufactureGroup objRel)
        {
            // Medicines store no measure units, so both fields are set to 0.
            objRel.MeasureType = 0;
            objRel.SubMeasureType = 0;
        }

        /// <summary>
        /// Returns the joined row that LoadFields reads, with the customer, doctor, prescription,
        /// product, lot and sale-date columns. It is virtual so a subclass can read from another
        /// source.
        /// </summary>
        protected virtual DataObjectRow SelectRelation(long lngID)
        {
            return RelSellManufactureGroup.Select(lngID);
        }

        /// <summary>
        /// The prescription date is the document date that the base form uses.
        /// </summary>
        protected override HyperTextBox DocumentDateBox
        {
            get { return htbPrescriptionDate; }
        }

        /// <summary>
        /// The customer box is the first control of the form.
        /// </summary>
        protected override Control FirstBox
        {
            get { return htbCustomer; }
        }

        /// <summary>
        /// Venda, receita, estoque do lote e a relação da venda com o lote.
        /// </summary>
        protected override void SaveMovimentation()
        {
            // The order matters: each call returns the ID the relation needs.
            // UpdateManufactureGroup also reads the old relation values before they are
            // overwritten below.
            long lngSellID = InsertSell();
            long lngPrescriptionID = InsertPrescription();
            long lngManufactureGroupID = UpdateManufactureGroup();

            // Editing reuses the relation loaded in LoadFields so that Update rewrites the same
            // row; inserting starts a new relation object.
            RelSellManufactureGroup objRel = (this.InputRole == InputRoles.Edit)
                ? mobjRelSellManufactureGroup : new RelSellManufactureGroup();
            objRel.SellId = lngSellID;
            objRel.PrescriptionId = lngPrescriptionID;
            objRel.ManufactureGroupId = lngManufactureGroupID;
            // The sold quantity and the prescribed quantity are both taken from the same quantity
            // box.
            objRel.ProductLength = Convert.ToDecimal(htbLength.Text);
            objRel.ProductPrescriptionLength = Convert.ToDecimal(htbLength.Text);
            objRel.ProductSubLength = SubLength;
            SetMeasureTypes(objRel);

            // The relation is saved last, after the sale, prescription and stock steps have
            // produced their IDs.
            if (this.InputRole == InputRoles.Edit)
                objRel.Update();
            else
                objRel.Insert();
        }

        protected override void LoadFields()
        {
            base.LoadFields();

            // The input row's id is the ID of the sale-to-lot relation, not of the sale.
            long lngID = Convert.ToInt64(this.InputDataRow["id"]);
            // This stored relation is what InsertPrescription, UpdateManufactureGroup and
            // ValidateStock use to find the previous prescription, lot and quantity.
            mobjRelSellManufactureGroup = new RelSellManufactureGroup(lngID);
            DataObjectRow objRow = SelectRelation(lngID);

            htbCustomer.Text = objRow["customer_name"].ToString();
            htbDoctor.Text = objRow["doctor_name"].ToString();
            htbPrescriptionNumber.Text = objRow["prescription_number"].ToString();
            // Dates are written as dd/MM/yy to fit the 00/00/00 mask of the date boxes.
            htbPrescriptionDate.Text = ((DateTime)objRow["prescription_date"]).ToString("dd/MM/yy");
            // The stored numeric type is turned back into its display name for the list box.
            htbPrescriptionType.Text = Constants.PRESCRIPTION_TYPES_CONST.GetNameByValue(Convert.ToInt32(objRow["prescription_type"]));
            htbUseType.Text = Constants.PRESCRIPTION_USE_TYPES_CONST.GetNameByValue(Convert.ToInt32(objRow["prescription_use_type"]));
            htbProduct.Text = objRow["full_name"].ToString();
            // O lote gravado continua na lista mesmo com o estoque zerado.
            htbManufactureGroupNumber.QuerySQL = string.Format("select m.id,m.number from manufacture_group m where (m.prod_length>0 or m.id={0}) and m.product_id={1}",
                mobjRelSellManufactureGroup.ManufactureGroupId, objRow["product_id"]);
            htbManufactureGroupNumber.Text = objRow["manufacture_group_number"].ToString();
            // Trailing zeros are dropped, so 2.5000 becomes "2.5" and 3 becomes "3".
            htbLength.Text = Convert.ToDecimal(objRow["product_length"]).ToString("0.####");
            htbSellDate.Text = ((DateTime)objRow["sell_date"]).ToString("dd/MM/yy");

            // Clears any message left from an earlier record.
            this.HideMessage();
        }

        #endregion

        #region SQL

        /// <summary>
        /// Uma venda por cliente e data.
        /// </summary>
        private long InsertSell()
        {
            // Finds the customer's sale on that date, or creates one, so several lots sold to one
            // customer on one day share a single sale. When a record is edited and its customer or
            // date changes, the relation moves to another sale, and the earlier sale row is not
            // changed here.
            DateTime dtSell = Convert.ToDateTime(htbSellDate.Text);
            long lngCustomerID = Convert.ToInt64(htbCustomer.SelectedValue);
            Sell objSell = Sell.GetFromDate(dtSell, lngCustomerID);
            if (objSell == null)
            {
                objSell = new Sell();
                objSell.CustomerId = lngCustomerID;
                objSell.SellDate = dtSell;
                objSell.Insert();
            }
            return objSell.Id;
        }

        /// <summary>
        /// Grava a receita da venda; na edição altera a receita já gravada.
        /// </summary>
        private long InsertPrescription()
        {
            // When editing, the saved prescription is loaded by its ID so that Update overwrites
            // it instead of adding a second one.
            Prescription objPrescription = (this.InputRole == InputRoles.Edit)
                ? new Prescription(mobjRelSellManufactureGroup.PrescriptionId) : new Prescription();
            objPrescription.CustomerId = Convert.ToInt64(htbCustomer.SelectedValue);
            objPrescription.DoctorId = Convert.ToInt64(htbDoctor.SelectedValue);
            objPrescription.Number = htbPrescriptionNumber.Text.Trim();
            objPrescription.PrescriptionDate = Convert.ToDateTime(htbPrescriptionDate.Text);
            // The type and use values come from the Tag of the selected list items; ValidateFields
            // has already made sure both lists have a selection.
            objPrescription.PrescriptionType = Convert.ToInt64(htbPrescriptionType.SelectedItem.Tag);
            objPrescription.UseType = Convert.ToInt64(htbUseType.SelectedItem.Tag);
            if (this.InputRole == InputRoles.Edit)
                objPrescription.Update();
            else
                objPrescription.Insert();
            return objPrescription.Id;
        }

        /// <summary>
        /// A venda tira a quantidade do lote; na edição a quantidade gravada volta antes ao lote
        /// antigo. Datas anteriores ao inventário não mexem no estoque.
        /// </summary>
        private long UpdateManufactureGroup()
        {
            // Read once so that the refund step and the deduction step make the same decision.
            bool blnBlockLengthUpdate = IsBeforeInventory;

            // The previous quantity is returned to the previous lot before the new quantity is
            // taken. For a lot with 10 in stock and a saved sale of 4, editing the sale to 6 gives
            // 10 + 4 = 14, then 14 - 6 = 8.
            if (this.InputRole == InputRoles.Edit && !blnBlockLengthUpdate)
                AddToStock(mobjRelSellManufactureGroup.ManufactureGroupId, GetStockLength(mobjRelSellManufactureGroup.ProductLength,
                    mobjRelSellManufactureGroup.ProductSubLength));

            long lngID = Convert.ToInt64(htbManufactureGroupNumber.SelectedValue);
            if (!blnBlockLengthUpdate)
                AddToStock(lngID, -GetStockLength(Convert.ToDecimal(htbLength.Text), SubLength));
            return lngID;
        }

        #endregion

        #region Validation

        /// <summary>
        /// The checks run top to bottom and stop at the first failure, which shows its message and
        /// returns false. The quantity and the sale date are checked last, by the shared base
        /// check.
        /// </summary>
        protected override bool ValidateFields()
        {
            this.HideMessage();

            if (ErrorOnTextEmpty(htbCustomer, true, true, "É necessário informar o cliente."))
                return false;
            if (ErrorOnTextEmpty(htbDoctor, true, true, "É necessário informar o médico."))
                return false;
            if (ErrorOnTextEmpty(htbPrescriptionNumber, true, true, "É necessário informar o número da receita."))
                return false;
            if (ErrorOnCondition(!CaldazoUtils.IsDate(htbPrescriptionDate.Text), htbPrescriptionDate, true, "Digite a data da receita."))
                return false;
            if (ErrorOnCondition(htbPrescriptionType.SelectedItem == null, htbPrescriptionType, true, "É necessário informar o tipo da receita."))
                return false;
            if (ErrorOnCondition(htbUseType.SelectedItem == null, htbUseType, true, "É necessário informar o tipo de uso."))
                return false;
            if (ErrorOnTextEmpty(htbProduct, true, true, "É necessário informar o medicamento."))
                return false;
            if (ErrorOnCondition(htbManufactureGroupNumber.SelectedValue == null, htbManufactureGroupNumber, true, "É necessário informar o lote."))
                return false;
            return ValidateLengthAndDate("Digite a data da venda.");
        }

        /// <summary>
        /// A venda não pode passar do estoque do lote; na edição do mesmo lote a quantidade já
        /// vendida conta como disponível.
        /// </summary>
        protected override bool ValidateStock(decimal decLength)
        {
            // Reads the lot's current stock from the database each time, not a cached value.
            ManufactureGroup objManufactureGroup = new ManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
            decimal decAvailable = objManufactureGroup.ProductLength;
            // When editing the same lot, the quantity this sale already took counts as available.
            // For example, with 2 left in the lot and 5 already sold by this sale, 7 is available:
            // 7 passes and 8 fails.
            if (this.InputRole == InputRoles.Edit && mobjRelSellManufactureGroup.ManufactureGroupId == objManufactureGroup.Id)
                decAvailable += GetStockLength(mobjRelSellManufactureGroup.ProductLength, mobjRelSellManufactureGroup.ProductSubLength);

            if (GetStockLength(decLength, SubLength) > decAvailable)
            {
                // The focus goes first: entering the box shows the plain stock message.
                htbLength.Focus();
                ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", decAvailable));
                return false;
            }
            return true;
        }

        #endregion

        #region Auxiliares

        /// <summary>
        /// Clears the customer, doctor, prescription number and prescription date, then lets the
        /// base clear the rest. The two type lists keep their selection.
        /// </summary>
        protected override void ClearFields()
        {
            htbCustomer.Clear();
            htbDoctor.Clear();
            htbPrescriptionNumber.Clear();
            htbPrescriptionDate.Clear();
            base.ClearFields();
        }

        private void htbManufactureGroupNumber_ItemNotInCollection(object sender, EventArgs e)
        {
            // Shown when the lot box receives a value that is not in its list.
            ShowMessage(MessageTypes.Error, "Não existem nenhum lote com quantidade disponivel desse medicamento");
        }

        private void htbLength_Enter(object sender, EventArgs e)
        {
            // Does nothing until a lot is chosen. Otherwise it shows that lot's current stock as
            // an information message when the user enters the quantity box.
            if (htbManufactureGroupNumber.SelectedValue != null)
            {
                ManufactureGroup objManufactureGroup = new ManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
                ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength));
            }
        }

        private void htbSellDate_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the sale date box, so the inventory warning comes up before
            // the record is saved.
            WarnIfBeforeInventory();
        }

        #endregion
    }
}
