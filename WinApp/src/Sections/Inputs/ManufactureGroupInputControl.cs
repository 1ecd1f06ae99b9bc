/*
 * Adds or edits one medicine lot. LoadFields reads the lot of the current row into the product,
 * number and quantity boxes and keeps it in mobjManufactureGroup. OnConfirmClicked validates the
 * boxes, copies them into a ManufactureGroup with FillManufactureGroup, then either updates the
 * kept lot or inserts a new one, and refreshes the table. An insert first rejects a lot number
 * already registered for the same product, and after saving it clears the boxes. The Edit branch
 * writes into the object LoadFields kept, so LoadFields must have run before an edit is confirmed.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Add/edit form of a medicine lot: the medicine, the lot number and the quantity. The chemical
    /// lots have their own form, ManufactureGroupChemistryInputControl.
    /// </summary>
    public class ManufactureGroupInputControl : InputControl
    {
        /// <summary>
        /// Lot read by LoadFields; the Edit branch of OnConfirmClicked changes and updates this
        /// same object, so it stays null until a row has been loaded.
        /// </summary>
        private ManufactureGroup mobjManufactureGroup;
        private System.ComponentModel.IContainer components;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
        private HyperTextBox htbNumber;
        private HyperTextBox htbLength;
        private Label label1;
        private Label label2;
        private Label label3;

        public ManufactureGroupInputControl()
        {
            InitializeComponent();
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            mobjManufactureGroup = new ManufactureGroup(Convert.ToInt64(InputDataRow["id"]));
            htbProduct.Text = new Product(mobjManufactureGroup.ProductId).Name;
            htbNumber.Text = mobjManufactureGroup.Number;
            htbLength.Text = mobjManufactureGroup.ProductLength.ToString();
        }

        private bool ValidateFields()
        {
            HideMessage();
            decimal length;
            if (ErrorOnCondition(htbProduct.SelectedValue == null, htbProduct, true, "É necessário preencher o campo Medicamento."))
                return false;
            if (ErrorOnTextEmpty(htbNumber, true, true, "É necessário preencher o campo Número do Lote."))
                return false;
            // The quantity must parse as a decimal and be zero or more: "0" and "12.5" pass, "-1"
            // or "abc" fail, so a lot may be saved with no stock.
            if (ErrorOnCondition(!decimal.TryParse(htbLength.Text, out length) || length < 0, htbLength, true, "O campo Quantidade não está preenchido corretamente."))
                return false;
            return true;
        }

        private void FillManufactureGroup(ManufactureGroup group)
        {
            group.ProductId = Convert.ToInt64(htbProduct.SelectedValue);
            group.Number = htbNumber.Text;
            // Converted without a check because ValidateFields has already parsed this same text.
            group.ProductLength = Convert.ToDecimal(htbLength.Text);
        }

        protected override bool OnConfirmClicked()
        {
            if (!ValidateFields())
                return false;

            switch (InputRole)
            {
                case InputRoles.Edit:
                    FillManufactureGroup(mobjManufactureGroup);
                    mobjManufactureGroup.Update();
                    RefreshTable();
                    htbProduct.Focus();
                    return true;

                case InputRoles.Insert:
                    ManufactureGroup group = new ManufactureGroup();
                    FillManufactureGroup(group);
                    // One lot number per medicine.
                    if (ErrorOnCondition(ManufactureGroup.SelectByNumberAndProduct(group.Number, group.ProductId) != null, htbNumber, true,
                        "Este lote já está cadastrado para este medicamento."))
                        return false;
                    group.Insert();
                    RefreshTable();
                    ClearFields();
                    htbProduct.Focus();
                    return true;
            }
            // Any other InputRole saves nothing and reports failure.
            return false;
        }

        private void ClearFields()
        {
            // The chained assignment empties all three boxes; mobjManufactureGroup keeps whatever
            // it held.
            htbProduct.Text = htbNumber.Text = htbLength.Text = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbNumber = new TalnoZa.HyperTextBox();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbNumber);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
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
            this.label1.Text = "Medicamento";
            // 
            // htbProduct
            // 
            this.htbProduct.Blocked = true;
            this.htbProduct.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbProduct.DataFieldText = "PRODUCT_NAME";
            this.htbProduct.DataFieldValue = "PRODUCT_ID";
            this.htbProduct.DataTable = "VW_PROD_MEDICINE_MANUFACTURE";
            this.htbProduct.IsDropDown = true;
            this.htbProduct.Limit = 20;
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Location = new System.Drawing.Point(20, 26);
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.Size = new System.Drawing.Size(381, 20);
            this.htbProduct.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(404, 10);
            this.label2.Name = "label2";
            this.label2.Text = "Número do Lote";
            // 
            // htbNumber
            // 
            this.htbNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbNumber.Location = new System.Drawing.Point(407, 26);
            this.htbNumber.Name = "htbNumber";
            this.htbNumber.Size = new System.Drawing.Size(213, 20);
            this.htbNumber.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 49);
            this.label3.Name = "label3";
            this.label3.Text = "Quantidade";
            // 
            // htbLength
            // 
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.Location = new System.Drawing.Point(20, 65);
            this.htbLength.Name = "htbLength";
            this.htbLength.Size = new System.Drawing.Size(201, 20);
            this.htbLength.TabIndex = 2;
            // 
            // ManufactureGroupInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ManufactureGroupInputControl";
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
