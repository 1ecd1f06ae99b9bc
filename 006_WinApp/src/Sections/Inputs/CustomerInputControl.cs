using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Add/edit form of a customer: name and one identity document (type, number, issuer and
    /// state). InputRole decides whether confirming inserts or updates.
    /// </summary>
    public class CustomerInputControl : InputControl
    {
        private Customer mobjCustomer;
        private System.ComponentModel.IContainer components;
        private HyperTextBox htbName;
        private HyperTextBox htbDocumentType;
        private HyperTextBox htbDocumentNumber;
        private HyperTextBox htbDispatcher;
        private HyperTextBox htbDocumentState;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;

        public CustomerInputControl()
        {
            InitializeComponent();
            FillLists();
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            mobjCustomer = new Customer(Convert.ToInt64(InputDataRow["id"]));
            htbName.Text = mobjCustomer.Name;
            htbDocumentType.Text = Constants.DOCUMENT_TYPES_CONST.GetNameByValue(mobjCustomer.DocumentType) ?? string.Empty;
            htbDocumentNumber.Text = mobjCustomer.DocumentNumber;
            htbDispatcher.Text = mobjCustomer.Dispatcher;
            htbDocumentState.Text = mobjCustomer.DocumentState;
        }

        /// <summary>
        /// Name, document type and document number are required. Stops at the first failure.
        /// </summary>
        private bool ValidateFields()
        {
            HideMessage();
            if (ErrorOnTextEmpty(htbName, true, true, "É necessário preencher o campo Nome."))
                return false;
            if (ErrorOnCondition(htbDocumentType.SelectedItem == null, htbDocumentType, true, "É necessário preencher o campo Tipo do Documento."))
                return false;
            if (ErrorOnTextEmpty(htbDocumentNumber, true, true, "É necessário preencher o campo Nº Documento."))
                return false;
            return true;
        }

        private void FillCustomer(Customer customer)
        {
            customer.Name = htbName.Text.Trim();
            customer.DocumentType = Convert.ToInt32(htbDocumentType.SelectedItem.Tag);
            customer.DocumentNumber = htbDocumentNumber.Text.Trim();
            customer.Dispatcher = htbDispatcher.Text.Trim().ToUpper();
            customer.DocumentState = htbDocumentState.Text.Trim().ToUpper();
        }

        protected override bool OnConfirmClicked()
        {
            if (!ValidateFields())
                return false;

            switch (InputRole)
            {
                case InputRoles.Edit:
                    FillCustomer(mobjCustomer);
                    mobjCustomer.Update();
                    RefreshTable();
                    htbName.Focus();
                    return true;

                case InputRoles.Insert:
                    Customer customer = new Customer();
                    FillCustomer(customer);
                    // CheckCustomer is true when no customer has the same name and document.
                    if (ErrorOnCondition(!Customer.CheckCustomer(customer.Name, customer.DocumentType, customer.DocumentNumber,
                        customer.Dispatcher, customer.DocumentState), htbName, true, "Este cliente já está cadastrado."))
                        return false;
                    customer.Insert();
                    RefreshTable();
                    ClearFields();
                    htbName.Focus();
                    return true;
            }
            return false;
        }

        private void ClearFields()
        {
            htbName.Text = htbDocumentType.Text = htbDocumentNumber.Text = htbDispatcher.Text = htbDocumentState.Text = string.Empty;
        }

        private void FillLists()
        {
            foreach (ConstantsList.NameValue nv in Constants.DOCUMENT_TYPES_CONST.GetNameValues())
                htbDocumentType.Items.Add(new HyperTextItem(nv.Name, nv.Value));
            foreach (string uf in new string[] { "AC", "AL", "AM", "AP", "BA", "CE", "DF", "ES", "GO", "MA", "MG", "MS", "MT", "PA",
                "PB", "PE", "PI", "PR", "RJ", "RN", "RO", "RR", "RS", "SC", "SE", "SP", "TO" })
                htbDocumentState.Items.Add(new HyperTextItem(uf));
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
            this.htbName = new TalnoZa.HyperTextBox();
            this.htbDocumentType = new TalnoZa.HyperTextBox();
            this.htbDocumentNumber = new TalnoZa.HyperTextBox();
            this.htbDispatcher = new TalnoZa.HyperTextBox();
            this.htbDocumentState = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbName);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbDocumentType);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbDocumentNumber);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbDispatcher);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbDocumentState);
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
            this.label1.Text = "Nome";
            // 
            // htbName
            // 
            this.htbName.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbName.Location = new System.Drawing.Point(20, 26);
            this.htbName.Name = "htbName";
            this.htbName.Size = new System.Drawing.Size(600, 20);
            this.htbName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 49);
            this.label2.Name = "label2";
            this.label2.Text = "Tipo do Documento";
            // 
            // htbDocumentType
            // 
            this.htbDocumentType.Blocked = true;
            this.htbDocumentType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbDocumentType.IsDropDown = true;
            this.htbDocumentType.ShowPopDown = true;
            this.htbDocumentType.Location = new System.Drawing.Point(20, 65);
            this.htbDocumentType.Name = "htbDocumentType";
            this.htbDocumentType.Size = new System.Drawing.Size(260, 20);
            this.htbDocumentType.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(283, 49);
            this.label3.Name = "label3";
            this.label3.Text = "Nº Documento";
            // 
            // htbDocumentNumber
            // 
            this.htbDocumentNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbDocumentNumber.Location = new System.Drawing.Point(286, 65);
            this.htbDocumentNumber.Name = "htbDocumentNumber";
            this.htbDocumentNumber.Size = new System.Drawing.Size(150, 20);
            this.htbDocumentNumber.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(439, 49);
            this.label4.Name = "label4";
            this.label4.Text = "Orgão Expedidor";
            // 
            // htbDispatcher
            // 
            this.htbDispatcher.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbDispatcher.Location = new System.Drawing.Point(442, 65);
            this.htbDispatcher.Name = "htbDispatcher";
            this.htbDispatcher.Size = new System.Drawing.Size(100, 20);
            this.htbDispatcher.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(545, 49);
            this.label5.Name = "label5";
            this.label5.Text = "UF Doc.";
            // 
            // htbDocumentState
            // 
            this.htbDocumentState.Blocked = true;
            this.htbDocumentState.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbDocumentState.IsDropDown = true;
            this.htbDocumentState.ShowPopDown = true;
            this.htbDocumentState.Location = new System.Drawing.Point(548, 65);
            this.htbDocumentState.Name = "htbDocumentState";
            this.htbDocumentState.Size = new System.Drawing.Size(72, 20);
            this.htbDocumentState.TabIndex = 4;
            // 
            // CustomerInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "CustomerInputControl";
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
