/*
 * Builds a fixed grid of labelled entry boxes and a confirm button, all created and placed once by
 * InitializeComponent from the constructor. The control holds no state beyond its child controls,
 * so any loading, reading or validation of the values has to come from whoever hosts it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Layout-only control. Each data-bound box lists rows of its DataTable, showing NAME (NUMBER
    /// for the batch box) and keeping ID as the value.
    /// </summary>
    public class UserControl1 : System.Windows.Forms.UserControl
	{
    
        private System.ComponentModel.IContainer components;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbCustomer;
        /// <summary>
        /// dataHyperTextBox1 to 3 and htbSupplier all bind to SUPPLIER with identical settings,
        /// differing only in position and tab order.
        /// </summary>
        private TalnoZa.Data.TextBox.DataHyperTextBox dataHyperTextBox3;
        private TalnoZa.Data.TextBox.DataHyperTextBox dataHyperTextBox2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private TalnoZa.Data.TextBox.DataHyperTextBox dataHyperTextBox1;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnConfirm;
        /// <summary>
        /// Mask "00/00/00" accepts six digits, and ValidatingType ties the entered text to
        /// DateTime.
        /// </summary>
        private TalnoZa.HyperTextBox htbPurchaseDate;
        private System.Windows.Forms.Label label16;
        private TalnoZa.HyperTextBox htbLength;
        private System.Windows.Forms.Label label17;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
        private System.Windows.Forms.Label label18;
        /// <summary>
        /// Unlike the other data-bound boxes, this one is set Blocked = false.
        /// </summary>
        private TalnoZa.Data.TextBox.DataHyperTextBox htbManufactureGroup;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbSupplier;
        private System.Windows.Forms.Label label21;

		public UserControl1()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // InitializeComponent never assigns components, so without this null check Dispose
            // would throw; base.Dispose still releases the child controls.
            if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs even when components is null, so the child controls added to Controls are still
			// disposed.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.htbCustomer = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.dataHyperTextBox3 = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.dataHyperTextBox2 = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.dataHyperTextBox1 = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.htbPurchaseDate = new TalnoZa.HyperTextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.htbManufactureGroup = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.htbSupplier = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            this.htbCustomer.Location = new System.Drawing.Point(49, 74);
            this.htbCustomer.Name = "htbCustomer";
            this.htbCustomer.SelectedItem = null;
            this.htbCustomer.ShowPopDown = true;
            this.htbCustomer.Size = new System.Drawing.Size(248, 20);
            this.htbCustomer.TabIndex = 78;
            // 
            // dataHyperTextBox3
            // 
            this.dataHyperTextBox3.Blocked = true;
            this.dataHyperTextBox3.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.dataHyperTextBox3.DataFieldText = "NAME";
            this.dataHyperTextBox3.DataFieldValue = "ID";
            this.dataHyperTextBox3.DataTable = "SUPPLIER";
            this.dataHyperTextBox3.IsDropDown = true;
            this.dataHyperTextBox3.Limit = 20;
            this.dataHyperTextBox3.Location = new System.Drawing.Point(408, 113);
            this.dataHyperTextBox3.Name = "dataHyperTextBox3";
            this.dataHyperTextBox3.SelectedItem = null;
            this.dataHyperTextBox3.ShowPopDown = true;
            this.dataHyperTextBox3.Size = new System.Drawing.Size(62, 20);
            this.dataHyperTextBox3.TabIndex = 77;
            // 
            // dataHyperTextBox2
            // 
            this.dataHyperTextBox2.Blocked = true;
            this.dataHyperTextBox2.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.dataHyperTextBox2.DataFieldText = "NAME";
            this.dataHyperTextBox2.DataFieldValue = "ID";
            this.dataHyperTextBox2.DataTable = "SUPPLIER";
            this.dataHyperTextBox2.IsDropDown = true;
            this.dataHyperTextBox2.Limit = 20;
            this.dataHyperTextBox2.Location = new System.Drawing.Point(333, 113);
            this.dataHyperTextBox2.Name = "dataHyperTextBox2";
            this.dataHyperTextBox2.SelectedItem = null;
            this.dataHyperTextBox2.ShowPopDown = true;
            this.dataHyperTextBox2.Size = new System.Drawing.Size(62, 20);
            this.dataHyperTextBox2.TabIndex = 76;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(405, 97);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 13);
            this.label13.TabIndex = 75;
            this.label13.Text = "UF Doc.";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(333, 97);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(66, 13);
            this.label14.TabIndex = 74;
            this.label14.Text = "Exped. Doc.";
            // 
            // dataHyperTextBox1
            // 
            this.dataHyperTextBox1.Blocked = true;
            this.dataHyperTextBox1.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.dataHyperTextBox1.DataFieldText = "NAME";
            this.dataHyperTextBox1.DataFieldValue = "ID";
            this.dataHyperTextBox1.DataTable = "SUPPLIER";
            this.dataHyperTextBox1.IsDropDown = true;
            this.dataHyperTextBox1.Limit = 20;
            this.dataHyperTextBox1.Location = new System.Drawing.Point(260, 113);
            this.dataHyperTextBox1.Name = "dataHyperTextBox1";
            this.dataHyperTextBox1.SelectedItem = null;
            this.dataHyperTextBox1.ShowPopDown = true;
            this.dataHyperTextBox1.Size = new System.Drawing.Size(62, 20);
            this.dataHyperTextBox1.TabIndex = 73;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(257, 97);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(70, 13);
            this.label15.TabIndex = 72;
            this.label15.Text = "Número Doc.";
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(574, 97);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 71;
            this.btnConfirm.Text = "Confirmar";
            this.btnConfirm.UseVisualStyleBackColor = true;
            // 
            // htbPurchaseDate
            // 
            this.htbPurchaseDate.Blocked = false;
            this.htbPurchaseDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbPurchaseDate.IsDropDown = false;
            this.htbPurchaseDate.Location = new System.Drawing.Point(505, 33);
            this.htbPurchaseDate.Mask = "00/00/00";
            this.htbPurchaseDate.Name = "htbPurchaseDate";
            this.htbPurchaseDate.SelectedItem = null;
            this.htbPurchaseDate.ShowPopDown = true;
            this.htbPurchaseDate.Size = new System.Drawing.Size(59, 20);
            this.htbPurchaseDate.TabIndex = 67;
            this.htbPurchaseDate.ValidatingType = typeof(System.DateTime);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(502, 17);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(68, 13);
            this.label16.TabIndex = 70;
            this.label16.Tag = "Data de Recebimento";
            this.label16.Text = "Data Receb.";
            // 
            // htbLength
            // 
            this.htbLength.Blocked = false;
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.IsDropDown = false;
            this.htbLength.Location = new System.Drawing.Point(435, 33);
            this.htbLength.Name = "htbLength";
            this.htbLength.SelectedItem = null;
            this.htbLength.ShowPopDown = true;
            this.htbLength.Size = new System.Drawing.Size(33, 20);
            this.htbLength.TabIndex = 65;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(432, 17);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(30, 13);
            this.label17.TabIndex = 69;
            this.label17.Text = "Qtde";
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
            this.htbProduct.Location = new System.Drawing.Point(171, 33);
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.SelectedItem = null;
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Size = new System.Drawing.Size(248, 20);
            this.htbProduct.TabIndex = 64;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(168, 17);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(71, 13);
            this.label18.TabIndex = 68;
            this.label18.Text = "Medicamento";
            // 
            // htbManufactureGroup
            // 
            this.htbManufactureGroup.Blocked = false;
            this.htbManufactureGroup.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufactureGroup.DataFieldText = "NUMBER";
            this.htbManufactureGroup.DataFieldValue = "ID";
            this.htbManufactureGroup.DataTable = "MANUFACTURE_GROUP";
            this.htbManufactureGroup.IsDropDown = true;
            this.htbManufactureGroup.Limit = 20;
            this.htbManufactureGroup.Location = new System.Drawing.Point(68, 33);
            this.htbManufactureGroup.Name = "htbManufactureGroup";
            this.htbManufactureGroup.SelectedItem = null;
            this.htbManufactureGroup.ShowPopDown = true;
            this.htbManufactureGroup.Size = new System.Drawing.Size(97, 20);
            this.htbManufactureGroup.TabIndex = 62;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(65, 17);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(28, 13);
            this.label19.TabIndex = 66;
            this.label19.Text = "Lote";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(168, 97);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(54, 13);
            this.label20.TabIndex = 63;
            this.label20.Text = "Tipo Doc.";
            // 
            // htbSupplier
            // 
            this.htbSupplier.Blocked = true;
            this.htbSupplier.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbSupplier.DataFieldText = "NAME";
            this.htbSupplier.DataFieldValue = "ID";
            this.htbSupplier.DataTable = "SUPPLIER";
            this.htbSupplier.IsDropDown = true;
            this.htbSupplier.Limit = 20;
            this.htbSupplier.Location = new System.Drawing.Point(171, 113);
            this.htbSupplier.Name = "htbSupplier";
            this.htbSupplier.SelectedItem = null;
            this.htbSupplier.ShowPopDown = true;
            this.htbSupplier.Size = new System.Drawing.Size(62, 20);
            this.htbSupplier.TabIndex = 60;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(65, 56);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(35, 13);
            this.label21.TabIndex = 61;
            this.label21.Text = "Nome";
            // 
            // UserControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.htbCustomer);
            this.Controls.Add(this.dataHyperTextBox3);
            this.Controls.Add(this.dataHyperTextBox2);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.dataHyperTextBox1);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.htbPurchaseDate);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.htbLength);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.htbProduct);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.htbManufactureGroup);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.htbSupplier);
            this.Controls.Add(this.label21);
            this.Name = "UserControl1";
            this.Size = new System.Drawing.Size(699, 150);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

    }
}
