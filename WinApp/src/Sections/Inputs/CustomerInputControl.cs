/*
 * Shows and collects a Customer's name and one identity document through the form's boxes.
 * LoadPerson builds a Customer from an id and fills the boxes, turning the stored numeric
 * DocumentType back into its display name. FillPerson goes the other way: it reads the type from
 * the selected drop-down item, trims the text and upper-cases issuer and state. FillPerson
 * dereferences the selected document-type item, and ValidateOtherFields is where its presence is
 * checked.
 */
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
    public class CustomerInputControl : PersonInputControl<Customer>
    {
        private HyperTextBox htbDocumentType;
        private HyperTextBox htbDocumentNumber;
        private HyperTextBox htbDispatcher;
        private HyperTextBox htbDocumentState;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;

        public CustomerInputControl()
        {
            // FillLists must run after InitializeComponent, which creates the boxes it fills.
            InitializeComponent();
            FillLists();
        }

        protected override Customer LoadPerson(long id)
        {
            Customer customer = new Customer(id);
            htbName.Text = customer.Name;
            // A type value with no name in the list leaves the box empty instead of setting it to
            // null.
            htbDocumentType.Text = Constants.DOCUMENT_TYPES_CONST.GetNameByValue(customer.DocumentType) ?? string.Empty;
            htbDocumentNumber.Text = customer.DocumentNumber;
            htbDispatcher.Text = customer.Dispatcher;
            htbDocumentState.Text = customer.DocumentState;
            return customer;
        }

        /// <summary>
        /// After Nome, document type and document number are required.
        /// </summary>
        protected override bool ValidateOtherFields()
        {
            // The selected item is checked rather than the text, because FillPerson reads the type
            // from the selected item's Tag.
            if (ErrorOnCondition(htbDocumentType.SelectedItem == null, htbDocumentType, true, "É necessário preencher o campo Tipo do Documento."))
                return false;
            if (ErrorOnTextEmpty(htbDocumentNumber, true, true, "É necessário preencher o campo Nº Documento."))
                return false;
            return true;
        }

        protected override void FillPerson(Customer customer)
        {
            customer.Name = htbName.Text.Trim();
            customer.DocumentType = Convert.ToInt32(htbDocumentType.SelectedItem.Tag);
            customer.DocumentNumber = htbDocumentNumber.Text.Trim();
            // Issuer and state are stored upper-cased, so " ssp " is saved as "SSP".
            customer.Dispatcher = htbDispatcher.Text.Trim().ToUpper();
            customer.DocumentState = htbDocumentState.Text.Trim().ToUpper();
        }

        protected override bool ErrorOnRegistered(Customer customer)
        {
            // CheckCustomer is true when no customer has the same name and document.
            return ErrorOnCondition(!Customer.CheckCustomer(customer.Name, customer.DocumentType, customer.DocumentNumber,
                customer.Dispatcher, customer.DocumentState), htbName, true, "Este cliente já está cadastrado.");
        }

        protected override void ClearFields()
        {
            htbName.Text = htbDocumentType.Text = htbDocumentNumber.Text = htbDispatcher.Text = htbDocumentState.Text = string.Empty;
        }

        private void FillLists()
        {
            // Each document type becomes a drop-down item built from its name and value, the same
            // pairs GetNameByValue uses in LoadPerson.
            foreach (ConstantsList.NameValue nv in Constants.DOCUMENT_TYPES_CONST.GetNameValues())
                htbDocumentType.Items.Add(new HyperTextItem(nv.Name, nv.Value));
            FillStates(htbDocumentState);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.htbDocumentType = new TalnoZa.HyperTextBox();
            this.htbDocumentNumber = new TalnoZa.HyperTextBox();
            this.htbDispatcher = new TalnoZa.HyperTextBox();
            this.htbDocumentState = new TalnoZa.HyperTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbDocumentType);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbDocumentNumber);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbDispatcher);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbDocumentState);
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
            this.Name = "CustomerInputControl";
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
