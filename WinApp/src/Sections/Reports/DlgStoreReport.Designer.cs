using System;
using TalnoZa.Data.TextBox;

namespace WinApp.Sections.Reports
{
    partial class DlgStoreReport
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
            this.gbType = new System.Windows.Forms.GroupBox();
            this.radChemistry = new System.Windows.Forms.RadioButton();
            this.radMedicine = new System.Windows.Forms.RadioButton();
            this.htbEmployee = new TalnoZa.Data.TextBox.QueryHyperTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btGenerateReport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.gbType.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Size = new System.Drawing.Size(460, 13);
            this.lblDescription.Text = "Este relatório gera uma listagem completa do seu inventário atual de medicamentos" +
    " e insumos.";
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(158, 13);
            this.lblTitle.Text = "Inventário Atual (Estoque)";
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.gbType);
            this.pnlFilter.Controls.Add(this.htbEmployee);
            this.pnlFilter.Controls.Add(this.label3);
            this.pnlFilter.Controls.Add(this.btGenerateReport);
            this.pnlFilter.Size = new System.Drawing.Size(671, 107);
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // gbType
            // 
            this.gbType.Controls.Add(this.radChemistry);
            this.gbType.Controls.Add(this.radMedicine);
            this.gbType.Location = new System.Drawing.Point(403, 4);
            this.gbType.Name = "gbType";
            this.gbType.Size = new System.Drawing.Size(123, 67);
            this.gbType.TabIndex = 32;
            this.gbType.TabStop = false;
            this.gbType.Text = "Tipo de Produto";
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
            // htbEmployee
            // 
            this.htbEmployee.Blocked = true;
            this.htbEmployee.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbEmployee.DataFieldText = "EMPLOYEE_DRUGSTORE";
            this.htbEmployee.DataFieldValue = "ID";
            this.htbEmployee.IsDropDown = true;
            this.htbEmployee.Limit = 20;
            this.htbEmployee.Location = new System.Drawing.Point(132, 6);
            this.htbEmployee.Name = "htbEmployee";
            this.htbEmployee.QuerySQL = "SELECT * FROM VW_EMPLOYEE_DRUGSTORE";
            this.htbEmployee.SelectedItem = null;
            this.htbEmployee.ShowPopDown = true;
            this.htbEmployee.Size = new System.Drawing.Size(255, 21);
            this.htbEmployee.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 31;
            this.label3.Text = "Farmacêutico";
            // 
            // btGenerateReport
            // 
            this.btGenerateReport.Location = new System.Drawing.Point(403, 77);
            this.btGenerateReport.Name = "btGenerateReport";
            this.btGenerateReport.Size = new System.Drawing.Size(123, 23);
            this.btGenerateReport.TabIndex = 1;
            this.btGenerateReport.Text = "&Gerar Relatório";
            this.btGenerateReport.UseVisualStyleBackColor = true;
            this.btGenerateReport.Click += new System.EventHandler(this.btGenerateReport_Click);
            // 
            // DlgStoreReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(671, 450);
            this.Name = "DlgStoreReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Relatório Inventário Atual (Estoque)";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.GroupBox gbType;
        private System.Windows.Forms.RadioButton radChemistry;
        private System.Windows.Forms.RadioButton radMedicine;
        private QueryHyperTextBox htbEmployee;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btGenerateReport;
    }
}
