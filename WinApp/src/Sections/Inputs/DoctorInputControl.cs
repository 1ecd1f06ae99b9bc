/*
 * Shows and collects a Doctor's name and professional registration: council, register number and
 * the council's state. LoadPerson builds a Doctor from an id and writes the register into its box
 * as text. FillPerson trims the boxes, upper-cases council and state, and parses the register back
 * to a long. ValidateOtherFields has to accept the register before FillPerson runs, since
 * Convert.ToInt64 throws on text that is not a number. ErrorOnRegistered uses council, state and
 * register as the duplicate key.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;

namespace WinApp.Sections.Inputs
{
    /// <summary>
    /// Add/edit form of a doctor: name, council (CRM, CRMV or CRO), register number (the CRM) and
    /// the council's state. InputRole decides whether confirming inserts or updates.
    /// </summary>
    public class DoctorInputControl : PersonInputControl<Doctor>
    {
        private HyperTextBox htbConcil;
        private HyperTextBox htbRegister;
        private HyperTextBox htbState;
        private Label label2;
        private Label label3;
        private Label label4;

        public DoctorInputControl()
        {
            // FillLists needs the boxes that InitializeComponent creates.
            InitializeComponent();
            FillLists();
        }

        protected override Doctor LoadPerson(long id)
        {
            Doctor doctor = new Doctor(id);
            htbName.Text = doctor.Name;
            htbConcil.Text = doctor.ProfessionalConcil;
            htbRegister.Text = doctor.ProfessionalRegister.ToString();
            htbState.Text = doctor.ConcilState;
            return doctor;
        }

        /// <summary>
        /// After Nome, council and state must be filled and the register must be a positive number.
        /// </summary>
        protected override bool ValidateOtherFields()
        {
            long register;
            if (ErrorOnTextEmpty(htbConcil, true, true, "É necessário preencher o campo Conselho Profissional."))
                return false;
            if (ErrorOnTextEmpty(htbRegister, true, true, "É necessário preencher o campo Registro Profissional (CRM)."))
                return false;
            // TryParse rejects text such as "12a", and the sign check rejects "0" and "-5";
            // "12345" passes.
            if (ErrorOnCondition(!long.TryParse(htbRegister.Text.Trim(), out register) || register <= 0, htbRegister, true,
                "O campo Registro Profissional (CRM) deve conter apenas números."))
                return false;
            if (ErrorOnTextEmpty(htbState, true, true, "É necessário preencher o campo UF."))
                return false;
            return true;
        }

        protected override void FillPerson(Doctor doctor)
        {
            doctor.Name = htbName.Text.Trim();
            doctor.ProfessionalConcil = htbConcil.Text.Trim().ToUpper();
            doctor.ProfessionalRegister = Convert.ToInt64(htbRegister.Text.Trim());
            doctor.ConcilState = htbState.Text.Trim().ToUpper();
        }

        /// <summary>
        /// The duplicate error focuses the register box rather than the name box, since the
        /// registration is what must be unique.
        /// </summary>
        protected override bool ErrorOnRegistered(Doctor doctor)
        {
            // The same council, register and state may be registered only once.
            return ErrorOnCondition(Doctor.GetFromDocuments(doctor.ProfessionalConcil, doctor.ConcilState, doctor.ProfessionalRegister) != null,
                htbRegister, true, "Já existe um médico cadastrado com este registro profissional.");
        }

        protected override void ClearFields()
        {
            htbName.Text = htbConcil.Text = htbRegister.Text = htbState.Text = string.Empty;
        }

        private void FillLists()
        {
            // The council drop-down offers only these three fixed codes.
            foreach (string concil in new string[] { "CRM", "CRMV", "CRO" })
                htbConcil.Items.Add(new HyperTextItem(concil));
            FillStates(htbState);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.htbConcil = new TalnoZa.HyperTextBox();
            this.htbRegister = new TalnoZa.HyperTextBox();
            this.htbState = new TalnoZa.HyperTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbConcil);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.htbRegister);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbState);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 49);
            this.label2.Name = "label2";
            this.label2.Text = "Conselho Profissional";
            // 
            // htbConcil
            // 
            this.htbConcil.Blocked = true;
            this.htbConcil.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbConcil.IsDropDown = true;
            this.htbConcil.ShowPopDown = true;
            this.htbConcil.Location = new System.Drawing.Point(20, 65);
            this.htbConcil.Name = "htbConcil";
            this.htbConcil.Size = new System.Drawing.Size(120, 20);
            this.htbConcil.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(143, 49);
            this.label3.Name = "label3";
            this.label3.Text = "Registro Profissional (CRM)";
            // 
            // htbRegister
            // 
            this.htbRegister.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbRegister.Location = new System.Drawing.Point(146, 65);
            this.htbRegister.Name = "htbRegister";
            this.htbRegister.Size = new System.Drawing.Size(150, 20);
            this.htbRegister.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(299, 49);
            this.label4.Name = "label4";
            this.label4.Text = "UF";
            // 
            // htbState
            // 
            this.htbState.Blocked = true;
            this.htbState.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbState.IsDropDown = true;
            this.htbState.ShowPopDown = true;
            this.htbState.Location = new System.Drawing.Point(302, 65);
            this.htbState.Name = "htbState";
            this.htbState.Size = new System.Drawing.Size(60, 20);
            this.htbState.TabIndex = 3;
            // 
            // DoctorInputControl
            // 
            this.Name = "DoctorInputControl";
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
