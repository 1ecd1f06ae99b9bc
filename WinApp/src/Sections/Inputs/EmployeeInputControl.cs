/*
 * Builds an entry form for one employee record with name, RG, CPF, CRF and a region picked from
 * Brazil's state names. LoadFields, called through the base class, builds an Employee from the
 * current row's id and copies its properties into the boxes. On confirm, ValidateFields gates
 * saving, and then InputRole chooses between updating that loaded Employee and inserting a fresh
 * one, each followed by RefreshTable. A static code-to-name table and the region pick list hold
 * the same 27 names in the same order.
 */
#region

using System;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using WinApp.Properties;

#endregion

namespace WinApp.Sections.Inputs
{
    public class EmployeeInputControl : InputControl
    {
        /// <summary>
        /// Fills the code-to-name table once per process, shared by every instance. The names are
        /// spelled exactly as the items FillRegion adds, so a name found by code matches an entry
        /// in the pick list; change both lists together.
        /// </summary>
        static EmployeeInputControl()
        {
            // The indexer adds or replaces, so a repeated code would keep the later name instead
            // of throwing as Add would.
            gobjStateNameByUf = new Dictionary<string, string>();
            gobjStateNameByUf["AC"] = "Acre";
            gobjStateNameByUf["AP"] = "Amapá";
            gobjStateNameByUf["AM"] = "Amazonas";
            gobjStateNameByUf["AL"] = "Alagoas";
            gobjStateNameByUf["BA"] = "Bahia";
            gobjStateNameByUf["CE"] = "Ceará";
            gobjStateNameByUf["DF"] = "Distrito Federal";
            gobjStateNameByUf["GO"] = "Goiás";
            gobjStateNameByUf["ES"] = "Espírito Santo";
            gobjStateNameByUf["MA"] = "Maranhão";
            gobjStateNameByUf["MT"] = "Mato Grosso";
            gobjStateNameByUf["MS"] = "Mato Grosso do Sul";
            gobjStateNameByUf["MG"] = "Minas Gerais";
            gobjStateNameByUf["PA"] = "Pará";
            gobjStateNameByUf["PB"] = "Paraiba";
            gobjStateNameByUf["PR"] = "Paraná";
            gobjStateNameByUf["PE"] = "Pernambuco";
            gobjStateNameByUf["PI"] = "Piauí";
            gobjStateNameByUf["RJ"] = "Rio de Janeiro";
            gobjStateNameByUf["RN"] = "Rio Grande do Norte";
            gobjStateNameByUf["RS"] = "Rio Grande do Sul";
            gobjStateNameByUf["RO"] = "Rondônia";
            gobjStateNameByUf["RR"] = "Rorâima";
            gobjStateNameByUf["SP"] = "São Paulo";
            gobjStateNameByUf["SC"] = "Santa Catarina";
            gobjStateNameByUf["SE"] = "Sergipe";
            gobjStateNameByUf["TO"] = "Tocantins";
        }

        /// <summary>
        /// Returns the shared dictionary itself, so any change a caller makes is seen everywhere.
        /// Keys use the default case-sensitive comparer, so "SP" finds "São Paulo" but "sp" does
        /// not.
        /// </summary>
        public static Dictionary<string, string> StateNameByUf
        {
            get
            {
                return gobjStateNameByUf;
            }
        }

        public EmployeeInputControl()
        {
            // Must run first, because the text boxes are null until InitializeComponent creates
            // them, and the two calls below would throw.
            InitializeComponent();
            htbName.Focus();
            FillRegion();
        }

        protected override void LoadFields()
        {
            base.LoadFields();
            // The row must carry an "id" convertible to a 64-bit integer. Edit later writes into
            // this instance, so Edit relies on this method having run.
            mobjEmployee = new Employee(Convert.ToInt64(InputDataRow["id"]));
            htbName.Text = mobjEmployee.Name;
            htbRegister.Text = mobjEmployee.Register;
            htbCpf.Text = mobjEmployee.CPF;
            // CRF and Region are shown through ToString, so a null value in either property would
            // throw here instead of leaving the box empty.
            htbCrf.Text = mobjEmployee.CRF.ToString();
            htbRegion.Text = mobjEmployee.Region.ToString();
        }

        void ClearFields() {
            // The chained assignment runs right to left, so all five boxes, Region included, end
            // as string.Empty; mobjEmployee is left untouched.
            htbName.Text = htbRegister.Text = htbCpf.Text = htbCrf.Text = htbRegion.Text = string.Empty;
        }

        /// <summary>
        /// Only Name and CPF are required. RG, CRF and Region may be saved empty. Checks stop at
        /// the first failure, so only one message shows at a time.
        /// </summary>
        private bool ValidateFields()
        {
            if (ErrorOnTextEmpty(htbName, true, true, "É necessário preencher o campo Nome."))
            {
                return false;
            }
            // Unlike Name, CPF has no emptiness check of its own, so an empty box is judged by
            // IsValid alone.
            if (ErrorOnCondition(!Caldazo.Text.Validators.CPF.IsValid(htbCpf.Text), htbCpf, true,
                                 "O campo CPF não está preenchido corretamente."))
            {
                return false;
            }
            
            // Clears any error left by an earlier failed attempt once every check passes.
            HideMessage();
            return true;

        }

        /// <summary>
        /// Returns false and saves nothing when validation fails.
        /// </summary>
        protected override bool OnConfirmClicked()
        {
            if (ValidateFields())
            {
                // A role other than Edit or Insert matches no case, saves nothing and still
                // returns true.
                switch (InputRole)
                {
                    case InputRoles.Edit:
                        // Writes go into the instance LoadFields built, so the id read from
                        // InputDataRow is carried into Update.
                        mobjEmployee.Name = htbName.Text;
                        mobjEmployee.Register = htbRegister.Text;
                        mobjEmployee.CPF = htbCpf.Text;
                        mobjEmployee.CRF = htbCrf.Text;
                        // Region is stored as the box text, which the pick list fills with full
                        // state names, not two-letter codes.
                        mobjEmployee.Region = htbRegion.Text;
                        // If Update throws, the exception leaves this method before RefreshTable
                        // runs and before true is returned.
                        mobjEmployee.Update();

                        RefreshTable();
                        break;
                    case InputRoles.Insert:

                        Employee newSupplier = new Employee();
                        newSupplier.Name = htbName.Text;
                        newSupplier.Register = htbRegister.Text;
                        newSupplier.CPF = htbCpf.Text;
                        newSupplier.CRF = htbCrf.Text;
                        newSupplier.Region = htbRegion.Text;
                        // If Insert throws, ClearFields and RefreshTable are skipped, so the typed
                        // values stay in the boxes for another try.
                        newSupplier.Insert();
                        // Insert blanks the form so the next employee can be typed straight away.
                        // Edit leaves the saved values in place.
                        ClearFields();

                        RefreshTable();
                        break;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// The empty body replaces the base method without calling it, so cancelling runs no code
        /// in this class.
        /// </summary>
        protected override void OnCancelClicked()
        {
        }

        /// <summary>
        /// Order and spelling must match the table in the static constructor.
        /// </summary>
        void FillRegion() {
            htbRegion.Items.Add(new HyperTextItem("Acre"));
            htbRegion.Items.Add(new HyperTextItem("Amapá"));
            htbRegion.Items.Add(new HyperTextItem("Amazonas"));
            htbRegion.Items.Add(new HyperTextItem("Alagoas"));
           htbRegion.Items.Add(new HyperTextItem("Bahia"));
           htbRegion.Items.Add(new HyperTextItem("Ceará"));
           htbRegion.Items.Add(new HyperTextItem("Distrito Federal"));
           htbRegion.Items.Add(new HyperTextItem("Goiás"));
           htbRegion.Items.Add(new HyperTextItem("Espírito Santo"));
           htbRegion.Items.Add(new HyperTextItem("Maranhão"));
           htbRegion.Items.Add(new HyperTextItem("Mato Grosso"));
           htbRegion.Items.Add(new HyperTextItem("Mato Grosso do Sul"));
           htbRegion.Items.Add(new HyperTextItem("Minas Gerais"));
           htbRegion.Items.Add(new HyperTextItem("Pará"));
           htbRegion.Items.Add(new HyperTextItem("Paraiba"));
           htbRegion.Items.Add(new HyperTextItem("Paraná"));
           htbRegion.Items.Add(new HyperTextItem("Pernambuco"));
           htbRegion.Items.Add(new HyperTextItem("Piauí"));
           htbRegion.Items.Add(new HyperTextItem("Rio de Janeiro"));
           htbRegion.Items.Add(new HyperTextItem("Rio Grande do Norte"));
           htbRegion.Items.Add(new HyperTextItem("Rio Grande do Sul"));
           htbRegion.Items.Add(new HyperTextItem("Rondônia"));
           htbRegion.Items.Add(new HyperTextItem("Rorâima"));
           htbRegion.Items.Add(new HyperTextItem("São Paulo"));
           htbRegion.Items.Add(new HyperTextItem("Santa Catarina"));
           htbRegion.Items.Add(new HyperTextItem("Sergipe"));
           htbRegion.Items.Add(new HyperTextItem("Tocantins"));
        }

        #region Variáveis

        /// <summary>
        /// Static, so one table serves every instance; it is assigned only in the static
        /// constructor.
        /// </summary>
        private static Dictionary<string, string> gobjStateNameByUf;
        /// <summary>
        /// Null until LoadFields runs; only the Edit branch reads it.
        /// </summary>
        private Employee mobjEmployee;
        #endregion

        #region Disposição

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the disposing path touches the managed container; base.Dispose runs on both
            // paths so the base class can release its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.htbName = new TalnoZa.HyperTextBox();
            this.htbRegister = new TalnoZa.HyperTextBox();
            this.htbCpf = new TalnoZa.HyperTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.htbCrf = new TalnoZa.HyperTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.htbRegion = new TalnoZa.HyperTextBox();
            this.pnlUserArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.htbRegion);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbCrf);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.htbName);
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.htbRegister);
            this.pnlUserArea.Controls.Add(this.label6);
            this.pnlUserArea.Controls.Add(this.htbCpf);
            this.pnlUserArea.Size = new System.Drawing.Size(643, 152);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCpf, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label6, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbRegister, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label5, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbName, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label4, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbCrf, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label1, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.htbRegion, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.label2, 0);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(0, 95);
            this.pnlButtons.Size = new System.Drawing.Size(643, 57);
            // 
            // msgCtrl
            // 
            this.msgCtrl.Location = new System.Drawing.Point(0, 124);
            this.msgCtrl.Size = new System.Drawing.Size(643, 28);
            // 
            // htbName
            // 
            this.htbName.Blocked = false;
            this.htbName.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbName.IsDigits = false;
            this.htbName.IsDropDown = false;
            this.htbName.Location = new System.Drawing.Point(20, 26);
            this.htbName.MaxTextLength = 2147483647;
            this.htbName.Name = "htbName";
            this.htbName.SelectedItem = null;
            this.htbName.ShowPopDown = false;
            this.htbName.Size = new System.Drawing.Size(600, 21);
            this.htbName.TabIndex = 0;
            // 
            // htbRegister
            // 
            this.htbRegister.Blocked = false;
            this.htbRegister.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbRegister.IsDigits = false;
            this.htbRegister.IsDropDown = false;
            this.htbRegister.Location = new System.Drawing.Point(20, 65);
            this.htbRegister.MaxTextLength = 2147483647;
            this.htbRegister.Name = "htbRegister";
            this.htbRegister.SelectedItem = null;
            this.htbRegister.ShowPopDown = false;
            this.htbRegister.Size = new System.Drawing.Size(186, 21);
            this.htbRegister.TabIndex = 1;
            // 
            // htbCpf
            // 
            this.htbCpf.Blocked = false;
            this.htbCpf.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCpf.IsDigits = false;
            this.htbCpf.IsDropDown = false;
            this.htbCpf.Location = new System.Drawing.Point(212, 65);
            this.htbCpf.Mask = "999,999,999-99";
            this.htbCpf.MaxTextLength = 2147483647;
            this.htbCpf.Name = "htbCpf";
            this.htbCpf.SelectedItem = null;
            this.htbCpf.ShowPopDown = false;
            this.htbCpf.Size = new System.Drawing.Size(103, 21);
            this.htbCpf.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Nome";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(21, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "RG";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(209, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(26, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "CPF";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(318, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(27, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "CRF";
            // 
            // htbCrf
            // 
            this.htbCrf.Blocked = false;
            this.htbCrf.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCrf.IsDigits = false;
            this.htbCrf.IsDropDown = false;
            this.htbCrf.Location = new System.Drawing.Point(321, 65);
            this.htbCrf.MaxTextLength = 2147483647;
            this.htbCrf.Name = "htbCrf";
            this.htbCrf.SelectedItem = null;
            this.htbCrf.ShowPopDown = false;
            this.htbCrf.Size = new System.Drawing.Size(103, 21);
            this.htbCrf.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(427, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 54;
            this.label2.Text = "Região";
            // 
            // htbRegion
            // 
            this.htbRegion.Blocked = true;
            this.htbRegion.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbRegion.IsDigits = false;
            this.htbRegion.IsDropDown = true;
            this.htbRegion.Location = new System.Drawing.Point(430, 65);
            this.htbRegion.MaxTextLength = 2147483647;
            this.htbRegion.Name = "htbRegion";
            this.htbRegion.SelectedItem = null;
            this.htbRegion.ShowPopDown = true;
            this.htbRegion.Size = new System.Drawing.Size(122, 21);
            this.htbRegion.TabIndex = 4;
            // 
            // EmployeeInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EmployeeInputControl";
            this.ShowCancel = true;
            this.Size = new System.Drawing.Size(643, 152);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The tab order runs Name, RG, CPF, CRF and Region through TabIndex 0 to 4. pnlButtons
        /// ends at 95 + 57 = 152 and msgCtrl at 124 + 28 = 152, both flush with the control's
        /// height of 152.
        /// </summary>
        private TalnoZa.HyperTextBox htbCpf;
        private TalnoZa.HyperTextBox htbRegister;
        private TalnoZa.HyperTextBox htbName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private HyperTextBox htbCrf;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// This is the only box set as a drop-down and Blocked, and its items come from FillRegion,
        /// not from InitializeComponent.
        /// </summary>
        private HyperTextBox htbRegion;
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
