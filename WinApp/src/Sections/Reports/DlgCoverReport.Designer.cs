using System;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Reports;

namespace WinApp.Sections.Reports
{
	/// <summary>
	/// Dialog for the cover report
	/// </summary>
	public partial class DlgCoverReport
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btGenerateReport;
        private System.Windows.Forms.NumericUpDown numYear;
        private System.Windows.Forms.ComboBox cmbThreeMonthPeriod;
        private System.Windows.Forms.RadioButton radPeriod;
        private System.Windows.Forms.RadioButton radYearly;
        private System.Windows.Forms.RadioButton radThreeMonths;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numThreeMonthsYear;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.Label label3;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbEmployee;
        private System.Windows.Forms.GroupBox gbType;
        private System.Windows.Forms.RadioButton radOther;
        private System.Windows.Forms.RadioButton radBSPO;
        private System.Windows.Forms.RadioButton radBMPO;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numMonthsYear;
        private System.Windows.Forms.ComboBox cmbMonth;
        private System.Windows.Forms.RadioButton radMonth;

		#region Constructors and Disposers

		/// <summary>
		/// Dispose each
		/// </summary>
		/// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion

		#region Generated Code

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.btGenerateReport = new System.Windows.Forms.Button();
            this.radThreeMonths = new System.Windows.Forms.RadioButton();
            this.radYearly = new System.Windows.Forms.RadioButton();
            this.radPeriod = new System.Windows.Forms.RadioButton();
            this.cmbThreeMonthPeriod = new System.Windows.Forms.ComboBox();
            this.numYear = new System.Windows.Forms.NumericUpDown();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.numThreeMonthsYear = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.htbEmployee = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.gbType = new System.Windows.Forms.GroupBox();
            this.radOther = new System.Windows.Forms.RadioButton();
            this.radBSPO = new System.Windows.Forms.RadioButton();
            this.radBMPO = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.numMonthsYear = new System.Windows.Forms.NumericUpDown();
            this.cmbMonth = new System.Windows.Forms.ComboBox();
            this.radMonth = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.pnlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreeMonthsYear)).BeginInit();
            this.gbType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthsYear)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Size = new System.Drawing.Size(156, 13);
            this.lblDescription.Text = "Esta é a capa para os balanços";
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(35, 13);
            this.lblTitle.Text = "Capa";
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.label4);
            this.pnlFilter.Controls.Add(this.numMonthsYear);
            this.pnlFilter.Controls.Add(this.cmbMonth);
            this.pnlFilter.Controls.Add(this.radMonth);
            this.pnlFilter.Controls.Add(this.gbType);
            this.pnlFilter.Controls.Add(this.htbEmployee);
            this.pnlFilter.Controls.Add(this.label3);
            this.pnlFilter.Controls.Add(this.dtpEnd);
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Controls.Add(this.label1);
            this.pnlFilter.Controls.Add(this.dtpStart);
            this.pnlFilter.Controls.Add(this.numThreeMonthsYear);
            this.pnlFilter.Controls.Add(this.numYear);
            this.pnlFilter.Controls.Add(this.cmbThreeMonthPeriod);
            this.pnlFilter.Controls.Add(this.radPeriod);
            this.pnlFilter.Controls.Add(this.radYearly);
            this.pnlFilter.Controls.Add(this.radThreeMonths);
            this.pnlFilter.Controls.Add(this.btGenerateReport);
            this.pnlFilter.Size = new System.Drawing.Size(671, 140);
            // 
            // btGenerateReport
            // 
            this.btGenerateReport.Location = new System.Drawing.Point(405, 103);
            this.btGenerateReport.Name = "btGenerateReport";
            this.btGenerateReport.Size = new System.Drawing.Size(123, 23);
            this.btGenerateReport.TabIndex = 13;
            this.btGenerateReport.Text = "&Gerar Relatório";
            this.btGenerateReport.UseVisualStyleBackColor = true;
            this.btGenerateReport.Click += new System.EventHandler(this.btGenerateReport_Click);
            // 
            // radThreeMonths
            // 
            this.radThreeMonths.AutoSize = true;
            this.radThreeMonths.Checked = true;
            this.radThreeMonths.Location = new System.Drawing.Point(16, 32);
            this.radThreeMonths.Name = "radThreeMonths";
            this.radThreeMonths.Size = new System.Drawing.Size(72, 17);
            this.radThreeMonths.TabIndex = 1;
            this.radThreeMonths.TabStop = true;
            this.radThreeMonths.Text = "Trimestral";
            this.radThreeMonths.UseVisualStyleBackColor = true;
            this.radThreeMonths.CheckedChanged += new System.EventHandler(this.ReportOptions_CheckedChanged);
            // 
            // radYearly
            // 
            this.radYearly.AutoSize = true;
            this.radYearly.Location = new System.Drawing.Point(16, 82);
            this.radYearly.Name = "radYearly";
            this.radYearly.Size = new System.Drawing.Size(52, 17);
            this.radYearly.TabIndex = 3;
            this.radYearly.Text = "Anual";
            this.radYearly.UseVisualStyleBackColor = true;
            this.radYearly.CheckedChanged += new System.EventHandler(this.ReportOptions_CheckedChanged);
            // 
            // radPeriod
            // 
            this.radPeriod.AutoSize = true;
            this.radPeriod.Location = new System.Drawing.Point(16, 106);
            this.radPeriod.Name = "radPeriod";
            this.radPeriod.Size = new System.Drawing.Size(111, 17);
            this.radPeriod.TabIndex = 4;
            this.radPeriod.Text = "Período Específico";
            this.radPeriod.UseVisualStyleBackColor = true;
            this.radPeriod.CheckedChanged += new System.EventHandler(this.ReportOptions_CheckedChanged);
            // 
            // cmbThreeMonthPeriod
            // 
            this.cmbThreeMonthPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbThreeMonthPeriod.FormattingEnabled = true;
            this.cmbThreeMonthPeriod.Items.AddRange(new object[] {
            "1º Trimestre",
            "2º Trimestre",
            "3º Trimestre",
            "4º Trimestre"});
            this.cmbThreeMonthPeriod.Location = new System.Drawing.Point(133, 30);
            this.cmbThreeMonthPeriod.Name = "cmbThreeMonthPeriod";
            this.cmbThreeMonthPeriod.Size = new System.Drawing.Size(110, 21);
            this.cmbThreeMonthPeriod.TabIndex = 5;
            // 
            // numYear
            // 
            this.numYear.Enabled = false;
            this.numYear.Location = new System.Drawing.Point(133, 80);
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
            this.numYear.TabIndex = 9;
            this.numYear.Value = new decimal(new int[] {
            2008,
            0,
            0,
            0});
            // 
            // dtpStart
            // 
            this.dtpStart.Enabled = false;
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStart.Location = new System.Drawing.Point(133, 104);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(110, 21);
            this.dtpStart.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(248, 106);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Até";
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // numThreeMonthsYear
            // 
            this.numThreeMonthsYear.Location = new System.Drawing.Point(278, 30);
            this.numThreeMonthsYear.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numThreeMonthsYear.Minimum = new decimal(new int[] {
            1970,
            0,
            0,
            0});
            this.numThreeMonthsYear.Name = "numThreeMonthsYear";
            this.numThreeMonthsYear.Size = new System.Drawing.Size(110, 21);
            this.numThreeMonthsYear.TabIndex = 6;
            this.numThreeMonthsYear.Value = new decimal(new int[] {
            2008,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(248, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Ano";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Enabled = false;
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEnd.Location = new System.Drawing.Point(278, 104);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(110, 21);
            this.dtpEnd.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 0;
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
            this.htbEmployee.Location = new System.Drawing.Point(133, 6);
            this.htbEmployee.MaxTextLength = 2147483647;
            this.htbEmployee.Name = "htbEmployee";
            this.htbEmployee.QuerySQL = "SELECT * FROM VW_EMPLOYEE_DRUGSTORE";
            this.htbEmployee.SelectedItem = null;
            this.htbEmployee.ShowPopDown = true;
            this.htbEmployee.Size = new System.Drawing.Size(255, 21);
            this.htbEmployee.TabIndex = 0;
            this.htbEmployee.ItemNotInCollection += new System.EventHandler(this.htbEmployee_ItemNotInCollection);
            // 
            // gbType
            // 
            this.gbType.Controls.Add(this.radOther);
            this.gbType.Controls.Add(this.radBSPO);
            this.gbType.Controls.Add(this.radBMPO);
            this.gbType.Location = new System.Drawing.Point(405, 6);
            this.gbType.Name = "gbType";
            this.gbType.Size = new System.Drawing.Size(123, 93);
            this.gbType.TabIndex = 12;
            this.gbType.TabStop = false;
            this.gbType.Text = "Capa para";
            // 
            // radOther
            // 
            this.radOther.AutoSize = true;
            this.radOther.Location = new System.Drawing.Point(13, 66);
            this.radOther.Name = "radOther";
            this.radOther.Size = new System.Drawing.Size(58, 17);
            this.radOther.TabIndex = 2;
            this.radOther.Text = "Outros";
            this.radOther.UseVisualStyleBackColor = true;
            // 
            // radBSPO
            // 
            this.radBSPO.AutoSize = true;
            this.radBSPO.Location = new System.Drawing.Point(13, 43);
            this.radBSPO.Name = "radBSPO";
            this.radBSPO.Size = new System.Drawing.Size(51, 17);
            this.radBSPO.TabIndex = 1;
            this.radBSPO.Text = "BSPO";
            this.radBSPO.UseVisualStyleBackColor = true;
            // 
            // radBMPO
            // 
            this.radBMPO.AutoSize = true;
            this.radBMPO.Checked = true;
            this.radBMPO.Location = new System.Drawing.Point(13, 20);
            this.radBMPO.Name = "radBMPO";
            this.radBMPO.Size = new System.Drawing.Size(53, 17);
            this.radBMPO.TabIndex = 0;
            this.radBMPO.TabStop = true;
            this.radBMPO.Text = "BMPO";
            this.radBMPO.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(248, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 13);
            this.label4.TabIndex = 48;
            this.label4.Text = "Ano";
            // 
            // numMonthsYear
            // 
            this.numMonthsYear.Enabled = false;
            this.numMonthsYear.Location = new System.Drawing.Point(278, 55);
            this.numMonthsYear.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numMonthsYear.Minimum = new decimal(new int[] {
            1970,
            0,
            0,
            0});
            this.numMonthsYear.Name = "numMonthsYear";
            this.numMonthsYear.Size = new System.Drawing.Size(110, 21);
            this.numMonthsYear.TabIndex = 8;
            this.numMonthsYear.Value = new decimal(new int[] {
            2008,
            0,
            0,
            0});
            // 
            // cmbMonth
            // 
            this.cmbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonth.Enabled = false;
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
            this.cmbMonth.Location = new System.Drawing.Point(133, 55);
            this.cmbMonth.Name = "cmbMonth";
            this.cmbMonth.Size = new System.Drawing.Size(110, 21);
            this.cmbMonth.TabIndex = 7;
            // 
            // radMonth
            // 
            this.radMonth.AutoSize = true;
            this.radMonth.Location = new System.Drawing.Point(16, 57);
            this.radMonth.Name = "radMonth";
            this.radMonth.Size = new System.Drawing.Size(58, 17);
            this.radMonth.TabIndex = 2;
            this.radMonth.Text = "Mensal";
            this.radMonth.UseVisualStyleBackColor = true;
            // 
            // DlgCoverReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(671, 450);
            this.Name = "DlgCoverReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Relatório Capa";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreeMonthsYear)).EndInit();
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthsYear)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
