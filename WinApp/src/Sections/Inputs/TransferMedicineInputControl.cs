/*
 * Defines a Windows Forms input panel that records a medicine transfer, made up of a sale note
 * with its origin and destiny, a lot, a quantity and a transfer date. On confirm, ValidateFields
 * checks the form, and InsertData or UpdateData then writes records in a fixed chain: the note,
 * the transfer tied to the note, the lot with its stock adjusted, and finally the relationship row
 * linking lot and transfer. In edit mode, LoadFields must run first, because it fills the form and
 * keeps mobjRelTransferManufactureGroup, which validation, stock adjustment and the availability
 * message all read later. The virtual hooks are where product-specific reads and writes happen, so
 * a derived control can reuse the same flow for another product kind.
 */
namespace WinApp.Sections.Inputs
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Bridevan.Biblioteca.DatabaseLib.DataObject;
	using Caldazo.Psicotropicos.Lib;
	using TalnoZa;
	using System.Data;

	public class TransferMedicineInputControl : InputControl
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbTicketSaleOrigin;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbTicketSaleDestiny;
        private System.Windows.Forms.Label label9;
        private TalnoZa.HyperTextBox htbTicketSaleDate;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbTicketSaleNumber;
        private System.Windows.Forms.Label label13;
        private TalnoZa.HyperTextBox htbLength;
        private TalnoZa.HyperTextBox htbTransferDate;
        protected TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
        protected System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label16;
        protected TalnoZa.Data.TextBox.QueryHyperTextBox htbManufactureGroupNumber;

        /// <summary>
        /// Relationship row being edited, created by LoadFields from the input row's id. Edit-mode
        /// code reads its ManufactureGroupId and ProductLength as the lot and quantity saved before
        /// the edit, and UpdateRelTransferManufactureGroup writes back through this same object.
        /// </summary>
        Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup mobjRelTransferManufactureGroup;

        /// <summary>
		///  Libera os recursos que estão sendo utilizados.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when called from Dispose; the base class always
			// runs last.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.htbTicketSaleOrigin = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.htbTicketSaleDestiny = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.htbTicketSaleDate = new TalnoZa.HyperTextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.htbTicketSaleNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.htbTransferDate = new TalnoZa.HyperTextBox();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.htbManufactureGroupNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.htbManufactureGroupNumber);
            this.pnlUserArea.Controls.Add(this.label13);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Controls.Add(this.htbTransferDate);
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.label15);
            this.pnlUserArea.Controls.Add(this.label14);
            this.pnlUserArea.Controls.Add(this.label16);
            this.pnlUserArea.Controls.Add(this.htbTicketSaleNumber);
            this.pnlUserArea.Controls.Add(this.htbTicketSaleOrigin);
            this.pnlUserArea.Controls.Add(this.htbTicketSaleDestiny);
            this.pnlUserArea.Controls.Add(this.label9);
            this.pnlUserArea.Controls.Add(this.htbTicketSaleDate);
            this.pnlUserArea.Controls.Add(this.label10);
            this.pnlUserArea.Controls.Add(this.label11);
            this.pnlUserArea.Controls.Add(this.label12);
            this.pnlUserArea.Size = new System.Drawing.Size(630, 227);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label12, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label11, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label10, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbTicketSaleDate, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label9, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbTicketSaleDestiny, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbTicketSaleOrigin, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbTicketSaleNumber, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label16, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label14, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label15, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbProduct, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbTransferDate, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbLength, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label13, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbManufactureGroupNumber, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 170);
            this.pnlButtons.Size = new System.Drawing.Size(630, 57);
            this.pnlButtons.TabIndex = 8;
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 199);
            this.msgCtrl.Size = new System.Drawing.Size(630, 28);
            // 
            // htbTicketSaleOrigin
            // 
            this.htbTicketSaleOrigin.Blocked = true;
            this.htbTicketSaleOrigin.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbTicketSaleOrigin.DataFieldText = "CNPJ_NAME";
            this.htbTicketSaleOrigin.DataFieldValue = "ID";
            this.htbTicketSaleOrigin.IsDigits = false;
            this.htbTicketSaleOrigin.IsDropDown = true;
            this.htbTicketSaleOrigin.Limit = 20;
            this.htbTicketSaleOrigin.Location = new System.Drawing.Point(254, 26);
            this.htbTicketSaleOrigin.MaxTextLength = 2147483647;
            this.htbTicketSaleOrigin.Name = "htbTicketSaleOrigin";
            this.htbTicketSaleOrigin.QuerySQL = "select * from vw_supplier_drugstore";
            this.htbTicketSaleOrigin.SelectedItem = null;
            this.htbTicketSaleOrigin.ShowPopDown = true;
            this.htbTicketSaleOrigin.Size = new System.Drawing.Size(364, 20);
            this.htbTicketSaleOrigin.TabIndex = 2;
            this.htbTicketSaleOrigin.Enter += new System.EventHandler(this.htbTicketSaleOrigin_Enter);
            this.htbTicketSaleOrigin.ItemNotInCollection += new System.EventHandler(this.htbTicketSaleOrigin_ItemNotInCollection);
            // 
            // htbTicketSaleDestiny
            // 
            this.htbTicketSaleDestiny.Blocked = true;
            this.htbTicketSaleDestiny.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbTicketSaleDestiny.DataFieldText = "CNPJ_NAME";
            this.htbTicketSaleDestiny.DataFieldValue = "ID";
            this.htbTicketSaleDestiny.IsDigits = false;
            this.htbTicketSaleDestiny.IsDropDown = true;
            this.htbTicketSaleDestiny.Limit = 20;
            this.htbTicketSaleDestiny.Location = new System.Drawing.Point(254, 65);
            this.htbTicketSaleDestiny.MaxTextLength = 2147483647;
            this.htbTicketSaleDestiny.Name = "htbTicketSaleDestiny";
            this.htbTicketSaleDestiny.QuerySQL = "select * from vw_supplier_drugstore where data_type = 1";
            this.htbTicketSaleDestiny.SelectedItem = null;
            this.htbTicketSaleDestiny.ShowPopDown = true;
            this.htbTicketSaleDestiny.Size = new System.Drawing.Size(364, 20);
            this.htbTicketSaleDestiny.TabIndex = 3;
            this.htbTicketSaleDestiny.Enter += new System.EventHandler(this.htbTicketSaleDestiny_Enter);
            this.htbTicketSaleDestiny.ItemNotInCollection += new System.EventHandler(this.htbTicketSaleDestiny_ItemNotInCollection);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(186, 10);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 53;
            this.label9.Text = "Data Nota";
            // 
            // htbTicketSaleDate
            // 
            this.htbTicketSaleDate.Blocked = false;
            this.htbTicketSaleDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbTicketSaleDate.IsDigits = false;
            this.htbTicketSaleDate.IsDropDown = false;
            this.htbTicketSaleDate.Location = new System.Drawing.Point(189, 26);
            this.htbTicketSaleDate.Mask = "00/00/00";
            this.htbTicketSaleDate.MaxTextLength = 2147483647;
            this.htbTicketSaleDate.Name = "htbTicketSaleDate";
            this.htbTicketSaleDate.SelectedItem = null;
            this.htbTicketSaleDate.ShowPopDown = true;
            this.htbTicketSaleDate.Size = new System.Drawing.Size(59, 20);
            this.htbTicketSaleDate.TabIndex = 1;
            this.htbTicketSaleDate.ValidatingType = typeof(System.DateTime);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(17, 10);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(60, 13);
            this.label10.TabIndex = 52;
            this.label10.Text = "Nº da Nota";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(251, 10);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 13);
            this.label11.TabIndex = 50;
            this.label11.Text = "Origem";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(251, 49);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(43, 13);
            this.label12.TabIndex = 51;
            this.label12.Text = "Destino";
            // 
            // htbTicketSaleNumber
            // 
            this.htbTicketSaleNumber.Blocked = false;
            this.htbTicketSaleNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbTicketSaleNumber.DataFieldText = "NUMBER";
            this.htbTicketSaleNumber.DataFieldValue = "ID";
            this.htbTicketSaleNumber.IsDigits = true;
            this.htbTicketSaleNumber.IsDropDown = true;
            this.htbTicketSaleNumber.Limit = 20;
            this.htbTicketSaleNumber.Location = new System.Drawing.Point(20, 26);
            this.htbTicketSaleNumber.MaxTextLength = 2147483647;
            this.htbTicketSaleNumber.Name = "htbTicketSaleNumber";
            this.htbTicketSaleNumber.QuerySQL = "select id,number from ticket_sale where operation_type=2";
            this.htbTicketSaleNumber.SelectedItem = null;
            this.htbTicketSaleNumber.ShowPopDown = true;
            this.htbTicketSaleNumber.Size = new System.Drawing.Size(163, 20);
            this.htbTicketSaleNumber.TabIndex = 0;
            this.htbTicketSaleNumber.Validating += new System.ComponentModel.CancelEventHandler(this.htbTicketSaleNumber_Validating);
            this.htbTicketSaleNumber.SelectionChanged += new System.EventHandler(this.htbTicketSaleNumber_SelectionChanged);
            this.htbTicketSaleNumber.TextChanged += new System.EventHandler(this.htbTicketSaleNumber_TextChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(551, 88);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(66, 13);
            this.label13.TabIndex = 62;
            this.label13.Tag = "Data de Recebimento";
            this.label13.Text = "Data Transf.";
            // 
            // htbLength
            // 
            this.htbLength.Blocked = false;
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.IsDigits = false;
            this.htbLength.IsDropDown = false;
            this.htbLength.Location = new System.Drawing.Point(521, 104);
            this.htbLength.MaxTextLength = 2147483647;
            this.htbLength.Name = "htbLength";
            this.htbLength.SelectedItem = null;
            this.htbLength.ShowPopDown = false;
            this.htbLength.Size = new System.Drawing.Size(27, 20);
            this.htbLength.TabIndex = 6;
            this.htbLength.Enter += new System.EventHandler(this.htbLength_Enter);
            // 
            // htbTransferDate
            // 
            this.htbTransferDate.Blocked = false;
            this.htbTransferDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbTransferDate.IsDigits = false;
            this.htbTransferDate.IsDropDown = false;
            this.htbTransferDate.Location = new System.Drawing.Point(554, 104);
            this.htbTransferDate.Mask = "00/00/00";
            this.htbTransferDate.MaxTextLength = 2147483647;
            this.htbTransferDate.Name = "htbTransferDate";
            this.htbTransferDate.SelectedItem = null;
            this.htbTransferDate.ShowPopDown = true;
            this.htbTransferDate.Size = new System.Drawing.Size(64, 20);
            this.htbTransferDate.TabIndex = 7;
            this.htbTransferDate.ValidatingType = typeof(System.DateTime);
            this.htbTransferDate.Leave += new System.EventHandler(this.htbTransferDate_Leave);
            // 
            // htbProduct
            // 
            this.htbProduct.Blocked = true;
            this.htbProduct.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbProduct.DataFieldText = "FULL_NAME";
            this.htbProduct.DataFieldValue = "PRODUCT_ID";
            this.htbProduct.DataTable = "VW_PROD_MEDICINE_MANUFACTURE";
            this.htbProduct.IsDigits = false;
            this.htbProduct.IsDropDown = true;
            this.htbProduct.Limit = 20;
            this.htbProduct.Location = new System.Drawing.Point(20, 104);
            this.htbProduct.MaxTextLength = 2147483647;
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.SelectedItem = null;
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Size = new System.Drawing.Size(367, 20);
            this.htbProduct.TabIndex = 4;
            this.htbProduct.SelectionChanged += new System.EventHandler(this.htbProduct_SelectionChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(17, 88);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(71, 13);
            this.label15.TabIndex = 60;
            this.label15.Text = "Medicamento";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(517, 88);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(30, 13);
            this.label14.TabIndex = 61;
            this.label14.Text = "Qtde";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(393, 88);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(28, 13);
            this.label16.TabIndex = 59;
            this.label16.Text = "Lote";
            // 
            // htbManufactureGroupNumber
            // 
            this.htbManufactureGroupNumber.Blocked = true;
            this.htbManufactureGroupNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufactureGroupNumber.DataFieldText = "m.NUMBER";
            this.htbManufactureGroupNumber.DataFieldValue = "m.ID";
            this.htbManufactureGroupNumber.IsDigits = false;
            this.htbManufactureGroupNumber.IsDropDown = true;
            this.htbManufactureGroupNumber.Limit = 20;
            this.htbManufactureGroupNumber.Location = new System.Drawing.Point(394, 104);
            this.htbManufactureGroupNumber.MaxTextLength = 2147483647;
            this.htbManufactureGroupNumber.Name = "htbManufactureGroupNumber";
            this.htbManufactureGroupNumber.QuerySQL = "select m.id,m.number from manufacture_group m inner join product p on p.id=m.product_id where m.prod_length>0 and  p.product_type=0";
            this.htbManufactureGroupNumber.SelectedItem = null;
            this.htbManufactureGroupNumber.ShowPopDown = true;
            this.htbManufactureGroupNumber.Size = new System.Drawing.Size(121, 20);
            this.htbManufactureGroupNumber.TabIndex = 5;
            this.htbManufactureGroupNumber.SelectionChanged += new System.EventHandler(this.htbManufactureGroupNumber_SelectionChanged);
            this.htbManufactureGroupNumber.Enter += new System.EventHandler(this.htbManufactureGroupNumber_Enter);
            this.htbManufactureGroupNumber.ItemNotInCollection += new System.EventHandler(this.htbManufactureGroupNumber_ItemNotInCollection);
            this.htbManufactureGroupNumber.TextChanged += new System.EventHandler(this.htbManufactureGroupNumber_TextChanged);
            // 
            // TransferMedicineInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "TransferMedicineInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(630, 227);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls, then seeds both date boxes so today's date is the first choice
        /// offered.
        /// </summary>
        public TransferMedicineInputControl()
            : base()
        {
            InitializeComponent();
            htbTransferDate.Items.Add(new HyperTextItem(System.DateTime.Now.ToString("dd/MM/yy")));
            htbTicketSaleDate.Items.Add(new HyperTextItem(System.DateTime.Now.ToString("dd/MM/yy")));
            
            //Recebendo a data de hoje nos campos Data Transf. e Data Nota
            InsertDateOnTop(htbTransferDate, System.DateTime.Now);
            // InsertDateOnTop removes a listed item matching today before inserting it at index 0,
            // so the item added just above is not left as a second copy.
            InsertDateOnTop(htbTicketSaleDate, System.DateTime.Now);

        }

        #endregion

        #region Hooks

        /// <summary>
        /// Lê a transferência com os dados do produto (medicamento aqui).
        /// </summary>
        protected virtual DataObjectRow SelectRelTransferManufactureGroup(long lngId)
        {
            // LoadFields reads product_id, ticket_sale_number, ticket_sale_date,
            // ticketsale_origin, ticketsale_destiny, product_length, transfer_date and full_name
            // from this row, so an override must return those columns.
            return Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup.Select(lngId);
        }

        /// <summary>
        /// Número do lote da transferência carregada (aqui, lido da própria linha).
        /// </summary>
        protected virtual string GetManufactureGroupNumber(DataObjectRow dataObjectRow, Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup objRelTransferManufactureGroup)
        {
            // Receives both the raw row and the data object, so an override can read the lot
            // number from whichever of them holds it.
            return dataObjectRow["manufacturegroup_number"].ToString();
        }

        /// <summary>
        /// Ajusta a unidade do relacionamento antes de gravá-lo (medicamento não tem nenhuma).
        /// </summary>
        protected virtual void SetMeasureType(Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup objRelTransferManufactureGroup, long lngManufactureGroupID)
        {
        }

        /// <summary>
        /// Nome completo do produto do lote (medicamento aqui).
        /// </summary>
        protected virtual string GetProductFullName(long lngManufactureGroupID)
        {
            // Only ShowProduct calls this, to put the product name of the chosen lot into the
            // product box.
            return Caldazo.Psicotropicos.Lib.DataObjects.ViewProdMedicineManufacture.GetFromManufactureGroup(lngManufactureGroupID).FullName;
        }

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// In insert mode the form is emptied for a new entry; in edit mode the stored row is
        /// reloaded, undoing any unsaved changes.
        /// </summary>
        protected override void OnCancelClicked()
        {
            if (this.InputRole == InputRoles.Insert)
            {
                ClearFields();
                htbTicketSaleNumber.Focus();
            }
            else
            {
                LoadFields();
                this.btCancel.Focus();
            }
        }

        /// <summary>
        /// Shows the given error text when the input is not a date, so callers only have to set the
        /// focus and return.
        /// </summary>
        private bool IsDate(string input, string strErro)
        {
            bool IsDate = CaldazoUtils.IsDate(input);
            if (!IsDate)
            {
                ShowMessage(MessageTypes.Error, strErro) ;
            }

            return IsDate;            
        }

        /// <summary>
        /// The date lists are updated only after validation has passed, so Convert.ToDateTime here
        /// is applied to text that IsDate has already accepted.
        /// </summary>
        protected override bool OnConfirmClicked()
        {
            if (ValidateFields())
            {                         
                InsertDateOnTop(htbTransferDate, Convert.ToDateTime(htbTransferDate.Text));
                InsertDateOnTop(htbTicketSaleDate, Convert.ToDateTime(htbTicketSaleDate.Text));

                switch (this.InputRole)
                {
                    case InputControl.InputRoles.Edit:
                        this.UpdateData();
                        break;
                    // After an insert the form is cleared and focus goes back to the note number,
                    // ready for the next transfer; after an edit the values stay on screen.
                    case InputControl.InputRoles.Insert:
                        this.InsertData();
                        ClearFields();
                        htbTicketSaleNumber.Focus();
                        break;
                }
                // The return value tells the base class whether the confirm succeeded; it is false
                // when any validation step fails.
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        
        #region Load fields

        /// <summary>
        /// Fills every field from the stored relationship and keeps its data object for later
        /// edit-mode checks and updates.
        /// </summary>
        protected override void LoadFields()
        {
            base.LoadFields ();

            mobjRelTransferManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup(Convert.ToInt64(this.InputDataRow["id"]));

            DataObjectRow dataObjectRowRelTransferManufactureGroup = SelectRelTransferManufactureGroup(Convert.ToInt64(this.InputDataRow["id"]));
            
            //atualiza o query do htbManuFactureGroupNumber
            string strManufactureGrouprNmber = GetManufactureGroupNumber(dataObjectRowRelTransferManufactureGroup, mobjRelTransferManufactureGroup);
            // The lot list is narrowed to the same product, and it includes lots with stock above
            // zero plus the lot already saved, even if that lot is empty. Without the second part
            // an edit could not show its own exhausted lot. Single quotes are doubled to keep the
            // SQL literal intact, so a number like A'1 becomes A''1.
            this.htbManufactureGroupNumber.QuerySQL = string.Format("select m.id,m.number from manufacture_group m where (m.prod_length>0 or m.number='{0}') and m.product_id={1}", strManufactureGrouprNmber.Replace("'", "''"), dataObjectRowRelTransferManufactureGroup["product_id"]);
            
            htbTicketSaleNumber.Text = dataObjectRowRelTransferManufactureGroup["ticket_sale_number"].ToString();;
            // The row values are cast straight to DateTime, so these columns must not be null.
            htbTicketSaleDate.Text = ((DateTime)dataObjectRowRelTransferManufactureGroup["ticket_sale_date"]).ToString("dd/MM/yy");
            htbTicketSaleOrigin.Text = dataObjectRowRelTransferManufactureGroup["ticketsale_origin"].ToString();;
            htbTicketSaleDestiny.Text = dataObjectRowRelTransferManufactureGroup["ticketsale_destiny"].ToString();;
            htbLength.Text = dataObjectRowRelTransferManufactureGroup["product_length"].ToString();
            htbTransferDate.Text = ((DateTime)dataObjectRowRelTransferManufactureGroup["transfer_date"]).ToString("dd/MM/yy");
            htbManufactureGroupNumber.Text = strManufactureGrouprNmber;
            htbProduct.Text = dataObjectRowRelTransferManufactureGroup["full_name"].ToString();;

            // Clears any message left over from an earlier record.
            this.HideMessage();
        }

        #endregion

        #region SQL

        /// <summary>
        /// The order matters: the transfer needs the note id, and the relationship needs both the
        /// transfer id and the lot id. The lot step also moves the stock. RefreshTable then reloads
        /// the list so the new row appears.
        /// </summary>
        private void InsertData()
		{
            long lngTicketSaleID = InsertTicketSale();
            long lngTransferID = InsertTransfer(lngTicketSaleID);
            long lngManufactureGroupID = InsertManufactureGroup();
            InsertRelTransferManufactureGroup(lngManufactureGroupID, lngTransferID);
            //Recarrega
            this.RefreshTable();
		}

        /// <summary>
        /// Same chain as InsertData. The helpers reuse an existing note and transfer and return the
        /// stored lot's id, so an edit normally adds no new rows. Only the current row is
        /// refreshed.
        /// </summary>
        private void UpdateData()
		{
            long lngTicketSaleID = InsertTicketSale();
            long lngTransferID = InsertTransfer(lngTicketSaleID);
            long lngManufactureGroupID = InsertManufactureGroup();
            UpdateRelTransferManufactureGroup(lngManufactureGroupID, lngTransferID);
            this.RefreshRow(this.InputDataRow);
		}

        /// <summary>
        /// ProductLength comes from the quantity box, which ValidateFields has already checked as a
        /// decimal. SetMeasureType runs just before Insert so a derived control can set its unit.
        /// </summary>
        private void InsertRelTransferManufactureGroup(long lngManufactureGroupID, long lngTransferID)
        {
            Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup objRelTransferManufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.RelTransferManufactureGroup();
            objRelTransferManufactureGroup.ManufactureGroupId = lngManufactureGroupID;
            objRelTransferManufactureGroup.TransferId = lngTransferID;
            objRelTransferManufactureGroup.ProductLength = Convert.ToDecimal(htbLength.Text);
            SetMeasureType(objRelTransferManufactureGroup, lngManufactureGroupID);
            objRelTransferManufactureGroup.Insert();
        }

        /// <summary>
        /// Writes through the object loaded by LoadFields, so this only works after LoadFields has
        /// run for the row being edited.
        /// </summary>
        private void UpdateRelTransferManufactureGroup(long lngManufactureGroupID, long lngTransferID)
        {
            mobjRelTransferManufactureGroup.ManufactureGroupId = lngManufactureGroupID;
            mobjRelTransferManufactureGroup.TransferId = lngTransferID;
            mobjRelTransferManufactureGroup.ProductLength = Convert.ToDecimal(htbLength.Text);
            SetMeasureType(mobjRelTransferManufactureGroup, lngManufactureGroupID);
            mobjRelTransferManufactureGroup.Update();
        }

        /// <summary>
        /// A note picked from the list is reused by its id, unchanged. Otherwise a new note of the
        /// operation type named Transferência is inserted using the typed number, origin, destiny
        /// and date, and its new id is returned.
        /// </summary>
        private long InsertTicketSale()
        {
            if (htbTicketSaleNumber.SelectedValue == null)
            {
                Caldazo.Psicotropicos.Lib.DataObjects.TicketSale objTicketSale = new Caldazo.Psicotropicos.Lib.DataObjects.TicketSale();
                // The number box's Validating handler strips symbols first, which lets a typed
                // number such as 12.345 convert here as 12345.
                objTicketSale.Number = Convert.ToInt64(htbTicketSaleNumber.Text);
                objTicketSale.OperationType = Convert.ToInt64(Constants.OPERATION_TYPES_CONST.GetValueByName("Transferência"));
                objTicketSale.OriginCompanyID = Convert.ToInt64(htbTicketSaleOrigin.SelectedValue);
                objTicketSale.DestinyCompanyID = Convert.ToInt64(htbTicketSaleDestiny.SelectedValue);
                objTicketSale.TicketDate = Convert.ToDateTime(htbTicketSaleDate.Text);
                objTicketSale.Insert();

                return objTicketSale.Id;
            }
            else
            {
                return Convert.ToInt64(htbTicketSaleNumber.SelectedValue);
            }


        }

        #endregion

        #region validate date!
        /// <summary>
        /// Checks run in this order: both dates, the four required note fields, then the quantity.
        /// The first check that fails shows its message and stops. Stock and movement-date checks
        /// are skipped when GetBlockLengthUpdateStatus is true for the transfer date, because in
        /// that case the lot stock is not changed either.
        /// </summary>
        private bool ValidateFields()
        {
            bool Validated = true;

            this.HideMessage();

            if (!this.IsDate(htbTransferDate.Text, "Digite a data da transferência."))
            {
                htbTransferDate.Focus();
                return false;
            }          
            if (!this.IsDate(htbTicketSaleDate.Text, "Digite a data da nota.")) 
            {
                htbTicketSaleDate.Focus();
                return false;
            }

            if (this.ErrorOnTextEmpty(htbTicketSaleOrigin, true, true, "É necessário preencher o campo Origem."))
            {
                return false;
            }

            if (this.ErrorOnTextEmpty(htbTicketSaleDestiny, true, true, "É necessário preencher o campo Destino."))
            {
                return false;
            }

            if (this.ErrorOnTextEmpty(htbTicketSaleNumber, true, true, "É necessário preencher o campo Nº da Nota."))
            {
                return false;
            }

            if (this.ErrorOnTextEmpty(htbTicketSaleDate, true, true, "É necessário preencher o campo Data."))
            {
                return false;
            }

            decimal decLength;
            if (!decimal.TryParse(htbLength.Text, out decLength))
            {
                ShowMessage(MessageTypes.Error, "Digite a quantidade.");
                htbLength.Focus();
                return false;
            }

            // The same flag is read again in InsertManufactureGroup, so both methods agree on
            // whether stock is touched.
            if (!this.GetBlockLengthUpdateStatus(Convert.ToDateTime(htbTransferDate.Text)))
            {
                Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup manufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
                // On insert the quantity may not exceed what is left in the lot. For example, with
                // 10 left, entering 12 is rejected.
                if ((decLength > manufactureGroup.ProductLength) && this.InputRole == InputRoles.Insert)
                {
                    ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", manufactureGroup.ProductLength));
                    htbLength.Focus();
                    return false;
                }
                else if (this.InputRole == InputRoles.Edit)
                {
                    // Caso edição, o tamanho do relacionamento relativo ao lote em questão vai ser devolvido caso lote seja o mesmo, senão soma o tamanho da edição ao atual.
                    if (mobjRelTransferManufactureGroup.ManufactureGroupId == Convert.ToInt64(htbManufactureGroupNumber.SelectedValue))
                    {
                        // Re-saving the same lot may take back what this row already used. With 3
                        // left and 5 previously saved, up to 8 is accepted.
                        if (decLength > manufactureGroup.ProductLength + mobjRelTransferManufactureGroup.ProductLength)
                        {
                            ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", manufactureGroup.ProductLength + mobjRelTransferManufactureGroup.ProductLength));
                            htbLength.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        if (decLength > manufactureGroup.ProductLength)
                        {
                            ShowMessage(MessageTypes.Error, string.Format("A quantidade disponível no lote é apenas {0}", manufactureGroup.ProductLength));
                            htbLength.Focus();
                            return false;
                        }
                    }
                }
                // The movement date is checked only in this non-blocked branch.
                // ValidateMovimentationDate is expected to show its own message, since only the
                // focus is set here.
                DateTime dateTransfer = Convert.ToDateTime(htbTransferDate.Text);

                if (!this.ValidateMovimentationDate(dateTransfer))
                {
                    htbTransferDate.Focus();
                    return false;
                }
            }

            return Validated;
        }
        #endregion

        /// <summary>
        /// Caso o lote exista, irá retornar o ID
        /// caso contrário irá inserir o lote e obter seu valor de ID
        /// </summary>
        long InsertManufactureGroup()
        {
            // Returns 0 only if neither branch below assigns an id.
            long lngManufactureGroupID = 0;

            bool blBlockedLengthUpdate = GetBlockLengthUpdateStatus(Convert.ToDateTime(htbTransferDate.Text));

            Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup manufactureGroup = null;

            // In edit mode the quantity taken before the edit is first given back to the lot that
            // was saved. The chosen lot is then reduced below, so moving 5 units from lot A to lot
            // B returns 5 to A and subtracts the new quantity from B. When the flag is set, Update
            // is still called but the quantity stays unchanged.
            if (this.InputRole == InputControl.InputRoles.Edit)
            {
                // Devolve tamanho em caso de edição
                manufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(mobjRelTransferManufactureGroup.ManufactureGroupId);
                if (!blBlockedLengthUpdate)
                {
                    manufactureGroup.ProductLength = manufactureGroup.ProductLength + mobjRelTransferManufactureGroup.ProductLength;
                }
                manufactureGroup.Update();
            }

            // A listed lot is reduced by the entered quantity. If it is the same lot that was
            // given back above, the net change is new minus old; with 10 left, 5 old and 7 new,
            // the lot ends at 8.
            if (htbManufactureGroupNumber.SelectedValue != null)
            {
                //Se já existe, retorna o valor de ID
                lngManufactureGroupID = Convert.ToInt64(htbManufactureGroupNumber.SelectedValue);
                manufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(lngManufactureGroupID);
                if (!blBlockedLengthUpdate)
                {
                    manufactureGroup.ProductLength = manufactureGroup.ProductLength - Convert.ToDecimal(htbLength.Text);
                }
                manufactureGroup.Update();
            }
            else
            {
                //Se não existir, insere o valor e retorna o ID
                manufactureGroup = new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup();
                manufactureGroup.Number = this.htbManufactureGroupNumber.Text;
                
                HyperTextItem ht = this.htbProduct.SelectedItem;
                if (ht != null)
                    manufactureGroup.ProductId = Convert.ToInt64(ht.Tag);
                if (!blBlockedLengthUpdate)
                {
                    manufactureGroup.ProductLength = -Convert.ToDecimal(htbLength.Text);
                }
                else
                {
                    manufactureGroup.ProductLength = 0;
                }
                manufactureGroup.Insert();
                lngManufactureGroupID = manufactureGroup.Id;
            }
            return lngManufactureGroupID;
        }

        /// <summary>
        /// Checa se já existe a transferência deste ticket no banco de dados,
        /// caso exista, retorna o ID
        /// senão, insere a transferência e retorna seu ID.
        /// </summary>
        /// <param name="lngTicketSaleID">ID do ticket sale relacionado</param>
        long InsertTransfer(long lngTicketSaleID)
        {
            // At most one transfer is kept per note. An existing one only has its date updated, so
            // every line sharing a note ends with the most recently saved date.
            Caldazo.Psicotropicos.Lib.DataObjects.Transfer objTransfer = Caldazo.Psicotropicos.Lib.DataObjects.Transfer.GetFromTicketSale(lngTicketSaleID);

            if (objTransfer == null)
            {
                objTransfer = new Caldazo.Psicotropicos.Lib.DataObjects.Transfer();
                objTransfer.TicketSaleId = lngTicketSaleID;
                objTransfer.TransferDate = Convert.ToDateTime(htbTransferDate.Text);
                objTransfer.Insert();
            }
            else
            {
                objTransfer.TransferDate = Convert.ToDateTime(htbTransferDate.Text);
                objTransfer.Update();
            }

            return objTransfer.Id;
        }

        /// <summary>
        /// Each key box is emptied before its helper runs, because each helper only clears its
        /// dependent fields when no value is selected.
        /// </summary>
        private void ClearFields()
        {
            htbTicketSaleNumber.Clear();
            CleanTicketSaleRelated();
            
            htbManufactureGroupNumber.Clear();
            CleanManufactureGroupRelated();
            
            htbLength.Clear();
            htbTransferDate.Clear();
        }

        /// <summary>
        /// With a lot selected, the product name is shown and locked to match the lot. Without one,
        /// the box is emptied and can be edited again.
        /// </summary>
        private void ShowProduct()
        {
            if (htbManufactureGroupNumber.SelectedValue != null)
            {
                htbProduct.Text = GetProductFullName(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
                htbProduct.ReadOnly = true;
            }
            else
            {
                htbProduct.Text = "";
                htbProduct.ReadOnly = false;
            }
        }

        /// <summary>
        /// Runs on every text change of the note number. When no stored note is selected, origin,
        /// destiny and date are emptied and unlocked so a new note can be typed.
        /// </summary>
        private void CleanTicketSaleRelated()
        {
            if (htbTicketSaleNumber.SelectedValue == null)
            {
                htbTicketSaleOrigin.Clear();
                htbTicketSaleDestiny.Clear();
                htbTicketSaleDate.Clear();

                htbTicketSaleOrigin.ReadOnly = false;
                htbTicketSaleDestiny.ReadOnly = false;
                htbTicketSaleDate.ReadOnly = false;
            }
        }

        private void CleanManufactureGroupRelated()
        {
            if (htbManufactureGroupNumber.SelectedValue == null)
            {
                htbProduct.Clear();
                htbProduct.ReadOnly = false;
            }
        }
        
        /// <summary>
        /// Mostra as principais informações a respeito da nota fiscal setada no numbertextbox.
        /// </summary>
        private void ShowTicketSale()
        {
         
            // A stored note's date and companies are shown read-only, because InsertTicketSale
            // reuses that note's id and would ignore any change to them.
            if (htbTicketSaleNumber.SelectedValue != null)
            {
                DataObjectRow dsr = Caldazo.Psicotropicos.Lib.DataObjects.TicketSale.Select(Convert.ToInt64(htbTicketSaleNumber.SelectedValue));
                htbTicketSaleDate.Text = ((DateTime)dsr["ticket_date"]).ToString("dd/MM/yy");
                htbTicketSaleOrigin.Text = dsr["cnpj_name_origin"].ToString();
                htbTicketSaleDestiny.Text = dsr["cnpj_name_destiny"].ToString();

                htbTicketSaleDate.ReadOnly = true;
                htbTicketSaleOrigin.ReadOnly = true;
                htbTicketSaleDestiny.ReadOnly = true;
            }
            else
            {
                htbTicketSaleDate.Clear();
                htbTicketSaleOrigin.Clear();
                htbTicketSaleDestiny.Clear();

                htbTicketSaleDate.ReadOnly = false;
                htbTicketSaleOrigin.ReadOnly = false;
                htbTicketSaleDestiny.ReadOnly = false;
            }
        }

        #region eventos
        private void htbTicketSaleNumber_SelectionChanged(object sender, System.EventArgs e)
        {
            ShowTicketSale();
        }

        private void htbTicketSaleNumber_TextChanged(object sender, System.EventArgs e)
        {
            CleanTicketSaleRelated();
        }

        private void htbTicketSaleOrigin_ItemNotInCollection(object sender, System.EventArgs e)
        {
            ShowMessage(MessageTypes.Error, "Erro: O local de origem digitado não foi encontrado.");
        }

        private void htbTicketSaleDestiny_ItemNotInCollection(object sender, System.EventArgs e)
        {
            ShowMessage(MessageTypes.Error, "Erro: O local de destino digitado não foi encontrado.");
        }

        private void htbManufactureGroupNumber_SelectionChanged(object sender, System.EventArgs e)
        {
        }

        private void htbManufactureGroupNumber_TextChanged(object sender, System.EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Each time the box is entered, the designer query is replaced so the origin list offers
        /// only the current drugstore's own company.
        /// </summary>
        private void htbTicketSaleOrigin_Enter(object sender, EventArgs e)
        {
            htbTicketSaleOrigin.QuerySQL = "SELECT * FROM VW_SUPPLIER_DRUGSTORE WHERE id=" + WinApp.Singleton.CurrentDrugstore.Instance.CompanyID;
        }

        private void htbTicketSaleDestiny_Enter(object sender, EventArgs e)
        {
            // The destiny list keeps the data_type = 1 filter and also leaves out the current
            // drugstore, so a transfer cannot go to itself.
            htbTicketSaleDestiny.QuerySQL = "SELECT * FROM VW_SUPPLIER_DRUGSTORE  WHERE data_type = 1 and id" +
"<>" + WinApp.Singleton.CurrentDrugstore.Instance.CompanyID;
        }

        /// <summary>
        /// Insere a data nova nas primeiras posições do combobox sem 
        /// elementos repetidos.
        /// </summary>
        private void InsertDateOnTop(HyperTextBox objHyperTextBox, System.DateTime dtDate)
        {
            // The user's text is saved here and restored at the end, because the text is changed
            // only to look up an existing item.
            string strTemp = objHyperTextBox.Text;
            objHyperTextBox.Text = dtDate.ToString("dd/MM/yy");
            

            // If setting the text made the box report a matching item, that item is removed, so
            // the date keeps a single entry at the top.
            HyperTextItem htItem = objHyperTextBox.SelectedItem;
            if (htItem != null)
            {
                objHyperTextBox.Items.Remove(htItem);
            }
            //Caso não exista adiciona o novo elemento no topo do combo
            objHyperTextBox.Items.Insert(0, new HyperTextItem(dtDate.ToString("dd/MM/yy")));
            objHyperTextBox.Text = strTemp;
        }

        #region Events
        private void htbManufactureGroupNumber_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Without a selected product the id becomes 0. The query then lists lots with stock above
        /// zero for that id, and replaces the edit query set by LoadFields.
        /// </summary>
        private void LoadManufactureGroups()
        {
            long lngProductId = 0;
            if (htbProduct.SelectedValue != null)
                lngProductId = Convert.ToInt64(htbProduct.SelectedValue);

            htbManufactureGroupNumber.QuerySQL = string.Format("select m.id,m.number from manufacture_group m where m.prod_length>0 and m.product_id={0}", lngProductId);
        }

        private void htbManufactureGroupNumber_ItemNotInCollection(object sender, EventArgs e)
        {
            ShowMessage(MessageTypes.Error, "Não existem nenhum lote com quantidade disponivel desse medicamento");
        }

        private void htbProduct_SelectionChanged(object sender, EventArgs e)
        {
            LoadManufactureGroups();
        }

        /// <summary>
        /// In edit mode on the saved lot, the message adds back the quantity this row already used,
        /// the same rule ValidateFields applies. Nothing is shown when the lot id does not resolve
        /// to a stored lot.
        /// </summary>
        private void ShowProductLength()
        {
            Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup objManufactureGroup =
                new Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup(Convert.ToInt64(htbManufactureGroupNumber.SelectedValue));
            if (objManufactureGroup.Id > 0)
            {
                if (this.InputRole == InputRoles.Insert)
                {
                    ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength));
                }
                else if (this.InputRole == InputRoles.Edit)
                {
                    // Caso edição, o tamanho do relacionamento relativo ao lote em questão vai ser devolvido caso lote seja
                    // o mesmo, senão devolve apenas o tamanho do lote
                    if (mobjRelTransferManufactureGroup.ManufactureGroupId == Convert.ToInt64(htbManufactureGroupNumber.SelectedValue))
                    {
                        ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength + mobjRelTransferManufactureGroup.ProductLength));
                    }
                    else
                    {
                        ShowMessage(MessageTypes.Info, string.Format("A quantidade disponível no lote é {0}", objManufactureGroup.ProductLength));
                    }
                }
            }
        }

        private void htbLength_Enter(object sender, EventArgs e)
        {
            ShowProductLength();
        }

        /// <summary>
        /// Strips symbols from the note number when leaving the box, before the number is used for
        /// the insert.
        /// </summary>
        private void htbTicketSaleNumber_Validating(object sender, CancelEventArgs e)
        {
            htbTicketSaleNumber.Text = Caldazo.Psicotropicos.Lib.Utils.Clean.RemoveSymbols(htbTicketSaleNumber.Text);
        }
        #endregion 

        /// <summary>
        /// Warns when the transfer date falls where stock is not updated. Conversion errors from an
        /// empty or incomplete date are ignored here, since ValidateFields reports them on confirm.
        /// </summary>
        private void htbTransferDate_Leave(object sender, EventArgs e)
        {
            try
            {
                if (GetBlockLengthUpdateStatus(Convert.ToDateTime(htbTransferDate.Text)))
                {
                    ShowMessage(MessageTypes.Warning, "Atenção, lançamentos com datas retroativas ao inventário não são " +
                        "contabilizados no estoque, nem enviados a ANVISA");
                }
            }
            catch
            {
            }
        }
    }
}
