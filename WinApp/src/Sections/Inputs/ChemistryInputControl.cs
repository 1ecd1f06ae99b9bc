/*
 * Inserts or edits one product of type 1 on top of InputControl. In the Edit role, LoadFields
 * builds the product from the row's ID and fills the boxes. OnConfirmClicked validates the input
 * and copies the boxes into a Product with SetValues. It then either updates the product and
 * refreshes its row, or inserts it, refreshes the table and clears the form. Cancel reloads the
 * stored values in the Edit role and empties the form in the Insert role.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalnoZa;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// Form for entering and editing one chemistry (active ingredient, product type 1): name, DCB
	/// code, manufacturer and control list.
	/// </summary>
	public class ChemistryInputControl : InputControl
	{
		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private HyperTextBox htbName;
		private HyperTextBox htbCodeDCB;
		private TalnoZa.Data.TextBox.DataHyperTextBox htbManufacture;
		private HyperTextBox htbList;

		/// <summary>
		/// Set only by LoadFields; the edit path and the DCB check read it, so in the Edit role it
		/// must have run first.
		/// </summary>
		private Product mobjProduct;

		public ChemistryInputControl()
		{
			InitializeComponent();

			foreach (object value in Constants.LIST_TYPES_CONST.Values)
			{
				// Each entry shows the list name and carries its value as text.
				this.htbList.Items.Add(new HyperTextItem(Constants.LIST_TYPES_CONST.GetNameByValue(value), value.ToString()));
			}
		}

		protected override void LoadFields()
		{
			base.LoadFields();

			mobjProduct = new Product(Convert.ToInt64(InputDataRow["ID"]));

			Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow objectRow = Product.Select(mobjProduct.Id);

			htbName.Text = objectRow["PRODUCT_NAME"].ToString();
			htbCodeDCB.Text = objectRow["CODE_DCB"].ToString();
			htbManufacture.Text = objectRow["MANUFACTURE_NAME"].ToString();
			// Maps the stored list value back to its display name.
			htbList.Text = Constants.LIST_TYPES_CONST.GetNameByValue(mobjProduct.List);
		}

		private bool ValidateFields()
		{
			this.HideMessage();

			// Stops at the first empty required field; the list box is optional.
			if (this.ErrorOnTextEmpty(htbName, true, true, "É necessário preencher o campo Nome."))
				return false;

			if (this.ErrorOnTextEmpty(htbCodeDCB, true, true, "É necessário preencher o campo Código DCB."))
				return false;

			if (this.ErrorOnTextEmpty(htbManufacture, true, true, "É necessário preencher o campo Fabricante."))
				return false;

			// A DCB code names one chemistry only.
			Product objProduct = Product.SelectByCodeDCB(htbCodeDCB.Text.Trim());
			// In the Insert role any match is a duplicate. In the Edit role a match counts only
			// when it is a different product, so keeping the same code passes; the short-circuit
			// also avoids reading mobjProduct in the Insert role.
			if (objProduct != null && (InputRole == InputRoles.Insert || objProduct.Id != mobjProduct.Id))
			{
				ShowMessage(MessageTypes.Error, "O Código DCB já está cadastrado para outro insumo.");
				htbCodeDCB.Focus();
				return false;
			}

			return true;
		}

		private void SetValues(Product objProduct)
		{
			objProduct.Name = htbName.Text.Trim();
			objProduct.CodeDCB = htbCodeDCB.Text.Trim();
			// SelectedValue is the ID column of the chosen MANUFACTURE row.
			objProduct.ManufactureID = Convert.ToInt64(htbManufacture.SelectedValue);
			// An empty list box stores 0; otherwise the name is mapped back to its value.
			objProduct.List = htbList.Text.Length == 0 ? 0 : Convert.ToInt32(Constants.LIST_TYPES_CONST.GetValueByName(htbList.Text));
			objProduct.ProductType = 1;
		}

		protected override bool OnConfirmClicked()
		{
			switch (this.InputRole)
			{
				case InputRoles.Edit:
					if (this.ValidateFields())
					{
						SetValues(mobjProduct);
						mobjProduct.Update();
						// Only the edited row is reloaded; an insert refreshes the whole table
						// instead.
						this.RefreshRow(this.InputDataRow);
						this.HideMessage();
						htbName.Focus();
						return true;
					}
					break;
				case InputRoles.Insert:
					if (this.ValidateFields())
					{
						Product objProduct = new Product();
						SetValues(objProduct);
						objProduct.Insert();
						this.RefreshTable();
						this.ClearFields();
						this.HideMessage();
						htbName.Focus();
						return true;
					}
					break;
			}
			return false;
		}

		protected override void OnCancelClicked()
		{
			base.OnCancelClicked();
			// Insert empties the form, while Edit restores the values last loaded.
			if (InputRole == InputRoles.Insert)
				ClearFields();
			else
				LoadFields();
		}

		private void ClearFields()
		{
			this.htbName.Text = this.htbCodeDCB.Text = this.htbManufacture.Text = this.htbList.Text = string.Empty;
		}

		private void htbManufacture_ItemNotInCollection(object sender, EventArgs e)
		{
			this.ShowMessage(MessageTypes.Error, "O Fabricante digitado não é valido.");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.htbName = new TalnoZa.HyperTextBox();
			this.htbCodeDCB = new TalnoZa.HyperTextBox();
			this.htbManufacture = new TalnoZa.Data.TextBox.DataHyperTextBox();
			this.htbList = new TalnoZa.HyperTextBox();
			this.pnlUserArea.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlUserArea
			// 
			this.pnlUserArea.Controls.Add(this.htbList);
			this.pnlUserArea.Controls.Add(this.label4);
			this.pnlUserArea.Controls.Add(this.htbManufacture);
			this.pnlUserArea.Controls.Add(this.label3);
			this.pnlUserArea.Controls.Add(this.htbCodeDCB);
			this.pnlUserArea.Controls.Add(this.label2);
			this.pnlUserArea.Controls.Add(this.htbName);
			this.pnlUserArea.Controls.Add(this.label1);
			this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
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
			this.label1.Text = "Nome";
			// 
			// htbName
			// 
			this.htbName.Blocked = false;
			this.htbName.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbName.IsDropDown = false;
			this.htbName.Location = new System.Drawing.Point(20, 26);
			this.htbName.Name = "htbName";
			this.htbName.SelectedItem = null;
			this.htbName.ShowPopDown = false;
			this.htbName.Size = new System.Drawing.Size(600, 20);
			this.htbName.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(17, 52);
			this.label2.Name = "label2";
			this.label2.Text = "Código DCB";
			// 
			// htbCodeDCB
			// 
			this.htbCodeDCB.Blocked = false;
			this.htbCodeDCB.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbCodeDCB.IsDropDown = false;
			this.htbCodeDCB.Location = new System.Drawing.Point(20, 68);
			this.htbCodeDCB.Name = "htbCodeDCB";
			this.htbCodeDCB.SelectedItem = null;
			this.htbCodeDCB.ShowPopDown = false;
			this.htbCodeDCB.Size = new System.Drawing.Size(120, 20);
			this.htbCodeDCB.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(143, 52);
			this.label3.Name = "label3";
			this.label3.Text = "Fabricante";
			// 
			// htbManufacture
			// 
			this.htbManufacture.Blocked = true;
			this.htbManufacture.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
			this.htbManufacture.DataFieldText = "NAME";
			this.htbManufacture.DataFieldValue = "ID";
			this.htbManufacture.DataTable = "MANUFACTURE";
			this.htbManufacture.IsDropDown = true;
			this.htbManufacture.Limit = 20;
			this.htbManufacture.Location = new System.Drawing.Point(146, 68);
			this.htbManufacture.Name = "htbManufacture";
			this.htbManufacture.SelectedItem = null;
			this.htbManufacture.ShowPopDown = true;
			this.htbManufacture.Size = new System.Drawing.Size(289, 20);
			this.htbManufacture.TabIndex = 2;
			this.htbManufacture.ItemNotInCollection += new System.EventHandler(this.htbManufacture_ItemNotInCollection);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(438, 52);
			this.label4.Name = "label4";
			this.label4.Text = "Lista";
			// 
			// htbList
			// 
			this.htbList.Blocked = true;
			this.htbList.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbList.IsDropDown = true;
			this.htbList.Location = new System.Drawing.Point(441, 68);
			this.htbList.Name = "htbList";
			this.htbList.SelectedItem = null;
			this.htbList.ShowPopDown = true;
			this.htbList.Size = new System.Drawing.Size(179, 20);
			this.htbList.TabIndex = 3;
			// 
			// ChemistryInputControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "ChemistryInputControl";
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
