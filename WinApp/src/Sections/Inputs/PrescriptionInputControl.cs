/*
 * Adds or edits a prescription of one customer. The constructor builds the boxes and fills the
 * type and use-type lists from the constants lists, each item tagged with its value. LoadFields
 * reads the prescription of the current row, takes its customer, and shows the doctor name,
 * number, the names of both type values and the date. OnConfirmClicked validates, copies the boxes
 * plus CustomerId into a Prescription, then updates the loaded one or inserts a new one,
 * refreshing the table only when SectionOwner is set. No box holds the customer, so for an insert
 * CustomerId must be set before confirming.
 */
using System;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Add/edit form of a prescription of the customer in CustomerId: doctor, number, prescription
    /// type, use type and date. InputRole decides whether confirming inserts or updates.
    /// </summary>
    public class PrescriptionInputControl : InputControl
    {
        /// <summary>
        /// Customer written into every saved prescription; set through CustomerId for inserts and
        /// replaced by LoadFields with the customer of the loaded prescription.
        /// </summary>
        private long mlngCustomerId;
        private Prescription mobjPrescription;
        private System.ComponentModel.IContainer components;
        private TalnoZa.Data.TextBox.DataHyperTextBox htbDoctor;
        private HyperTextBox htbNumber;
        private HyperTextBox htbType;
        private HyperTextBox htbUseType;
        private HyperTextBox htbDate;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;

        public PrescriptionInputControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it adds items to htbType and htbUseType,
            // which InitializeComponent creates.
            FillLists();
        }

        /// <summary>
        /// Customer the prescription belongs to.
        /// </summary>
        public long CustomerId
        {
            get { return mlngCustomerId; }
            set { mlngCustomerId = value; }
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            long id = Convert.ToInt64(InputDataRow["id"]);
            mobjPrescription = new Prescription(id);
            // The doctor name is read from the doctor_name column of this row, while the other
            // fields come from the Prescription object.
            DataObjectRow row = Prescription.Select(id);
            mlngCustomerId = mobjPrescription.CustomerId;
            htbDoctor.Text = Convert.ToString(row["doctor_name"]);
            htbNumber.Text = mobjPrescription.Number;
            // When the stored value has no name in the list, the box gets an empty text instead of
            // null.
            htbType.Text = Constants.PRESCRIPTION_TYPES_CONST.GetNameByValue(mobjPrescription.PrescriptionType) ?? string.Empty;
            htbUseType.Text = Constants.PRESCRIPTION_USE_TYPES_CONST.GetNameByValue(mobjPrescription.UseType) ?? string.Empty;
            // The two-digit year matches the "00/00/00" mask of htbDate.
            htbDate.Text = mobjPrescription.PrescriptionDate.ToString("dd/MM/yy");
        }

        private bool ValidateFields()
        {
            HideMessage();
            DateTime date;
            if (ErrorOnCondition(htbDoctor.SelectedValue == null, htbDoctor, true, "É necessário preencher o campo Médico."))
                return false;
            if (ErrorOnTextEmpty(htbNumber, true, true, "É necessário preencher o campo Número."))
                return false;
            // Checks SelectedItem rather than the text, because FillPrescription reads the stored
            // value from the selected item's Tag.
            if (ErrorOnCondition(htbType.SelectedItem == null, htbType, true, "É necessário preencher o campo Tipo do Receituário."))
                return false;
            if (ErrorOnCondition(htbUseType.SelectedItem == null, htbUseType, true, "É necessário preencher o campo Tipo do Uso."))
                return false;
            // Only requires the text to parse as a date; FillPrescription converts the same text
            // again.
            if (ErrorOnCondition(!DateTime.TryParse(htbDate.Text, out date), htbDate, true, "O campo Data da Prescrição não está preenchido corretamente."))
                return false;
            return true;
        }

        private void FillPrescription(Prescription prescription)
        {
            prescription.CustomerId = mlngCustomerId;
            prescription.DoctorId = Convert.ToInt64(htbDoctor.SelectedValue);
            // The number is stored without surrounding spaces.
            prescription.Number = htbNumber.Text.Trim();
            // The Tag holds nv.Value, given to the item in FillLists, so the name shown in the box
            // is saved as its constant value.
            prescription.PrescriptionType = Convert.ToInt64(htbType.SelectedItem.Tag);
            prescription.UseType = Convert.ToInt64(htbUseType.SelectedItem.Tag);
            prescription.PrescriptionDate = Convert.ToDateTime(htbDate.Text);
        }

        protected override bool OnConfirmClicked()
        {
            if (!ValidateFields())
                return false;

            switch (InputRole)
            {
                case InputRoles.Edit:
                    FillPrescription(mobjPrescription);
                    mobjPrescription.Update();
                    // With no SectionOwner the save still happens, but no table is refreshed.
                    if (SectionOwner != null)
                        RefreshTable();
                    return true;

                case InputRoles.Insert:
                    Prescription prescription = new Prescription();
                    FillPrescription(prescription);
                    prescription.Insert();
                    if (SectionOwner != null)
                        RefreshTable();
                    // The form is emptied for the next prescription while mlngCustomerId keeps its
                    // value, so further inserts go to the same customer.
                    ClearFields();
                    return true;
            }
            // Any other InputRole saves nothing and reports failure.
            return false;
        }

        private void ClearFields()
        {
            // Clears only the texts; the list items stay, and mobjPrescription and mlngCustomerId
            // keep their values.
            htbDoctor.Text = htbNumber.Text = htbType.Text = htbUseType.Text = htbDate.Text = string.Empty;
        }

        private void FillLists()
        {
            foreach (ConstantsList.NameValue nv in Constants.PRESCRIPTION_TYPES_CONST.GetNameValues())
                htbType.Items.Add(new HyperTextItem(nv.Name, nv.Value));
            foreach (ConstantsList.NameValue nv in Constants.PRESCRIPTION_USE_TYPES_CONST.GetNameValues())
                htbUseType.Items.Add(new HyperTextItem(nv.Name, nv.Value));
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
            this.htbDoctor = new TalnoZa.Data.TextBox.DataHyperTextBox();
            this.htbNumber = new TalnoZa.HyperTextBox();
            this.htbType = new TalnoZa.HyperTextBox();
            this.htbUseType = new TalnoZa.HyperTextBox();
            this.htbDate = new TalnoZa.HyperTextBox();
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
            this.pnlUserArea.Controls.Add(this.htbDoctor);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbNumber);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbType);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbUseType);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbDate);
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
            this.label1.Text = "Médico";
            // 
            // htbDoctor
            // 
            this.htbDoctor.Blocked = true;
            this.htbDoctor.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Complex;
            this.htbDoctor.DataFieldText = "NAME";
            this.htbDoctor.DataFieldValue = "ID";
            this.htbDoctor.DataTable = "DOCTOR";
            this.htbDoctor.IsDropDown = true;
            this.htbDoctor.Limit = 20;
            this.htbDoctor.ShowPopDown = true;
            this.htbDoctor.Location = new System.Drawing.Point(20, 26);
            this.htbDoctor.Name = "htbDoctor";
            this.htbDoctor.Size = new System.Drawing.Size(440, 20);
            this.htbDoctor.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(463, 10);
            this.label2.Name = "label2";
            this.label2.Text = "Número";
            // 
            // htbNumber
            // 
            this.htbNumber.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbNumber.Location = new System.Drawing.Point(466, 26);
            this.htbNumber.Name = "htbNumber";
            this.htbNumber.Size = new System.Drawing.Size(154, 20);
            this.htbNumber.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 49);
            this.label3.Name = "label3";
            this.label3.Text = "Tipo do Receituário";
            // 
            // htbType
            // 
            this.htbType.Blocked = true;
            this.htbType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbType.IsDropDown = true;
            this.htbType.ShowPopDown = true;
            this.htbType.Location = new System.Drawing.Point(20, 65);
            this.htbType.Name = "htbType";
            this.htbType.Size = new System.Drawing.Size(200, 20);
            this.htbType.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(223, 49);
            this.label4.Name = "label4";
            this.label4.Text = "Tipo do Uso";
            // 
            // htbUseType
            // 
            this.htbUseType.Blocked = true;
            this.htbUseType.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbUseType.IsDropDown = true;
            this.htbUseType.ShowPopDown = true;
            this.htbUseType.Location = new System.Drawing.Point(226, 65);
            this.htbUseType.Name = "htbUseType";
            this.htbUseType.Size = new System.Drawing.Size(120, 20);
            this.htbUseType.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(349, 49);
            this.label5.Name = "label5";
            this.label5.Text = "Data da Prescrição";
            // 
            // htbDate
            // 
            this.htbDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbDate.Location = new System.Drawing.Point(352, 65);
            this.htbDate.Mask = "00/00/00";
            this.htbDate.Name = "htbDate";
            this.htbDate.Size = new System.Drawing.Size(59, 20);
            this.htbDate.TabIndex = 4;
            // 
            // PrescriptionInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PrescriptionInputControl";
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
