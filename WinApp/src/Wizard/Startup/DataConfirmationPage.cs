/*
 * Builds a read-only summary of the data gathered by the first-run wizard and saves that data on
 * Finish. UpdateData writes the technical lead, the company and the chosen options from
 * FirstTimeData into the text box, then enables Cancel and Finish. Finish updates the fixed
 * drugstore row and inserts or updates the employee by CPF, linking it to that drugstore. Only
 * after both succeed does it copy the settings into the CurrentDrugstore singleton and save it.
 */
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Wizard;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using WinApp.Anvisa;
using WinApp.Sections.Inputs;
using WinApp.Singleton;

namespace WinApp.Wizard.Startup
{
    public partial class DataConfirmationPage : FirstTimeBasePage
    {
        /// <summary>
        /// Id of the existing drugstore row that both save methods read and change; setup never
        /// creates this row.
        /// </summary>
        private const int DEFAULT_DRUGSTORE_ID = 1;

        public DataConfirmationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds "\r\n" by hand because the multiline TextBox breaks lines on CR LF; WriteLine(sb,
        /// "") gives a blank line.
        /// </summary>
        private void WriteLine(StringBuilder stringBuilder, string format, params object[] args)
        {
            stringBuilder.AppendFormat(format, args).Append("\r\n");
        }

        public override void UpdateData(bool isPrior)
        {
            var sb = new StringBuilder();

            WriteLine(sb, "Dados do Responsável Técnico:");
            WriteLine(sb, "  Nome: {0}", FirstTimeData.SelectedEnterprise.TechResponseName);
            WriteLine(sb, "  CRF: {0}", FirstTimeData.SelectedEnterprise.Crf);
            WriteLine(sb, "  UF do CRF: {0}", FirstTimeData.SelectedEnterprise.CrfUf);
            WriteLine(sb, "  CPF: {0}", FirstTimeData.CPF);
            WriteLine(sb, "  Email de Acesso: {0}", FirstTimeData.Email);

            WriteLine(sb, "");

            WriteLine(sb, "Dados da Empresa:");
            WriteLine(sb, "  Nome: {0}", FirstTimeData.SelectedEnterprise.Name);
            WriteLine(sb, "  CNPJ: {0}", FirstTimeData.SelectedEnterprise.CNPJ);

            // Stays empty, so the mode line shows nothing, when OperationMode matches none of the
            // three cases.
            string opMode = string.Empty;
            switch (FirstTimeData.OperationMode)
            {
                case Constant.OperationMode.MedicineAndSupllies:
                    opMode = "Medicamentos e Insumos";
                    break;
                case Constant.OperationMode.MedicineOnly:
                    opMode = "Apenas Medicamentos";
                    break;
                case Constant.OperationMode.SuppliesOnly:
                    opMode = "Apenas Insumos";
                    break;
            }

            WriteLine(sb, "");
            WriteLine(sb, "Modo de Operação do Programa: {0}", opMode);
            WriteLine(sb, "Entrar no Sistema Mediante Email e Senha: {0}", FirstTimeData.UseLogin ? "SIM" : "NÃO");

            txtAbstract.Text = sb.ToString();

            Context.SetControlButtons(ControlButtons.Cancel | ControlButtons.Finish);
        }

        public override void Forward()
        {

        }

        public override void Prior()
        {
            // A new page is built each time, but it gets the same FirstTimeData object, so earlier
            // answers survive going back.
            var operationModePage = new OperationModePage();
            operationModePage.FirstTimeData = FirstTimeData;

            Context.ShowPage(operationModePage, true);
        }

        private void SaveDrugstoreData(WebAnvisa.EnterpriseStruct enterpriseStruct)
        {
            var drugstoreResult = Drugstore.SelectById(DEFAULT_DRUGSTORE_ID);

            // Throwing here stops Finish before any employee or singleton change is made.
            if (drugstoreResult.Count == 0)
                throw new System.InvalidOperationException("Farmácia principal não foi encontrada.");

            Drugstore drugstore = drugstoreResult[0];
            // Stored through WebAnvisa.ToCnpj, the same conversion Finish uses for
            // CurrentDrugstore, so both keep the same form.
            drugstore.CNPJ = WebAnvisa.ToCnpj(enterpriseStruct.CNPJ);
            drugstore.Name = enterpriseStruct.Name;

            drugstore.Update();
        }

        private void SaveEmployeeData(FirstTimeData firstTimeData, WebAnvisa.EnterpriseStruct enterpriseStruct)
        {
            var drugstoreResult = Drugstore.SelectById(DEFAULT_DRUGSTORE_ID);

            if (drugstoreResult.Count == 0)
                throw new System.InvalidOperationException("Farmácia principal não foi encontrada.");

            Drugstore drugstore = drugstoreResult[0];

            // CPF is the lookup key: a matching employee gets the enterprise's CRF, region and
            // name, otherwise a new employee is inserted with them.
            var employeeResult = Employee.SelectByCpf(firstTimeData.CPF);
            Employee employee = null;

            if (employeeResult.Count > 0)
            {
                employee = employeeResult[0];
            }
            else
            {
                employee = new Employee();
            }

            employee.CPF = firstTimeData.CPF;
            employee.CRF = enterpriseStruct.Crf;
            // CrfUf is upper-cased before the lookup, so "sp" and "SP" give the same state name; a
            // null CrfUf throws here.
            employee.Region = EmployeeInputControl.StateNameByUf[enterpriseStruct.CrfUf.ToUpper()];
            employee.Name = enterpriseStruct.TechResponseName;

            if (employeeResult.Count > 0)
            {
                employee.Update();
            }
            else
            {
                employee.Insert();
            }

            // A link row is inserted on each call, whether the employee was new or existing;
            // employee.Id is read after Insert or Update.
            var rel = new RelDrugstoreEmployee();
            rel.EmployeeId = employee.Id;
            rel.DrugstoreCompanyId = drugstore.Id;
            rel.Insert();
        }

        public override void Finish()
        {
            // Order matters: drugstore, then employee, then singleton; an exception in either save
            // leaves IsFormFilled unset and nothing saved to CurrentDrugstore.
            SaveDrugstoreData(FirstTimeData.SelectedEnterprise);
            SaveEmployeeData(FirstTimeData, FirstTimeData.SelectedEnterprise);

            CurrentDrugstore.Instance.CompanyCNPJ = WebAnvisa.ToCnpj(FirstTimeData.SelectedEnterprise.CNPJ);
            CurrentDrugstore.Instance.CompanyName = FirstTimeData.SelectedEnterprise.Name;
            CurrentDrugstore.Instance.EmployeeCPF = FirstTimeData.CPF;
            CurrentDrugstore.Instance.EmployeeEmail = FirstTimeData.Email;
            CurrentDrugstore.Instance.EmployeePassword = FirstTimeData.Password;
            CurrentDrugstore.Instance.IsLoginUsed = FirstTimeData.UseLogin;
            CurrentDrugstore.Instance.Type = FirstTimeData.OperationMode;
            CurrentDrugstore.Instance.IsFormFilled = true;

            CurrentDrugstore.Instance.Save();
        }

        public override void Cancel()
        {

        }
    }
}
