using System.ComponentModel;

namespace WinApp.Sections.Inputs
{
    public partial class LostMedicineInputControl
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        protected System.Windows.Forms.Label label5;
        private TalnoZa.HyperTextBox htbLostDate;
        private System.Windows.Forms.Label label13;
        private TalnoZa.HyperTextBox htbLength;
        private System.Windows.Forms.Label label14;
        protected TalnoZa.Data.TextBox.DataHyperTextBox htbProduct;
        protected System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label1;
        private TalnoZa.HyperTextBox htbMotive;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbManufactureGroupNumber;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.htbLostDate = new TalnoZa.HyperTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.htbLength = new TalnoZa.HyperTextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.htbProduct = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.htbMotive = new TalnoZa.HyperTextBox();
            this.htbManufactureGroupNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            //             
            this.pnlUserArea.Controls.Add(this.htbMotive);
            this.pnlUserArea.Controls.Add(this.htbProduct);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbManufactureGroupNumber);
            this.pnlUserArea.Controls.Add(this.htbLostDate);
            this.pnlUserArea.Controls.Add(this.htbLength);
            this.pnlUserArea.Controls.Add(this.label13);
            this.pnlUserArea.Controls.Add(this.label14);
            this.pnlUserArea.Controls.Add(this.label16);
            this.pnlUserArea.Controls.Add(this.label15);
            this.pnlUserArea.Size = new System.Drawing.Size(630, 227);
            this.pnlUserArea.Controls.SetChildIndex(this.label15, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label16, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label14, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label13, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbLength, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbLostDate, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbManufactureGroupNumber, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbProduct, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbMotive, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            // 
            // pnlButtons            
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 167);
            this.pnlButtons.Size = new System.Drawing.Size(630, 60);
            // 
            // msgCtrl            
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 199);
            this.msgCtrl.Size = new System.Drawing.Size(630, 28);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(644, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(111, 13);
            this.label8.TabIndex = 37;
            this.label8.Text = "Data do Recebimento";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(539, 13);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 13);
            this.label7.TabIndex = 36;
            this.label7.Text = "Quantidade";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(28, 13);
            this.label6.TabIndex = 35;
            this.label6.Text = "Lote";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(217, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 13);
            this.label5.TabIndex = 34;
            this.label5.Text = "Medicamento";
            // 
            // htbLostDate
            // 
            this.htbLostDate.Blocked = false;
            this.htbLostDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLostDate.IsDigits = false;
            this.htbLostDate.IsDropDown = false;
            this.htbLostDate.Location = new System.Drawing.Point(561, 65);
            this.htbLostDate.Mask = "00/00/00";
            this.htbLostDate.MaxTextLength = 2147483647;
            this.htbLostDate.Name = "htbLostDate";
            this.htbLostDate.SelectedItem = null;
            this.htbLostDate.ShowPopDown = true;
            this.htbLostDate.Size = new System.Drawing.Size(59, 20);
            this.htbLostDate.TabIndex = 4;
            this.htbLostDate.ValidatingType = typeof(System.DateTime);
            this.htbLostDate.Leave += new System.EventHandler(this.htbLostDate_Leave);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(558, 49);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(61, 13);
            this.label13.TabIndex = 52;
            this.label13.Tag = "Data de Recebimento";
            this.label13.Text = "Data Perda";
            // 
            // htbLength
            // 
            this.htbLength.Blocked = false;
            this.htbLength.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbLength.IsDigits = false;
            this.htbLength.IsDropDown = false;
            this.htbLength.Location = new System.Drawing.Point(520, 65);
            this.htbLength.MaxTextLength = 2147483647;
            this.htbLength.Name = "htbLength";
            this.htbLength.SelectedItem = null;
            this.htbLength.ShowPopDown = true;
            this.htbLength.Size = new System.Drawing.Size(33, 20);
            this.htbLength.TabIndex = 3;
            this.htbLength.Enter += new System.EventHandler(this.htbLength_Enter);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(517, 49);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(30, 13);
            this.label14.TabIndex = 51;
            this.label14.Text = "Qtde";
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
            this.htbProduct.Location = new System.Drawing.Point(20, 26);
            this.htbProduct.MaxTextLength = 2147483647;
            this.htbProduct.Name = "htbProduct";
            this.htbProduct.SelectedItem = null;
            this.htbProduct.ShowPopDown = true;
            this.htbProduct.Size = new System.Drawing.Size(473, 20);
            this.htbProduct.TabIndex = 0;
            this.htbProduct.SelectionChanged += new System.EventHandler(this.htbProduct_SelectionChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(17, 10);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(71, 13);
            this.label15.TabIndex = 50;
            this.label15.Text = "Medicamento";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(496, 10);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(28, 13);
            this.label16.TabIndex = 49;
            this.label16.Text = "Lote";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 55;
            this.label1.Text = "Motivo";
            // 
            // htbMotive
            // 
            this.htbMotive.Blocked = false;
            this.htbMotive.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbMotive.IsDigits = false;
            this.htbMotive.IsDropDown = true;
            this.htbMotive.Location = new System.Drawing.Point(20, 65);
            this.htbMotive.MaxTextLength = 2147483647;
            this.htbMotive.Name = "htbMotive";
            this.htbMotive.SelectedItem = null;
            this.htbMotive.ShowPopDown = true;
            this.htbMotive.Size = new System.Drawing.Size(494, 20);
            this.htbMotive.TabIndex = 2;                                    
            // 
            // htbManufactureGroupNumber
            // 
            this.htbManufactureGroupNumber.Blocked = true;
            this.htbManufactureGroupNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbManufactureGroupNumber.DataFieldText = "NUMBER";
            this.htbManufactureGroupNumber.DataFieldValue = "ID";
            this.htbManufactureGroupNumber.IsDigits = false;
            this.htbManufactureGroupNumber.IsDropDown = true;
            this.htbManufactureGroupNumber.Limit = 20;
            this.htbManufactureGroupNumber.Location = new System.Drawing.Point(499, 26);
            this.htbManufactureGroupNumber.MaxTextLength = 2147483647;
            this.htbManufactureGroupNumber.Name = "htbManufactureGroupNumber";
            this.htbManufactureGroupNumber.QuerySQL = "select id,number from manufacture_group where prod_length>0";
            this.htbManufactureGroupNumber.SelectedItem = null;
            this.htbManufactureGroupNumber.ShowPopDown = true;
            this.htbManufactureGroupNumber.Size = new System.Drawing.Size(121, 20);
            this.htbManufactureGroupNumber.TabIndex = 1;
            this.htbManufactureGroupNumber.SelectionChanged += new System.EventHandler(this.htbManufactureGroup_SelectionChanged);
            this.htbManufactureGroupNumber.ItemNotInCollection += new System.EventHandler(this.htbManufactureGroupNumber_ItemNotInCollection);   
            // 
            // LostMedicineInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Name = "LostMedicineInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(630, 227);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.label7, 0);
            this.Controls.SetChildIndex(this.label8, 0);
            this.Controls.SetChildIndex(this.pnlUserArea, 0);
            this.Controls.SetChildIndex(this.msgCtrl, 0);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
