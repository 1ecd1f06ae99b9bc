using System;
using System.Windows.Forms;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Base of the add/edit forms of a person (customer, doctor): the Nome box on the first row, its
    /// required check, the list of states and the save flow. InputRole decides whether confirming
    /// inserts or updates; the subclasses load, validate, fill and check the rest of their fields.
    /// </summary>
    public abstract class PersonInputControl<T> : InputControl where T : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject, new()
    {
        private T mobjPerson;
        private System.ComponentModel.IContainer components;
        protected HyperTextBox htbName;
        private Label label1;

        protected PersonInputControl()
        {
            InitializeComponent();
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            mobjPerson = LoadPerson(Convert.ToInt64(InputDataRow["id"]));
        }

        /// <summary>
        /// Reads the edited person of the id and shows it in the boxes.
        /// </summary>
        protected abstract T LoadPerson(long id);

        /// <summary>
        /// The checks of the boxes after Nome; stops at the first failure.
        /// </summary>
        protected abstract bool ValidateOtherFields();

        /// <summary>
        /// Copies the boxes into the person.
        /// </summary>
        protected abstract void FillPerson(T person);

        /// <summary>
        /// Shows the message and returns true when the new person is already registered.
        /// </summary>
        protected abstract bool ErrorOnRegistered(T person);

        protected abstract void ClearFields();

        /// <summary>
        /// Nome is required, then the subclass's checks. Stops at the first failure, so only one
        /// message shows.
        /// </summary>
        private bool ValidateFields()
        {
            HideMessage();
            if (ErrorOnTextEmpty(htbName, true, true, "É necessário preencher o campo Nome."))
                return false;
            return ValidateOtherFields();
        }

        protected override bool OnConfirmClicked()
        {
            if (!ValidateFields())
                return false;

            switch (InputRole)
            {
                case InputRoles.Edit:
                    FillPerson(mobjPerson);
                    mobjPerson.Update();
                    RefreshTable();
                    htbName.Focus();
                    return true;

                case InputRoles.Insert:
                    T person = new T();
                    FillPerson(person);
                    if (ErrorOnRegistered(person))
                        return false;
                    person.Insert();
                    RefreshTable();
                    ClearFields();
                    htbName.Focus();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the box with the states (UF) of Brazil.
        /// </summary>
        protected static void FillStates(HyperTextBox box)
        {
            foreach (string uf in new string[] { "AC", "AL", "AM", "AP", "BA", "CE", "DF", "ES", "GO", "MA", "MG", "MS", "MT", "PA",
                "PB", "PE", "PI", "PR", "RJ", "RN", "RO", "RR", "RS", "SC", "SE", "SP", "TO" })
                box.Items.Add(new HyperTextItem(uf));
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
            this.label1 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbName);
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
            // PersonInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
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
