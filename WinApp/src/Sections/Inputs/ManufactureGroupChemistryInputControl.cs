/*
 * User control on top of InputControl for entering or editing a lot record with product, lot
 * number, quantity and supplier. LoadFields reads the id from InputDataRow, keeps a
 * ManufactureGroupChemistry for it in mobjManufactureGroup and fills the boxes from a selected
 * row. OnConfirmClicked runs ValidateFields, then inserts a new object or updates the kept one and
 * refreshes the table. On failed validation it returns false and the error message stays shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib;
using System.Windows.Forms.Design;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// Summary description for ManufactureGroupChemistryInputControl.
	/// </summary>
	public class ManufactureGroupChemistryInputControl : InputControl
	{

		#region campos locais
		/// <summary>
		/// Set only by LoadFields and used only by the Edit branch of OnConfirmClicked, so an Edit
		/// confirmation needs LoadFields to have run first.
		/// </summary>
		ManufactureGroupChemistry mobjManufactureGroup;
		#region miscelanea
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion
		private TalnoZa.HyperTextBox htbNumber;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private TalnoZa.HyperTextBox htbLength;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Lookup boxes over the PRODUCT and VW_SUPPLIER tables that show NAME and give ID as
		/// SelectedValue. The confirm paths convert that ID to Int64.
		/// </summary>
		private TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
		private TalnoZa.Data.TextBox.DataHyperTextBox htbSupplier;
		private System.Windows.Forms.Label label3;
		#endregion

		#region funcoes de uso geral

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.htbNumber = new TalnoZa.HyperTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.htbLength = new TalnoZa.HyperTextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
			this.htbSupplier = new TalnoZa.Data.TextBox.DataHyperTextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlUserArea.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlUserArea
			// 
			this.pnlUserArea.Controls.Add(this.label3);
			this.pnlUserArea.Controls.Add(this.htbSupplier);
			this.pnlUserArea.Controls.Add(this.htbProduct);
			this.pnlUserArea.Controls.Add(this.htbLength);
			this.pnlUserArea.Controls.Add(this.label1);
			this.pnlUserArea.Controls.Add(this.label4);
			this.pnlUserArea.Controls.Add(this.htbNumber);
			this.pnlUserArea.Controls.Add(this.label2);
			this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
			this.pnlUserArea.TabIndex = 0;
			this.pnlUserArea.Controls.SetChildIndex(this.label2, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.htbNumber, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.htbLength, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.htbProduct, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.htbSupplier, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.label3, 0);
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
			// htbNumber
			// 
			this.htbNumber.Blocked = false;
			this.htbNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbNumber.IsDropDown = false;
			this.htbNumber.Location = new System.Drawing.Point(407, 26);
			this.htbNumber.Name = "htbNumber";
			this.htbNumber.SelectedItem = null;
			this.htbNumber.ShowPopDown = false;
			this.htbNumber.Size = new System.Drawing.Size(213, 20);
			this.htbNumber.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(404, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(83, 13);
			this.label2.TabIndex = 38;
			this.label2.Text = "Número do Lote";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 13);
			this.label1.TabIndex = 41;
			this.label1.Text = "Produto";
			// 
			// htbLength
			// 
			this.htbLength.Blocked = false;
			this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbLength.IsDropDown = false;
			this.htbLength.Location = new System.Drawing.Point(20, 65);
			this.htbLength.Name = "htbLength";
			this.htbLength.SelectedItem = null;
			this.htbLength.ShowPopDown = false;
			this.htbLength.Size = new System.Drawing.Size(201, 20);
			this.htbLength.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(17, 49);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(62, 13);
			this.label4.TabIndex = 45;
			this.label4.Text = "Quantidade";
			// 
			// htbProduct
			// 
			this.htbProduct.Blocked = true;
			this.htbProduct.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
			this.htbProduct.DataFieldText = "NAME";
			this.htbProduct.DataFieldValue = "ID";
			this.htbProduct.DataTable = "PRODUCT";
			this.htbProduct.IsDropDown = true;
			this.htbProduct.Limit = 20;
			this.htbProduct.Location = new System.Drawing.Point(20, 26);
			this.htbProduct.Name = "htbProduct";
			this.htbProduct.ReadOnly = true;
			this.htbProduct.SelectedItem = null;
			this.htbProduct.ShowPopDown = false;
			this.htbProduct.Size = new System.Drawing.Size(381, 20);
			this.htbProduct.TabIndex = 0;
			this.htbProduct.ItemNotInCollection += new System.EventHandler(this.htbProduct_ItemNotInCollection);
			// 
			// htbSupplier
			// 
			this.htbSupplier.Blocked = true;
			this.htbSupplier.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
			this.htbSupplier.DataFieldText = "NAME";
			this.htbSupplier.DataFieldValue = "ID";
			this.htbSupplier.DataTable = "VW_SUPPLIER";
			this.htbSupplier.IsDropDown = true;
			this.htbSupplier.Limit = 20;
			this.htbSupplier.Location = new System.Drawing.Point(227, 65);
			this.htbSupplier.Name = "htbSupplier";
			this.htbSupplier.SelectedItem = null;
			this.htbSupplier.ShowPopDown = true;
			this.htbSupplier.Size = new System.Drawing.Size(284, 20);
			this.htbSupplier.TabIndex = 46;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(224, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 47;
			this.label3.Text = "Fornecedor";
			// 
			// ManufactureGroupChemistryInputControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "ManufactureGroupChemistryInputControl";
			this.ShowCancel = true;
			this.Size = new System.Drawing.Size(625, 152);
			this.pnlUserArea.ResumeLayout(false);
			this.pnlUserArea.PerformLayout();
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Construtores
		public ManufactureGroupChemistryInputControl() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Loader
		protected override void LoadFields()
		{
			base.LoadFields ();
			mobjManufactureGroup = new ManufactureGroupChemistry(System.Convert.ToInt64(this.InputDataRow["id"]) );
			// The row holds product_name and supplier_name, so the boxes show names. The ids
			// written on save come from SelectedValue, not from this text.
			DataObjectRow row = ManufactureGroupChemistry.Select(System.Convert.ToInt64(this.InputDataRow["id"]));
			htbNumber.Text = row["number"].ToString();
			htbProduct.Text = row["product_name"].ToString();
			htbLength.Text = row["prod_length"].ToString();
			htbSupplier.Text = row["supplier_name"].ToString();
		}
		#endregion


		#region validaação dos campos

		/// <summary>
		/// Checks product, lot number, then quantity, and stops at the first empty or invalid one so only one
		/// message shows. Supplier is not required.
		/// </summary>
		private bool ValidateFields()
		{
			// Clears any earlier error first, so a message left from a previous attempt does not
			// stay after the fields become valid.
			HideMessage();

			if ( this.ErrorOnTextEmpty(this.htbProduct, true, true , "É necessário preencher o campo Produto.") )
				return false;

			if ( this.ErrorOnTextEmpty(this.htbNumber, true, true, "É necessário preencher o campo Número do Lote.") )
				return false;

			if ( this.ErrorOnTextEmpty(this.htbLength, true, true, "É necessário preencher o campo Quantidade.") )
				return false;

			decimal length;
			// Parsing runs only after the empty check. Text such as "abc" fails here and marks
			// htbLength. The parsed value is discarded and the text is converted again on save.
			if ( this.ErrorOnCondition(!decimal.TryParse(this.htbLength.Text, out length), this.htbLength, true, "O campo Quantidade não está preenchido corretamente.") )
				return false;
			return true;
		}

		#endregion

		#region eventos
		private void htbProduct_ItemNotInCollection(object sender, EventArgs e)
		{
			// Only shows the error. ValidateFields starts by hiding messages, so a later confirm
			// replaces this one.
			this.ShowMessage(InputControl.MessageTypes.Error, "O Produto digitado não é valido.");
		}
		#endregion

		#region botoes de ação
		/// <summary>
		/// Workflow interno ao clicar em botão "ok"
		/// 
		/// O workflow de salvar é:
		///							Validar Campos no formulário
		///							Se os campos forem válidos
		///								Retornar para o botão salvar ou voltar a situação de insert e limpar os campos
		///							Se os campos não forem válidos
		///								Exibir mensagem de erro
		/// </summary>
		protected override bool OnConfirmClicked()
		{
			// Any role other than Insert or Edit saves nothing and returns false.
			switch(this.InputRole)
			{
					#region inserindo
				case InputControl.InputRoles.Insert:
					if ( this.ValidateFields() )
					{
						ManufactureGroupChemistry mobj = new ManufactureGroupChemistry();
						mobj.ProductId = Convert.ToInt64(this.htbProduct.SelectedValue);
						mobj.Number = htbNumber.Text;
						// Validation rejects empty and non-numeric text, and the current culture decides
						// the decimal separator.
						mobj.ProductLength = Convert.ToDecimal(htbLength.Text);
						// Supplier is not validated. If SelectedValue is null, Convert.ToInt64
						// gives 0.
						mobj.SupplierID = Convert.ToInt64(this.htbSupplier.SelectedValue);
						mobj.Insert();
						// After an insert the table is refreshed and the fields are cleared for
						// the next entry. The Edit branch keeps the fields filled.
						this.RefreshTable();
						this.ClearFields();
						this.HideMessage();
						//acertando o foco para o primeiro campo
						this.htbProduct.Focus();
						//retornando sucesso
						return true;
					}
					else
					{
						//retornando erro
						return false;
					}
					#endregion
					#region editando
				case InputControl.InputRoles.Edit:
					if ( this.ValidateFields() )
					{
						// Edit also stores the supplier, as the insert path does.
						this.mobjManufactureGroup.Number = htbNumber.Text;
						this.mobjManufactureGroup.ProductId = Convert.ToInt64(this.htbProduct.SelectedValue);
						this.mobjManufactureGroup.ProductLength = Convert.ToDecimal(this.htbLength.Text);
						this.mobjManufactureGroup.SupplierID = Convert.ToInt64(this.htbSupplier.SelectedValue);
						this.mobjManufactureGroup.Update();
						this.RefreshTable();
						this.HideMessage();
						//acertando o foco para o primeiro campo
						this.htbProduct.Focus();
						//retornando sucesso
						return true;
					}
					else
					{
						//retornando erro
						return false;
					}
					#endregion
				default:
					//retornando erro
					return false;
			}

		}

		/// <summary>
		/// limpa os campos 
		/// </summary>
		private void ClearFields()
		{
			//limpando texto dos campos
			this.htbProduct.Text = this.htbNumber.Text = this.htbLength.Text = string.Empty;
		}

		#endregion

	}
}
