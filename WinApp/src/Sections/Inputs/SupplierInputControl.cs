/*
 * Adds and edits a supplier's name and CNPJ. LoadFields loads the supplier by the id of the input
 * row and fills both boxes. OnConfirmClicked validates the fields, then updates the loaded
 * supplier or inserts a new one depending on InputRole. A duplicate CNPJ is checked only when
 * inserting.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Add/edit form of a supplier: name and CNPJ, the two fields a supplier keeps in its company
    /// row. InputRole decides whether confirming inserts or updates.
    /// </summary>
    public class SupplierInputControl : InputControl
    {
        /// <summary>
        /// Set only by LoadFields, so the edit branch of OnConfirmClicked depends on LoadFields
        /// having run first.
        /// </summary>
        private Supplier mobjSupplier;
        private System.ComponentModel.IContainer components;
        private HyperTextBox htbName;
        private HyperTextBox htbCNPJ;
        private Label label1;
        private Label label2;

        public SupplierInputControl()
        {
            InitializeComponent();
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            mobjSupplier = new Supplier(Convert.ToInt64(InputDataRow["id"]));
            htbName.Text = mobjSupplier.Name;
            htbCNPJ.Text = mobjSupplier.CNPJ;
        }

        private bool ValidateFields()
        {
            HideMessage();
            if (ErrorOnTextEmpty(htbName, true, true, "É necessário preencher o campo Nome."))
                return false;
            // An empty or malformed CNPJ fails here, before any duplicate check.
            if (ErrorOnCondition(!Caldazo.Text.Validators.CNPJ.IsValid(htbCNPJ.Text), htbCNPJ, true, "O campo CNPJ não está preenchido corretamente."))
                return false;
            return true;
        }

        protected override bool OnConfirmClicked()
        {
            if (!ValidateFields())
                return false;

            // Roles other than Edit and Insert fall through to return false and save nothing.
            switch (InputRole)
            {
                case InputRoles.Edit:
                    mobjSupplier.Name = htbName.Text.Trim();
                    mobjSupplier.CNPJ = htbCNPJ.Text;
                    mobjSupplier.Update();
                    RefreshTable();
                    htbName.Focus();
                    return true;

                case InputRoles.Insert:
                    // The duplicate CNPJ check runs only on insert, so an edit may change the CNPJ
                    // to one that already exists.
                    if (ErrorOnCondition(Supplier.HasCnpj(htbCNPJ.Text), htbCNPJ, true, "Já existe um fornecedor cadastrado com este CNPJ."))
                        return false;
                    Supplier supplier = new Supplier();
                    supplier.Name = htbName.Text.Trim();
                    supplier.CNPJ = htbCNPJ.Text;
                    supplier.Insert();
                    RefreshTable();
                    // After an insert the boxes are emptied for the next entry, while an edit
                    // leaves the saved values on screen.
                    ClearFields();
                    htbName.Focus();
                    return true;
            }
            return false;
        }

        private void ClearFields()
        {
            htbName.Text = htbCNPJ.Text = string.Empty;
        }

        /// <summary>
        /// Disposes the components container only on explicit disposal, and only when it was
        /// created.
        /// </summary>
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
            this.htbCNPJ = new TalnoZa.HyperTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbName);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbCNPJ);
            this.pnlUserArea.Size = new System.Drawing.Size(625, 113);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 56);
            this.pnlButtons.Size = new System.Drawing.Size(625, 57);
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 85);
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
            this.htbName.Size = new System.Drawing.Size(464, 20);
            this.htbName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(487, 10);
            this.label2.Name = "label2";
            this.label2.Text = "CNPJ";
            // 
            // htbCNPJ
            // 
            this.htbCNPJ.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCNPJ.Location = new System.Drawing.Point(490, 26);
            this.htbCNPJ.Mask = "99,999,999/9999-99";
            this.htbCNPJ.Name = "htbCNPJ";
            this.htbCNPJ.Size = new System.Drawing.Size(130, 20);
            this.htbCNPJ.TabIndex = 1;
            // 
            // SupplierInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SupplierInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(625, 113);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
