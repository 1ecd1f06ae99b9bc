/*
 * Shows the employees linked to one drugstore company through the REL_DRUGSTORE_EMPLOYEE relation
 * table, and lets the user link, edit and unlink them. Each operation is an override of
 * SubTableControl. The list query is filtered by the parent row's ID. Inserting picks an employee
 * from a generic picker dialog and stores a new relation row, while removing deletes only relation
 * rows by REL_ID and leaves the EMPLOYEE records in place. The picker's create-new-row event opens
 * the employee input form for registering a new record.
 */
namespace WinApp.Sections.SubSections
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Text;

    using SoftwareERPLib;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using WinApp.Sections.Inputs;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using System.Data.OleDb;

    public partial class EmployeeSubTableControl : SubTableControl
    {
        public EmployeeSubTableControl()
        {
            InitializeComponent();

            //Configuração da tabela
            AddColumn("NAME", "Nome", null, 100);
            // Column keys must match the aliases NAME, REGISTER and CPF selected in
            // OnRefreshTableRequest, or the cells stay empty.
            AddColumn("REGISTER", "RG", null, 100);
            AddColumn("CPF", "CPF", null, 100);

            IsChangeVisible = true;
        }

        /// <summary>
        /// The parent row's ID fills the single ? placeholder, so only employees related to that
        /// drugstore company are listed.
        /// </summary>
        protected override void OnRefreshTableRequest(string filter, DataRow row)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT EMPLOYEE.ID AS ID, ");
            sql.Append("EMPLOYEE.NAME AS NAME, ");
            sql.Append("EMPLOYEE.CPF AS CPF, ");
            sql.Append("EMPLOYEE.REGISTER AS REGISTER, ");
            // REL_ID is carried in every row so OnRemoveRecord can delete the exact relation row
            // without touching the employee.
            sql.Append("REL_DRUGSTORE_EMPLOYEE.ID AS REL_ID FROM EMPLOYEE ");
            sql.Append("INNER JOIN REL_DRUGSTORE_EMPLOYEE ON (REL_DRUGSTORE_EMPLOYEE.EMPLOYEE_ID = EMPLOYEE.ID) ");
            sql.Append("WHERE REL_DRUGSTORE_EMPLOYEE.DRUGSTORE_COMPANY_ID = ? ");
            // A null or empty filter lists every employee of the company; otherwise a SuperLike
            // condition on NAME is appended after AND.
            if (!string.IsNullOrEmpty(filter))
            {
                sql.Append("AND ");
                sql.Append(SQLFormat.SuperLike("NAME",filter, SQLFormat.EnumSQLLogic.AND_Logic));
            }

            //Executa
            
            FillTable(DataObjectRow.DataSource(sql.ToString(), new object[] { Convert.ToInt64(row["ID"]) }));
        }

        protected override void OnInsertRecord()
        {
            DlgInsertSubRecord objInsertDialog = new DlgInsertSubRecord();

            try
            {
                // The handler is detached in the finally block, so it is removed even when the
                // dialog or the insert throws.
                objInsertDialog.CreateNewRowClicked +=
                    new EventHandler(objInsertDialog_CreateNewRowClicked);

                objInsertDialog.Title = "Lista Geral de Farmacêuticos.";
                objInsertDialog.Decription = "Selecione o farmacêutico que será registrado nesta farmácia. Se você tiver " +
                    "dificuldade em encontrar o farmacêutico utilize o campo filtro logo " +
                    "abaixo.";

                objInsertDialog.TableName = "EMPLOYEE";
                objInsertDialog.DataValue = "ID";
                objInsertDialog.DataField = "NAME";
                objInsertDialog.AddColumn("NAME", "Nome", 200, null);
                objInsertDialog.AddColumn("REGISTER", "RG", 70, null);
                objInsertDialog.AddColumn("CPF", "CPF", 90, null);

                // Cancelling or confirming without a selection leaves Value null, and nothing is
                // inserted.
                if ((objInsertDialog.ShowDialog(this) == DialogResult.OK)
                    && (objInsertDialog.Value != null))
                {
                    string name = (string)objInsertDialog.Row["NAME"];
                    long employeeId = Convert.ToInt64(objInsertDialog.Value);
                    // Row is the control's parent drugstore row, not the picked employee row read
                    // two lines above.
                    long drugstoreCompanyId = Convert.ToInt64((Row["ID"]));

                    //Verifica se já está cadastrado
                    if (RelDrugstoreEmployee.HaveRelation(drugstoreCompanyId, employeeId) == true)
                    {
                        // An employee already linked to this drugstore is only reported, so the
                        // same pair is never inserted twice by this path.
                        MessageBox.Show(
                            this, 
                            string.Format("O farmacêutico '{0}' já está cadatrado nesta farmácia.", name),
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning
                        );
                    }
                    else
                    {
                        RelDrugstoreEmployee objRelation;

                        //Realiza a inserção da relação entre o farmacêutico e a farmácia.
                        objRelation = new RelDrugstoreEmployee();
                        objRelation.EmployeeId = employeeId;
                        objRelation.DrugstoreCompanyId = drugstoreCompanyId;
                        // The list is reloaded after the insert so the new row shows up with its
                        // REL_ID, which removal later needs.
                        objRelation.Insert();

                        //Atualiza a lista
                        RefreshTable();
                    }
                }
            }
            finally
            {
                objInsertDialog.CreateNewRowClicked -=
                    new EventHandler(objInsertDialog_CreateNewRowClicked);
            }
        }

        /// <summary>
        /// Edits the EMPLOYEE record itself in the Edit role, using the row from the list query as
        /// the input data.
        /// </summary>
        protected override void OnChangeRecord(DataRow row)
        {
            using (DlgInputControlContainer objDialog = new DlgInputControlContainer())
            {
                objDialog.Description = "Altere os dados de cadastro do farmacêutico nos campos abaixo.";

                EmployeeInputControl objInput = new EmployeeInputControl();
                objInput.SectionOwner = SectionOnwer;
                objInput.InputRole = InputControl.InputRoles.Edit;
                objInput.InputDataRow = row;

                objDialog.InnerControl = objInput;
                objDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Returns the rows whose relations were deleted; answering No returns an empty array,
        /// meaning nothing was removed.
        /// </summary>
        protected override DataRow[] OnRemoveRecord(DataRow[] rows)
        {
            if (MessageBox.Show(
                this, 
                "Deseja remover os farmacêuticos selecionados desta farmácia?",
               Application.ProductName,
               MessageBoxButtons.YesNo,
               MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //Relacionamento de múltiplos para cancelar
                foreach (DataRow row in rows)
                {
                    RelDrugstoreEmployee objRelation;

                    // Each selected row is unlinked through its own REL_ID, so several employees
                    // can be removed in one call.
                    objRelation = new RelDrugstoreEmployee(System.Convert.ToInt64(row["REL_ID"]));
                    objRelation.Delete();
                }

                return rows;
            }
            return new DataRow[0];

        }

        /// <summary>
        /// Opens the employee form with neither InputRole nor InputDataRow set, so it works without
        /// an existing row.
        /// </summary>
        private void objInsertDialog_CreateNewRowClicked(object sender, EventArgs e)
        {
            using (DlgInputControlContainer objDialog = new DlgInputControlContainer())
            {
                objDialog.Description = "Informe os dados de cadastro nos campos abaixo para registrar " +
                    "o novo farmacêutico.";

                EmployeeInputControl objInput = new EmployeeInputControl();
                objInput.SectionOwner = SectionOnwer;
            
                objDialog.InnerControl = objInput;
                objDialog.ShowDialog(this);
            }
        }
    }
}
