/*
 * Configures a stock inventory report dialog on top of DlgReportBase. The constructor builds the
 * controls and preselects the medicine option. OnBeforeGenerateReport fills the shared
 * ReportTransformer parameters from the selected pharmacist and product type, and GetTemplate
 * supplies the embedded report template. The generate button calls the base GenerateReport and
 * then warns if no pharmacist was chosen.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalnoZa.Data.TextBox;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Reports;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections.Reports
{
    public partial class DlgStoreReport : WinApp.Sections.Reports.DlgReportBase
    {
        #region Constructors
        public DlgStoreReport() : base()
        {
            InitializeComponent();

            // Preselecting medicines makes productType default to 0 unless the chemistry option is
            // checked.
            radMedicine.Checked = true;
        }
        #endregion

        protected override void OnBeforeGenerateReport()
        {
            //definindo os parâmetros

            /*
             * o farmaceutico selecionado*/
            DataObjectRow drEmployee = null;
            if (htbEmployee.SelectedValue != null)
            {
                // Looks up the pharmacist row by the selected value as a long; with no selection
                // drEmployee stays null and the header keys below are set to empty strings.
                drEmployee = Drugstore.Select(Convert.ToInt64(htbEmployee.SelectedValue));
            }

            //tipo do medicamento
            int productType = 0;
            // Medicines map to 0 and the chemistry option to 1, so checking Insumos sends "1".
            if (radChemistry.Checked)
                productType = 1;

            // The parameter table belongs to the shared ReportTransformer instance, and both
            // branches below set all three header keys, so values from an earlier run are always
            // replaced.
            ReportTransformer.Instance.ReportParameters["Store.productType"] = productType.ToString();
            // Uses today's date without its time, as two-digit day, two-digit month and four-digit
            // year.
            ReportTransformer.Instance.ReportParameters["Store.currentDate"] = DateTime.Now.Date.ToString("dd/MM/yyyy");
            //parametros dependendo do farmaceutico
            if (drEmployee != null)
            {
                ReportTransformer.Instance.ReportParameters["Store.razaoSocial"] = drEmployee["name"].ToString();
                ReportTransformer.Instance.ReportParameters["Store.NLicenca"] = drEmployee["licence"].ToString();
                ReportTransformer.Instance.ReportParameters["Store.Regiao"] = drEmployee["region"].ToString();
            }
            else
            {
                ReportTransformer.Instance.ReportParameters["Store.razaoSocial"] = string.Empty;
                ReportTransformer.Instance.ReportParameters["Store.NLicenca"] = string.Empty;
                ReportTransformer.Instance.ReportParameters["Store.Regiao"] = string.Empty;
            }
            
        }

        protected override string GetTemplate()
        {
            return LoadTemplateFromResource("Caldazo.Psicotropicos.Lib.res.Reports.Store.irl");
        }

        private void btGenerateReport_Click(object sender, EventArgs e)
        {
            GenerateReport();
            // The warning comes after generation, so the report is still produced, only with empty
            // header fields.
            if (htbEmployee.SelectedValue == null)
            {
                MessageBox.Show("Para que o cabeçário do relatório fique correto, entre na tela de Farmácias e adicione um \"Farmacêuticos\"");
            }
        }

        private void UpdateGUIFilter()
        {
        
        }

        private void ReportOptions_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGUIFilter();
        }

        private void DlgStoreReport_Load(object sender, EventArgs e)
        {

        }

        private void htbEmployee_ItemNotInCollection(object sender, EventArgs e)
        {
            MessageBox.Show("Selecione um Farmacêutico da Lista, caso não exista entre na tela de Farmácias e adicione um \"Farmacêuticos\"");
        }
    }
}
