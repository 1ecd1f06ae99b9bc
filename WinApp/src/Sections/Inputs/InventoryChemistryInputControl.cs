/*
 * Builds the chemistry inventory entry form: it creates the input boxes for product, DCB code,
 * manufacturer, supplier, measure, lot and quantity with their labels, and places them in the
 * inherited pnlUserArea above the button and message panels. Lookup boxes are bound to tables,
 * views or a SQL query, and their selection, entry and not-in-collection events are wired to the
 * control's handlers. Dispose releases the component container before the base control.
 */
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using TalnoZa.Data.TextBox;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;

namespace WinApp.Sections.Inputs
{
    partial class InventoryChemistryInputControl
    {
        #region Components Declarations

        /// <summary>
        /// Only the designer fields and InitializeComponent live here; all validation and save
        /// logic is in the other partial file, so edits to control names must match both.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private QueryHyperTextBox htbManufactureGroup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private HyperTextBox htbLength;
        private DataHyperTextBox htbManufacture;
        private System.Windows.Forms.Label label12;
        /// <summary>
        /// Its item list is filled by LoadHyperTextBoxMeasureType; each item's Tag holds the value
        /// that is converted with ToInt16 when saving or filtering.
        /// </summary>
        private HyperTextBox htbMeasureType;
        private DataHyperTextBox htbSupplier;
        private System.Windows.Forms.Label label3;
        private DataHyperTextBox htbProduct;
        private HyperTextBox htbCodeDCB;
        private System.Windows.Forms.Label label6;
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds container components, so the check
            // keeps Dispose from calling into a null container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// htbManufactureGroup.QuerySQL set here is only the initial query;
        /// UpdateManufactureGroupQuery replaces it whenever product, supplier or measure changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.htbManufactureGroup = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.htbManufacture = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.htbMeasureType = new TalnoZa.HyperTextBox();
            this.htbSupplier = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbCodeDCB = new TalnoZa.HyperTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.htbCodeDCB);
            this.pnlUserArea.Controls.Add(this.label6);
            this.pnlUserArea.Controls.Add(this.htbSupplier);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.label12);
            this.pnlUserArea.Controls.Add(this.htbMeasureType);
            this.pnlUserArea.Controls.Add(this.htbManufacture);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbManufactureGroup);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
            this.pnlUserArea.TabIndex = 0;
            this.pnlUserArea.Controls.SetChildIndex(this.htbManufactureGroup, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbLength, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label5, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbManufacture, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbMeasureType, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label12, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label3, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbSupplier, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label6, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCodeDCB, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbProduct, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 95);
            this.pnlButtons.Size = new System.Drawing.Size(625, 57);
            this.pnlButtons.TabIndex = 7;
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 124);
            this.msgCtrl.Size = new System.Drawing.Size(625, 28);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(409, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(28, 13);
            this.label2.TabIndex = 41;
            this.label2.Text = "Lote";
            // 
            // htbManufactureGroup
            // 
            this.htbManufactureGroup.Blocked = false;
            this.htbManufactureGroup.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufactureGroup.DataFieldText = "m.NUMBER";
            this.htbManufactureGroup.DataFieldValue = "m.id";
            this.htbManufactureGroup.IsDigits = false;
            this.htbManufactureGroup.IsDropDown = true;
            this.htbManufactureGroup.Limit = 20;
            this.htbManufactureGroup.Location = new System.Drawing.Point(412, 62);
            this.htbManufactureGroup.MaxTextLength = 2147483647;
            this.htbManufactureGroup.Name = "htbManufactureGroup";
            this.htbManufactureGroup.QuerySQL = "select m.id,m.number from manufacture_group m inner join product p on p.id=m.prod" +
    "uct_id where p.product_type=1";
            this.htbManufactureGroup.SelectedItem = null;
            this.htbManufactureGroup.ShowPopDown = true;
            this.htbManufactureGroup.Size = new System.Drawing.Size(100, 20);
            this.htbManufactureGroup.TabIndex = 5;
            this.htbManufactureGroup.ItemNotInCollection += new System.EventHandler(this.htbManufactureGroup_ItemNotInCollection);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 95;
            this.label1.Text = "Insumo";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(409, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 99;
            this.label4.Text = "Fabricante";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(515, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 101;
            this.label5.Text = "Quantidade";
            // 
            // htbLength
            // 
            this.htbLength.Blocked = false;
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.IsDigits = false;
            this.htbLength.IsDropDown = false;
            this.htbLength.Location = new System.Drawing.Point(518, 62);
            this.htbLength.MaxTextLength = 2147483647;
            this.htbLength.Name = "htbLength";
            this.htbLength.SelectedItem = null;
            this.htbLength.ShowPopDown = false;
            this.htbLength.Size = new System.Drawing.Size(100, 20);
            this.htbLength.TabIndex = 6;
            // 
            // htbManufacture
            // 
            this.htbManufacture.Blocked = false;
            this.htbManufacture.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufacture.DataFieldText = "NAME";
            this.htbManufacture.DataFieldValue = "ID";
            this.htbManufacture.DataTable = "MANUFACTURE";
            this.htbManufacture.IsDigits = false;
            this.htbManufacture.IsDropDown = true;
            this.htbManufacture.Limit = 20;
            this.htbManufacture.Location = new System.Drawing.Point(412, 23);
            this.htbManufacture.MaxTextLength = 2147483647;
            this.htbManufacture.Name = "htbManufacture";
            this.htbManufacture.SelectedItem = null;
            this.htbManufacture.ShowPopDown = true;
            this.htbManufacture.Size = new System.Drawing.Size(206, 20);
            this.htbManufacture.TabIndex = 2;
            this.htbManufacture.ItemNotInCollection += new System.EventHandler(this.htbManufacture_ItemNotInCollection);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(305, 46);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(42, 13);
            this.label12.TabIndex = 107;
            this.label12.Tag = "Data Venda";
            this.label12.Text = "Medida";
            // 
            // htbMeasureType
            // 
            this.htbMeasureType.Blocked = true;
            this.htbMeasureType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbMeasureType.IsDigits = false;
            this.htbMeasureType.IsDropDown = true;
            this.htbMeasureType.Location = new System.Drawing.Point(308, 62);
            this.htbMeasureType.MaxTextLength = 2147483647;
            this.htbMeasureType.Name = "htbMeasureType";
            this.htbMeasureType.SelectedItem = null;
            this.htbMeasureType.ShowPopDown = true;
            this.htbMeasureType.Size = new System.Drawing.Size(98, 20);
            this.htbMeasureType.TabIndex = 4;
            this.htbMeasureType.SelectionChanged += new System.EventHandler(this.htbMeasureType_SelectionChanged);
            this.htbMeasureType.Enter += new System.EventHandler(this.htbMeasureType_Enter);
            this.htbMeasureType.ItemNotInCollection += new System.EventHandler(this.htbMeasureType_ItemNotInCollection);
            // 
            // htbSupplier
            // 
            this.htbSupplier.Blocked = true;
            this.htbSupplier.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbSupplier.DataFieldText = "NAME_CNPJ";
            this.htbSupplier.DataFieldValue = "ID";
            this.htbSupplier.DataTable = "VW_SUPPLIER";
            this.htbSupplier.IsDigits = false;
            this.htbSupplier.IsDropDown = true;
            this.htbSupplier.Limit = 20;
            this.htbSupplier.Location = new System.Drawing.Point(18, 62);
            this.htbSupplier.MaxTextLength = 2147483647;
            this.htbSupplier.Name = "htbSupplier";
            this.htbSupplier.SelectedItem = null;
            this.htbSupplier.ShowPopDown = true;
            this.htbSupplier.Size = new System.Drawing.Size(284, 20);
            this.htbSupplier.TabIndex = 3;
            this.htbSupplier.Validating += new System.ComponentModel.CancelEventHandler(this.htbSupplier_Validating);
            this.htbSupplier.SelectionChanged += new System.EventHandler(this.htbSupplier_SelectionChanged);
            this.htbSupplier.ItemNotInCollection += new System.EventHandler(this.htbSupplier_ItemNotInCollection);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Fornecedor";
            // 
            // htbProduct
            // 
            this.htbProduct.Blocked = false;
            this.htbProduct.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbProduct.DataFieldText = "FULL_NAME";
            this.htbProduct.DataFieldValue = "PRODUCT_ID";
            this.htbProduct.DataTable = "vw_prod_chemistry_manufacture";
            this.htbProduct.IsDigits = false;
            this.htbProduct.IsDropDown = true;
            this.htbProduct.Limit = 20;
            this.htbProduct.Location = new System.Drawing.Point(18, 23);
            this.htbProduct.MaxTextLength = 2147483647;
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.SelectedItem = null;
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Size = new System.Drawing.Size(284, 20);
            this.htbProduct.TabIndex = 0;
            this.htbProduct.SelectionChanged += new System.EventHandler(this.htbProduct_SelectionChanged);
            this.htbProduct.ItemNotInCollection += new System.EventHandler(this.htbProduct_ItemNotInCollection);
            // 
            // htbCodeDCB
            // 
            this.htbCodeDCB.Blocked = false;
            this.htbCodeDCB.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCodeDCB.IsDigits = false;
            this.htbCodeDCB.IsDropDown = false;
            this.htbCodeDCB.Location = new System.Drawing.Point(308, 23);
            this.htbCodeDCB.MaxTextLength = 2147483647;
            this.htbCodeDCB.Name = "htbCodeDCB";
            this.htbCodeDCB.SelectedItem = null;
            this.htbCodeDCB.ShowPopDown = false;
            this.htbCodeDCB.Size = new System.Drawing.Size(98, 20);
            this.htbCodeDCB.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(305, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 109;
            this.label6.Text = "Código DCB";
            // 
            // InventoryChemistryInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "InventoryChemistryInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(625, 152);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
