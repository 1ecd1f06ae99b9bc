/*
 * Binds one invoice record to a form: the owning section supplies InputDataRow, LoadFields reads
 * the record by its id and fills the boxes with display text, and OnConfirmClicked runs
 * ValidateFields before saving. The input role decides whether the object kept by LoadFields is
 * updated or a new one is inserted, and either way the table is refreshed. mobjTicketSale is
 * assigned only in LoadFields, so an edit confirm depends on LoadFields having run for the current
 * row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using TalnoZa;
using Caldazo.Psicotropicos.Lib.DataObjects;


namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// Form for entering and editing one transfer invoice: origin, destination, number, date and
	/// operation type.
	/// </summary>
	public class TicketSaleInputControl : InputControl
	{
		private Label label1;
		private Label label2;
		private Label label3;
		private HyperTextBox htbNumber;
		private HyperTextBox htbDate;
		private HyperTextBox htbType;
		private Label label5;
		private Label label4;
		/// <summary>
		/// Used only by the edit branch of OnConfirmClicked; the insert branch builds its own
		/// object.
		/// </summary>
		private Caldazo.Psicotropicos.Lib.DataObjects.TicketSale mobjTicketSale;
		/// <summary>
		/// Origin and destination both look up the VW_SUPPLIER_DRUGSTORE view, showing CNPJ_NAME
		/// and giving ID as SelectedValue, so both pick from the same list of companies.
		/// </summary>
		private TalnoZa.Data.TextBox.DataHyperTextBox htbDestiny;
		private TalnoZa.Data.TextBox.DataHyperTextBox htbOrigin;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public TicketSaleInputControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The type list is filled once here, so LoadFields and OnConfirmClicked can rely on
			// the three items existing.
			FillOperationType();
		}

		protected override void LoadFields()
		{
			base.LoadFields();
			// Edit keeps this object so OnConfirmClicked can update the same record; the id comes
			// from the table row bound by the section.
			mobjTicketSale = new Caldazo.Psicotropicos.Lib.DataObjects.TicketSale(Convert.ToInt64(InputDataRow["id"]));
			// The record is read again by the same id because its row carries the cnpj_name_origin
			// and cnpj_name_destiny texts that the lookup boxes display.
			DataObjectRow objRow = Caldazo.Psicotropicos.Lib.DataObjects.TicketSale.Select(Convert.ToInt64(InputDataRow["id"]));
			htbNumber.Text = objRow["number"].ToString();
			htbOrigin.Text = objRow["cnpj_name_origin"].ToString();
			htbDestiny.Text = objRow["cnpj_name_destiny"].ToString();
			// Shown as two-digit day, month and year to fit the "00/00/00" mask on htbDate, e.g. 5
			// March 2024 becomes "05/03/24".
			htbDate.Text = Convert.ToDateTime(objRow["ticket_date"]).ToString("dd/MM/yy");
			// The stored numeric operation type is shown as its name, looked up in the constants
			// table.
			htbType.Text = Constants.OPERATION_TYPES_CONST.GetNameByValue(objRow["operation_type"]);
		}
		/// <summary>
		/// Checks stop at the first empty or invalid field, so only one message shows at a time, in tab order.
		/// </summary>
		private bool ValidateFields()
		{
			// Clearing first means a run that passes every check leaves no earlier error on
			// screen.
			HideMessage();

			if (ErrorOnTextEmpty(htbOrigin, true, true, "É necessário preencher o campo Origem."))
				return false;

			if (ErrorOnTextEmpty(htbDestiny, true, true, "É necessário preencher o campo Destino."))
				return false;

			if (ErrorOnTextEmpty(htbNumber, true, true, "É necessário preencher o campo Nº da Nota."))
				return false;

			long lngNumber;
			// Text such as "12A" stops here with focus back on the box; TryParse also rejects
			// numbers beyond the Int64 range, so the later Convert.ToInt64 on this text cannot
			// fail for either reason.
			if (!long.TryParse(htbNumber.Text, out lngNumber))
			{
				ShowMessage(InputControl.MessageTypes.Error, "O Nº da Nota digitado não é valido.");
				htbNumber.Focus();
				return false;
			}

			// Only emptiness is checked for the date; the text is parsed later, in
			// OnConfirmClicked.
			if(ErrorOnTextEmpty(htbDate,true,true,"É necessário preencher o campo Data."))
				return false;

			if(ErrorOnTextEmpty(htbType,true,true,"É necessário preencher o campo Tipo."))
				return false;
		
			return true;
		}
		/// <summary>
		/// Each ItemNotInCollection handler, wired in InitializeComponent, only shows an error
		/// message and sets no state that ValidateFields reads.
		/// </summary>
		private void htbOrigin_ItemNotInCollection(object sender, System.EventArgs e)
		{
			ShowMessage(InputControl.MessageTypes.Error, "A Origem digitada não é valido.");
		}

		private void htbDestiny_ItemNotInCollection(object sender, System.EventArgs e)
		{
			ShowMessage(InputControl.MessageTypes.Error, "O Destino digitado não é valido.");
		}

		private void htbType_ItemNotInCollection(object sender, System.EventArgs e)
		{
			ShowMessage(InputControl.MessageTypes.Error, "O Tipo digitado não é valido.");
		}

		/// <summary>
		/// Returns true only when a record was saved; both branches read SelectedItem and
		/// SelectedValue, so a typed value not picked from a list can make the conversion throw.
		/// </summary>
		protected override bool OnConfirmClicked()
		{
			// A role other than Edit or Insert matches no case and ends at return false.
			switch (InputRole)
			{
				case InputControl.InputRoles.Edit:
					if (ValidateFields())
					{
						mobjTicketSale.Number = Convert.ToInt64(htbNumber.Text);
						mobjTicketSale.OperationType = Convert.ToInt64(htbType.SelectedItem.Tag);
						mobjTicketSale.OriginCompanyID = Convert.ToInt64(htbOrigin.SelectedValue);
						mobjTicketSale.DestinyCompanyID = Convert.ToInt64(htbDestiny.SelectedValue);
						// The date is parsed with the current culture from the "dd/MM/yy" text, so
						// a culture with another day and month order would swap them.
						mobjTicketSale.TicketDate = Convert.ToDateTime(htbDate.Text);
						// Update writes back to the record whose id LoadFields captured.
						mobjTicketSale.Update();
						// Redraws the owning grid so the saved values appear in it.
						RefreshTable();
						HideMessage();
						// Focus goes back to Origin, the first field in tab order (TabIndex 1).
						htbOrigin.Focus();
						return true;
					}
					break; 

				case InputControl.InputRoles.Insert:
					if (ValidateFields())
					{
						// A new object, not mobjTicketSale, so a record loaded for editing is
						// never overwritten by an insert.
						Caldazo.Psicotropicos.Lib.DataObjects.TicketSale objTicket = new Caldazo.Psicotropicos.Lib.DataObjects.TicketSale();
						objTicket.Number = Convert.ToInt64(htbNumber.Text);
						objTicket.OperationType = Convert.ToInt64(htbType.SelectedItem.Tag);
						objTicket.OriginCompanyID = Convert.ToInt64(htbOrigin.SelectedValue);
						objTicket.DestinyCompanyID = Convert.ToInt64(htbDestiny.SelectedValue);
						objTicket.TicketDate = Convert.ToDateTime(htbDate.Text);
						objTicket.Insert();
						RefreshTable();
						// Only insert clears the fields, so several invoices can be typed in a
						// row; edit keeps the saved values on screen.
						ClearFields();
						HideMessage();
						htbOrigin.Focus();
						return true;
					}
					break; 
			}
			// False tells the caller that nothing was saved.
			return false;
		}

		private void ClearFields()
		{
			// The chained assignment empties all five boxes; the items in htbType stay in place.
			htbNumber.Text = htbOrigin.Text = htbDestiny.Text = htbDate.Text = htbType.Text = string.Empty;
		}

		private void FillOperationType()
		{
			// The tag is the stored operation_type value; OnConfirmClicked converts it to Int64,
			// so tags must stay numeric.
			htbType.Items.Add(new HyperTextItem("Compra", "1"));
			htbType.Items.Add(new HyperTextItem("Transferência", "2"));
			htbType.Items.Add(new HyperTextItem("Venda", "3"));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only when called through Dispose, not from a finalizer.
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.htbNumber = new TalnoZa.HyperTextBox();
            this.htbDate = new TalnoZa.HyperTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.htbType = new TalnoZa.HyperTextBox();
            this.htbOrigin = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbDestiny = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.htbOrigin);
            this.pnlUserArea.Controls.Add(this.htbDestiny);
            this.pnlUserArea.Controls.Add(this.htbType);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbNumber);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbDate);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
            this.pnlUserArea.Controls.SetChildIndex(this.label2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label3, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbDate, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbNumber, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label5, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbType, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbDestiny, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbOrigin, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 95);
            this.pnlButtons.Size = new System.Drawing.Size(625, 57);
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 124);
            this.msgCtrl.Size = new System.Drawing.Size(625, 28);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 36;
            this.label1.Text = "Origem";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(322, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 38;
            this.label2.Text = "Destino";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 39;
            this.label3.Text = "Nº da Nota";
            // 
            // htbNumber
            // 
            this.htbNumber.Blocked = false;
            this.htbNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbNumber.IsDropDown = false;
            this.htbNumber.Location = new System.Drawing.Point(20, 65);
            this.htbNumber.Name = "htbNumber";
            this.htbNumber.SelectedItem = null;
            this.htbNumber.ShowPopDown = false;
            this.htbNumber.Size = new System.Drawing.Size(299, 20);
            this.htbNumber.TabIndex = 3;
            // 
            // htbDate
            // 
            this.htbDate.Blocked = false;
            this.htbDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbDate.IsDropDown = false;
            this.htbDate.Location = new System.Drawing.Point(325, 65);
            this.htbDate.Mask = "00/00/00";
            this.htbDate.Name = "htbDate";
            this.htbDate.SelectedItem = null;
            this.htbDate.ShowPopDown = false;
            this.htbDate.Size = new System.Drawing.Size(59, 20);
            this.htbDate.TabIndex = 4;
            this.htbDate.ValidatingType = typeof(System.DateTime);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(322, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 43;
            this.label4.Text = "Data";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(387, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(28, 13);
            this.label5.TabIndex = 44;
            this.label5.Text = "Tipo";
            // 
            // htbType
            // 
            this.htbType.Blocked = true;
            this.htbType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbType.IsDropDown = true;
            this.htbType.Location = new System.Drawing.Point(390, 65);
            this.htbType.Name = "htbType";
            this.htbType.SelectedItem = null;
            this.htbType.ShowPopDown = true;
            this.htbType.Size = new System.Drawing.Size(230, 20);
            this.htbType.TabIndex = 5;
            this.htbType.ItemNotInCollection += new System.EventHandler(this.htbType_ItemNotInCollection);
            // 
            // htbOrigin
            // 
            this.htbOrigin.Blocked = true;
            this.htbOrigin.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbOrigin.DataFieldText = "CNPJ_NAME";
            this.htbOrigin.DataFieldValue = "ID";
            this.htbOrigin.DataTable = "VW_SUPPLIER_DRUGSTORE";
            this.htbOrigin.IsDropDown = true;
            this.htbOrigin.Limit = 20;
            this.htbOrigin.Location = new System.Drawing.Point(20, 26);
            this.htbOrigin.Name = "htbOrigin";
            this.htbOrigin.SelectedItem = null;
            this.htbOrigin.ShowPopDown = true;
            this.htbOrigin.Size = new System.Drawing.Size(299, 20);
            this.htbOrigin.TabIndex = 1;
            this.htbOrigin.ItemNotInCollection += new System.EventHandler(this.htbOrigin_ItemNotInCollection);
            // 
            // htbDestiny
            // 
            this.htbDestiny.Blocked = true;
            this.htbDestiny.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbDestiny.DataFieldText = "CNPJ_NAME";
            this.htbDestiny.DataFieldValue = "ID";
            this.htbDestiny.DataTable = "VW_SUPPLIER_DRUGSTORE";
            this.htbDestiny.IsDropDown = true;
            this.htbDestiny.Limit = 20;
            this.htbDestiny.Location = new System.Drawing.Point(325, 26);
            this.htbDestiny.Name = "htbDestiny";
            this.htbDestiny.SelectedItem = null;
            this.htbDestiny.ShowPopDown = true;
            this.htbDestiny.Size = new System.Drawing.Size(297, 20);
            this.htbDestiny.TabIndex = 2;
            this.htbDestiny.ItemNotInCollection += new System.EventHandler(this.htbDestiny_ItemNotInCollection);
            // 
            // TicketSaleInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "TicketSaleInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(625, 152);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
