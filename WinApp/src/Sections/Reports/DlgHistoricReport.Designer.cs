namespace WinApp.Sections.Reports
{
	partial class DlgHistoricReport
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
			this.label3 = new System.Windows.Forms.Label();
			this.htbEmployee = new TalnoZa.Data.TextBox.QueryHyperTextBox();
			this.btGenerateReport = new System.Windows.Forms.Button();
			this.htbManufactureNumber = new TalnoZa.Data.TextBox.QueryHyperTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lbProductName = new System.Windows.Forms.Label();
			this.radAllManufactureGroup = new System.Windows.Forms.RadioButton();
			this.radManufactureGroup = new System.Windows.Forms.RadioButton();
			this.pnlManufactureGroup = new System.Windows.Forms.Panel();
			this.cbManufactureGroup = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.pnlFilter.SuspendLayout();
			this.pnlManufactureGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Size = new System.Drawing.Size(470, 13);
			this.lblDescription.Text = "Este relatório gera uma listagem completa de suas movimentações de medicamentos o" +
				"u insumos.";
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(128, 13);
			this.lblTitle.Text = "Histórico de Produtos";
			// 
			// pnlFilter
			// 
			this.pnlFilter.Controls.Add(this.cbManufactureGroup);
			this.pnlFilter.Controls.Add(this.pnlManufactureGroup);
			this.pnlFilter.Controls.Add(this.lbProductName);
			this.pnlFilter.Controls.Add(this.label2);
			this.pnlFilter.Controls.Add(this.label3);
			this.pnlFilter.Controls.Add(this.htbEmployee);
			this.pnlFilter.Controls.Add(this.btGenerateReport);
			this.pnlFilter.Size = new System.Drawing.Size(613, 133);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 10);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(71, 13);
			this.label3.TabIndex = 23;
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
			this.htbEmployee.Location = new System.Drawing.Point(89, 7);
			this.htbEmployee.MaxTextLength = 2147483647;
			this.htbEmployee.Name = "htbEmployee";
			this.htbEmployee.QuerySQL = "SELECT * FROM VW_EMPLOYEE_DRUGSTORE";
			this.htbEmployee.SelectedItem = null;
			this.htbEmployee.ShowPopDown = true;
			this.htbEmployee.Size = new System.Drawing.Size(255, 21);
			this.htbEmployee.TabIndex = 18;
			// 
			// btGenerateReport
			// 
			this.btGenerateReport.Location = new System.Drawing.Point(457, 5);
			this.btGenerateReport.Name = "btGenerateReport";
			this.btGenerateReport.Size = new System.Drawing.Size(123, 23);
			this.btGenerateReport.TabIndex = 22;
			this.btGenerateReport.Text = "&Gerar Relatório";
			this.btGenerateReport.UseVisualStyleBackColor = true;
			this.btGenerateReport.Click += new System.EventHandler(this.btGenerateReport_Click);
			// 
			// htbManufactureNumber
			// 
			this.htbManufactureNumber.Blocked = true;
			this.htbManufactureNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
			this.htbManufactureNumber.DataFieldText = "Number";
			this.htbManufactureNumber.DataFieldValue = "ID";
			this.htbManufactureNumber.Enabled = false;
			this.htbManufactureNumber.IsDigits = false;
			this.htbManufactureNumber.IsDropDown = false;
			this.htbManufactureNumber.Limit = 20;
			this.htbManufactureNumber.Location = new System.Drawing.Point(103, 24);
			this.htbManufactureNumber.MaxTextLength = 2147483647;
			this.htbManufactureNumber.Name = "htbManufactureNumber";
			this.htbManufactureNumber.QuerySQL = "";
			this.htbManufactureNumber.SelectedItem = null;
			this.htbManufactureNumber.ShowPopDown = true;
			this.htbManufactureNumber.Size = new System.Drawing.Size(124, 21);
			this.htbManufactureNumber.TabIndex = 24;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 34);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 26;
			this.label2.Text = "Produto";
			// 
			// lbProductName
			// 
			this.lbProductName.AutoSize = true;
			this.lbProductName.Location = new System.Drawing.Point(88, 34);
			this.lbProductName.Name = "lbProductName";
			this.lbProductName.Size = new System.Drawing.Size(61, 13);
			this.lbProductName.TabIndex = 27;
			this.lbProductName.Text = "123456789";
			// 
			// radAllManufactureGroup
			// 
			this.radAllManufactureGroup.AutoSize = true;
			this.radAllManufactureGroup.Checked = true;
			this.radAllManufactureGroup.Location = new System.Drawing.Point(7, 5);
			this.radAllManufactureGroup.Name = "radAllManufactureGroup";
			this.radAllManufactureGroup.Size = new System.Drawing.Size(97, 17);
			this.radAllManufactureGroup.TabIndex = 29;
			this.radAllManufactureGroup.TabStop = true;
			this.radAllManufactureGroup.Text = "Todos os Lotes";
			this.radAllManufactureGroup.UseVisualStyleBackColor = true;
			this.radAllManufactureGroup.CheckedChanged += new System.EventHandler(this.ReportOptions_CheckedChanged);
			// 
			// radManufactureGroup
			// 
			this.radManufactureGroup.AutoSize = true;
			this.radManufactureGroup.Location = new System.Drawing.Point(7, 27);
			this.radManufactureGroup.Name = "radManufactureGroup";
			this.radManufactureGroup.Size = new System.Drawing.Size(46, 17);
			this.radManufactureGroup.TabIndex = 28;
			this.radManufactureGroup.Text = "Lote";
			this.radManufactureGroup.UseVisualStyleBackColor = true;
			this.radManufactureGroup.CheckedChanged += new System.EventHandler(this.ReportOptions_CheckedChanged);
			// 
			// pnlManufactureGroup
			// 
			this.pnlManufactureGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlManufactureGroup.Controls.Add(this.htbManufactureNumber);
			this.pnlManufactureGroup.Controls.Add(this.radAllManufactureGroup);
			this.pnlManufactureGroup.Controls.Add(this.radManufactureGroup);
			this.pnlManufactureGroup.Location = new System.Drawing.Point(32, 76);
			this.pnlManufactureGroup.Name = "pnlManufactureGroup";
			this.pnlManufactureGroup.Size = new System.Drawing.Size(237, 51);
			this.pnlManufactureGroup.TabIndex = 30;
			this.pnlManufactureGroup.Visible = false;
			// 
			// cbManufactureGroup
			// 
			this.cbManufactureGroup.AutoSize = true;
			this.cbManufactureGroup.Location = new System.Drawing.Point(14, 55);
			this.cbManufactureGroup.Name = "cbManufactureGroup";
			this.cbManufactureGroup.Size = new System.Drawing.Size(110, 17);
			this.cbManufactureGroup.TabIndex = 31;
			this.cbManufactureGroup.Text = "Agrupar por lotes";
			this.cbManufactureGroup.UseVisualStyleBackColor = true;
			this.cbManufactureGroup.CheckedChanged += new System.EventHandler(this.cbManufactureGroup_CheckedChanged);
			// 
			// DlgHistoricReport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(613, 413);
			this.Name = "DlgHistoricReport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Relatório do Histórico de Produtos";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.pnlFilter.ResumeLayout(false);
			this.pnlFilter.PerformLayout();
			this.pnlManufactureGroup.ResumeLayout(false);
			this.pnlManufactureGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

 		#endregion

        private System.Windows.Forms.Label label3;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbEmployee;
        private System.Windows.Forms.Button btGenerateReport;
        private TalnoZa.Data.TextBox.QueryHyperTextBox htbManufactureNumber;
        private System.Windows.Forms.Label lbProductName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radAllManufactureGroup;
        private System.Windows.Forms.RadioButton radManufactureGroup;
        private System.Windows.Forms.CheckBox cbManufactureGroup;
        private System.Windows.Forms.Panel pnlManufactureGroup;
	}
}
