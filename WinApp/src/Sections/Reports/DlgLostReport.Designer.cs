using System;

namespace WinApp.Sections.Reports
{
    partial class DlgLostReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.label3 = new System.Windows.Forms.Label();
            this.htbEmployee = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.btGenerateReport = new System.Windows.Forms.Button();
            this.gbType = new System.Windows.Forms.GroupBox();
            this.radChemistry = new System.Windows.Forms.RadioButton();
            this.radMedicine = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.numYear = new System.Windows.Forms.NumericUpDown();
            this.cmbMonth = new System.Windows.Forms.ComboBox();
            this.radThreeMonths = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.gbType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYear)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Image = null;
            // 
            // lblDescription
            // 
            this.lblDescription.Size = new System.Drawing.Size(429, 13);
            this.lblDescription.Text = "Este relatório gera uma listagem completa de suas perdas de medicamentos ou insum" +
                "os.";
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(190, 13);
            this.lblTitle.Text = "RMP - Relação Mensal de Perdas";
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Controls.Add(this.numYear);
            this.pnlFilter.Controls.Add(this.cmbMonth);
            this.pnlFilter.Controls.Add(this.radThreeMonths);
            this.pnlFilter.Controls.Add(this.gbType);
            this.pnlFilter.Controls.Add(this.label3);
            this.pnlFilter.Controls.Add(this.htbEmployee);
            this.pnlFilter.Controls.Add(this.btGenerateReport);
            this.pnlFilter.Size = new System.Drawing.Size(671, 108);
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Farmacêutico";
            // 
            // htbEmployee
            // 
            this.htbEmployee.Blocked = true;
            this.htbEmployee.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbEmployee.DataFieldText = "EMPLOYEE_DRUGSTORE";
            this.htbEmployee.DataFieldValue = "ID";
            this.htbEmployee.IsDigits = false;
            this.htbEmployee.IsDropDown = true;
            this.htbEmployee.Limit = 20;
            this.htbEmployee.Location = new System.Drawing.Point(132, 6);
            this.htbEmployee.MaxTextLength = 2147483647;
            this.htbEmployee.Name = "htbEmployee";
            this.htbEmployee.QuerySQL = "SELECT * FROM VW_EMPLOYEE_DRUGSTORE";
            this.htbEmployee.SelectedItem = null;
            this.htbEmployee.ShowPopDown = true;
            this.htbEmployee.Size = new System.Drawing.Size(255, 21);
            this.htbEmployee.TabIndex = 0;
            this.htbEmployee.ItemNotInCollection += new System.EventHandler(this.htbEmployee_ItemNotInCollection);
            // 
            // btGenerateReport
            // 
            this.btGenerateReport.Location = new System.Drawing.Point(403, 77);
            this.btGenerateReport.Name = "btGenerateReport";
            this.btGenerateReport.Size = new System.Drawing.Size(123, 23);
            this.btGenerateReport.TabIndex = 3;
            this.btGenerateReport.Text = "&Gerar Relatório";
            this.btGenerateReport.UseVisualStyleBackColor = true;
            this.btGenerateReport.Click += new System.EventHandler(this.btGenerateReport_Click);
            // 
            // gbType
            // 
            this.gbType.Controls.Add(this.radChemistry);
            this.gbType.Controls.Add(this.radMedicine);
            this.gbType.Location = new System.Drawing.Point(403, 4);
            this.gbType.Name = "gbType";
            this.gbType.Size = new System.Drawing.Size(123, 67);
            this.gbType.TabIndex = 27;
            this.gbType.TabStop = false;
            this.gbType.Text = "Tipo de Produtos";
            // 
            // radChemistry
            // 
            this.radChemistry.AutoSize = true;
            this.radChemistry.Location = new System.Drawing.Point(13, 43);
            this.radChemistry.Name = "radChemistry";
            this.radChemistry.Size = new System.Drawing.Size(65, 17);
            this.radChemistry.TabIndex = 1;
            this.radChemistry.TabStop = true;
            this.radChemistry.Text = "Insumos";
            this.radChemistry.UseVisualStyleBackColor = true;
            // 
            // radMedicine
            // 
            this.radMedicine.AutoSize = true;
            this.radMedicine.Location = new System.Drawing.Point(13, 20);
            this.radMedicine.Name = "radMedicine";
            this.radMedicine.Size = new System.Drawing.Size(93, 17);
            this.radMedicine.TabIndex = 0;
            this.radMedicine.TabStop = true;
            this.radMedicine.Text = "Medicamentos";
            this.radMedicine.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(247, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Ano";
            // 
            // numYear
            // 
            this.numYear.Location = new System.Drawing.Point(277, 33);
            this.numYear.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numYear.Minimum = new decimal(new int[] {
            1970,
            0,
            0,
            0});
            this.numYear.Name = "numYear";
            this.numYear.Size = new System.Drawing.Size(110, 21);
            this.numYear.TabIndex = 2;
            this.numYear.Value = new decimal(new int[] {
            2008,
            0,
            0,
            0});
            // 
            // cmbMonth
            // 
            this.cmbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonth.FormattingEnabled = true;
            this.cmbMonth.Items.AddRange(new object[] {
            "Janeiro",
            "Fevereiro",
            "Março",
            "Abril",
            "Maio",
            "Junho",
            "Julho",
            "Agosto",
            "Setembro",
            "Outubro",
            "Novembro",
            "Dezembro"});
            this.cmbMonth.Location = new System.Drawing.Point(132, 33);
            this.cmbMonth.Name = "cmbMonth";
            this.cmbMonth.Size = new System.Drawing.Size(110, 21);
            this.cmbMonth.TabIndex = 1;
            // 
            // radThreeMonths
            // 
            this.radThreeMonths.AutoSize = true;
            this.radThreeMonths.Checked = true;
            this.radThreeMonths.Location = new System.Drawing.Point(15, 35);
            this.radThreeMonths.Name = "radThreeMonths";
            this.radThreeMonths.Size = new System.Drawing.Size(58, 17);
            this.radThreeMonths.TabIndex = 28;
            this.radThreeMonths.TabStop = true;
            this.radThreeMonths.Text = "Mensal";
            this.radThreeMonths.UseVisualStyleBackColor = true;
            // 
            // DlgLostReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(671, 450);
            this.Name = "DlgLostReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Relatório RMP - Relação Mensal de Perdas";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYear)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.Label label3;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbEmployee;
        private System.Windows.Forms.Button btGenerateReport;
        private System.Windows.Forms.GroupBox gbType;
        private System.Windows.Forms.RadioButton radChemistry;
        private System.Windows.Forms.RadioButton radMedicine;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numYear;
        private System.Windows.Forms.ComboBox cmbMonth;
        private System.Windows.Forms.RadioButton radThreeMonths;
    }
}
