/*
 * Builds a movement-history report for the single product whose id and name the caller passes to
 * the constructor. OnBeforeGenerateReport writes the report's filter values into the shared
 * ReportTransformer.Instance.ReportParameters table, and GetTemplate supplies the embedded report
 * template. The checkbox and radio-button handlers keep the lot panel's visibility, the filter
 * height and the lot box's enabled state in step with the choices that OnBeforeGenerateReport
 * later reads.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Reports;

namespace WinApp.Sections.Reports
{
    public partial class DlgHistoricReport : DlgReportBase
    {
        long lngProductId;
        /// <summary>
        /// Inicializa o relatório de históricos
        /// </summary>
        /// <param name="lngProduct"></param>
        /// <param name="strProductName"></param>
        public DlgHistoricReport(long lngProduct, String strProductName)
        {
            InitializeComponent();
            lngProductId = lngProduct;
            lbProductName.Text = strProductName;
            radAllManufactureGroup.Checked = true;
            cbManufactureGroup.Checked = false;
            // The lot lookup is limited to this product's lots; the id is a long, so only digits
            // go into the SQL text.
            htbManufactureNumber.QuerySQL = "select number, id from manufacture_group where product_id = " + lngProductId.ToString();
            // Starts collapsed to 77 pixels because lot grouping begins unchecked;
            // cbManufactureGroup_CheckedChanged switches between 77 and 133.
            pnlFilter.Height = 77;
        }

        /// <summary>
        /// Obtém os parâmetros dos filtros
        /// </summary>
        protected override void OnBeforeGenerateReport()
        {

            // The minimum and maximum dates are passed as the report's date range, so no date
            // filtering is applied here.
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;
            DataObjectRow employeeDataObjectRow = null;
            if (htbEmployee.SelectedValue != null)
            {
                long lngEmployee = Convert.ToInt64(htbEmployee.SelectedValue);
                employeeDataObjectRow = Drugstore.Select(lngEmployee);
            }

            // ----------------------------------------------------------------
            //Movimentações do medicamento
            // ----------------------------------------------------------------
            int productTypeId = 0; //Medicamento

            //Passando os parâmetros para o relatórios
            ReportTransformer.Instance.ReportParameters["Historic.productType"] = productTypeId.ToString();
            // These values use the current culture's default DateTime format.
            ReportTransformer.Instance.ReportParameters["Historic.startDate"] = startDate.ToString();
            ReportTransformer.Instance.ReportParameters["Historic.endDate"] = endDate.ToString();
            ReportTransformer.Instance.ReportParameters["Historic.currentDate"] = DateTime.Now.Date.ToString("dd/MM/yy");
            ReportTransformer.Instance.ReportParameters["Historic.productId"] = lngProductId.ToString();

            // The lot parameter is always written: -1 when lot grouping is off, -2 for all lots or
            // for a specific lot with nothing selected, otherwise the selected lot's id.
            if (cbManufactureGroup.Checked)
            {
                if (radAllManufactureGroup.Checked)
                {
                    ReportTransformer.Instance.ReportParameters["Historic.manufactureGroupID"] = "-2";
                }

                if (radManufactureGroup.Checked)
                {
                    // A specific lot counts as chosen only when its text is non-empty.
                    if (htbManufactureNumber.SelectedText != "")
                    {
                        ReportTransformer.Instance.ReportParameters["Historic.manufactureGroupID"] = htbManufactureNumber.SelectedValue.ToString();
                    }
                    else
                    {
                        ReportTransformer.Instance.ReportParameters["Historic.manufactureGroupID"] = "-2";
                    }
                }

            }
            else
            {
                ReportTransformer.Instance.ReportParameters["Historic.manufactureGroupID"] = "-1";
            }

            // With no pharmacist selected, these three header keys are not written by this method.
            if (employeeDataObjectRow != null)
            {
                ReportTransformer.Instance.ReportParameters["Historic.razaoSocial"] = employeeDataObjectRow["name"].ToString();
                ReportTransformer.Instance.ReportParameters["Historic.NLicenca"] = employeeDataObjectRow["licence"].ToString();
                ReportTransformer.Instance.ReportParameters["Historic.Regiao"] = employeeDataObjectRow["region"].ToString();
            }
        }


        protected override string GetTemplate()
        {
            //Carrega o template
            string str = LoadTemplateFromResource("Caldazo.Psicotropicos.Lib.res.Reports.Historic.irl");

            return str;
        }

        /// <summary>
        /// The report is generated even without a pharmacist; the message only follows afterwards.
        /// </summary>
        private void btGenerateReport_Click(object sender, EventArgs e)
        {
            GenerateReport();

            if (htbEmployee.SelectedValue == null)
            {
                System.Windows.Forms.MessageBox.Show("Para que o cabeçário do relatório fique correto, entre na tela de Farmácias e adicione um \"Farmacêuticos\"");
            }
        }

        /// <summary>
        /// Atualizar a GUI com os filtros a serem aplicados para o o relatório
        /// </summary>
        private void UpdateGUIFilter()
        {
            this.htbManufactureNumber.Enabled = (this.radManufactureGroup.Checked && !this.radAllManufactureGroup.Checked);
        }

        /// <summary>
        /// Both radio buttons share this handler, so either change re-evaluates the lot box's
        /// enabled state.
        /// </summary>
        private void ReportOptions_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGUIFilter();
        }

        private void cbManufactureGroup_CheckedChanged(object sender, EventArgs e)
        {
            // Checking shows the lot panel and grows the filter to 133 pixels to make room for it;
            // unchecking hides the panel and restores 77 pixels.
            if (this.cbManufactureGroup.Checked)
            {
                pnlManufactureGroup.Visible = true;
                pnlFilter.Height = 133;
            }
            else
            {
                pnlManufactureGroup.Visible = false;
                pnlFilter.Height = 77;
            }
        }

    }
}
