/*
 * Wizard page for choosing the program's operation mode from a fixed drop-down list; the choice is
 * kept in FirstTimeData as a list position. UpdateData loads the stored position and enables Back,
 * Forward and Cancel. Forward saves the position and opens DataConfirmationPage, while Prior opens
 * EnterpriseSelectionPage, each handing FirstTimeData to the new page.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Wizard.Startup
{
    public class OperationModePage : FirstTimeBasePage
    {
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private ComboBox cmbOperationType;
        private Label label1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbOperationType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.cmbOperationType);
            // 
            // lblDescription
            // 
            this.lblDescription.Text = "Neste passo deve ser selecionado qual é o modo que o programa deve operar:\r\nFarma" +
                "cia de Manipulação, Drogaria ou Ambos.";
            this.lblTitle.Size = new System.Drawing.Size(115, 13);
            this.lblTitle.Text = "Modo de Operação";
            // 
            // cmbOperationType
            // 
            this.cmbOperationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperationType.FormattingEnabled = true;
            this.cmbOperationType.Items.AddRange(new object[] {
            "Drogaria e Farmácia de Manipulação",
            "Drogaria",
            "Farmácia de Manipulação"});
            this.cmbOperationType.Location = new System.Drawing.Point(13, 29);
            this.cmbOperationType.Name = "cmbOperationType";
            this.cmbOperationType.Size = new System.Drawing.Size(315, 21);
            this.cmbOperationType.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(359, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Selecione em qual modo de operação você deseja que o programa opere.";
            // 
            // OperationModePage
            // 
            this.Name = "OperationModePage";
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        public OperationModePage()
        {
            InitializeComponent();
        }

        public override void UpdateData(bool isPrior)
        {
            // OperationMode indexes Items: 0 is "Drogaria e Farmácia de Manipulação", 1
            // "Drogaria", 2 "Farmácia de Manipulação".
            cmbOperationType.SelectedIndex = this.FirstTimeData.OperationMode;
            this.Context.SetControlButtons(Caldazo.Psicotropicos.Wizard.ControlButtons.Back | Caldazo.Psicotropicos.Wizard.ControlButtons.Forward | Caldazo.Psicotropicos.Wizard.ControlButtons.Cancel);
        }

        public override void Forward()
        {
            // The index, not the text, is stored, so reordering Items changes what saved values
            // mean.
            this.FirstTimeData.OperationMode = cmbOperationType.SelectedIndex;
            DataConfirmationPage page = new DataConfirmationPage();
            page.FirstTimeData = this.FirstTimeData;
            this.Context.ShowPage(page, false);
        }

        public override void Prior()
        {
            EnterpriseSelectionPage page = new EnterpriseSelectionPage();
            page.FirstTimeData = this.FirstTimeData;
            this.Context.ShowPage(page, true);
        }

        public override void Cancel()
        {
        }
    }
}
