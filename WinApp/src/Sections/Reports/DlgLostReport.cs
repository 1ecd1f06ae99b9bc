/*
 * Collects filters for a monthly losses report: month, year, product type (medicines or chemicals)
 * and an optional pharmacist selection. The constructor defaults the month and year to today and
 * the product type to medicines. OnBeforeGenerateReport writes the choices, a fixed operation type
 * and the current date into the shared ReportTransformer parameter table, plus drugstore header
 * fields when a row is found. GetTemplate picks the embedded template from the product type.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Reports;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Media;


namespace WinApp.Sections.Reports
{
    public partial class DlgLostReport : DlgReportBase
    {
        public DlgLostReport()
        {
            InitializeComponent();
            int intMonth;
            intMonth = DateTime.Now.Date.Month;
            // SelectedIndex is zero-based while Month runs 1 to 12, so month 3 selects index 2,
            // "Março".
            cmbMonth.SelectedIndex = intMonth - 1;
            numYear.Value = DateTime.Now.Year;
            radMedicine.Checked = true;            
        }

        #region Overrides
        protected override void OnBeforeGenerateReport()
        {
            // Reverses the constructor's mapping: index 2 becomes month 3.
            int intMonth = cmbMonth.SelectedIndex + 1;
            int intYear = Convert.ToInt16(numYear.Value);

            DataObjectRow drgstore = null;
            // With no pharmacist selected the drugstore row stays null, the three header
            // parameters below are not written, and the click handler warns the user afterwards.
            if (htbEmployee.SelectedValue != null)
            {
                drgstore = Drugstore.Select(Convert.ToInt64(htbEmployee.SelectedValue));
            }

            int intSelectProductType = 0;//0=Medicine, 1=Chemistry
            if (radChemistry.Checked)
            {
                intSelectProductType = 1;
            }
     
            int intOperationType = 4;//Perdas

            //Values of parameters
            ReportTransformer.Instance.ReportParameters["Lost.productType"] = intSelectProductType.ToString();
            ReportTransformer.Instance.ReportParameters["Lost.Mes"] = intMonth.ToString();
            ReportTransformer.Instance.ReportParameters["Lost.Exercicio"] = intYear.ToString();
            ReportTransformer.Instance.ReportParameters["Lost.operationType"] = intOperationType.ToString();
            // Formatted day first, with a two-digit day and month and a four-digit year.
            ReportTransformer.Instance.ReportParameters["Lost.currentDate"] = System.DateTime.Now.Date.ToString("dd/MM/yyyy");
            if (drgstore!=null)
            {
                ReportTransformer.Instance.ReportParameters["Lost.razaoSocial"] = drgstore["name"].ToString();
                ReportTransformer.Instance.ReportParameters["Lost.NLicenca"] = drgstore["licence"].ToString();
                ReportTransformer.Instance.ReportParameters["Lost.Regiao"] = drgstore["region"].ToString();
            }            
        }     

        int mintSelectItem;
        /// <summary>
        /// Returns 0 for medicines and 1 for chemicals; GetTemplate calls it through Invoke rather
        /// than directly.
        /// </summary>
        protected int GetSelectedItem()
        {
            int intSelectProductType = 0;//0=Medicine, 1=Chemistry
            if (radChemistry.Checked)
            {
                intSelectProductType = 1;
            }
            return intSelectProductType;
        }

        protected override string GetTemplate()
        {
            string strProductType = "";                     
            // Invoke runs GetSelectedItem on the thread that owns the form and waits for its int
            // result, so the radio button is read there whatever thread GetTemplate runs on.
            mintSelectItem = (int)this.Invoke(new GetSelectedItemHandler(GetSelectedItem));
            if (mintSelectItem == 0)
            {
                strProductType = "Lost_Medicine.irl";
            }
            else
            {
                strProductType = "Lost_Chemistry.irl";
            }
            // Resource name is the namespace prefix plus the file name chosen above, e.g.
            // "Caldazo.Psicotropicos.Lib.res.Reports.Lost_Medicine.irl".
            string strPart1 = "Caldazo.Psicotropicos.Lib.res.Reports.",
                    strPart2 = strProductType;
            return LoadTemplateFromResource(strPart1 + strPart2);            
        }

        #endregion
        #region Events
        private delegate int GetSelectedItemHandler();

        private void btGenerateReport_Click(object sender, EventArgs e)
        {            
            GenerateReport();
            // The report is generated before this check, so the warning about the header follows
            // the report instead of preventing it.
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
        #endregion

        private void DlgLostReport_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to the employee box's ItemNotInCollection event in the designer; it only shows a
        /// message and does not change the selection.
        /// </summary>
        private void htbEmployee_ItemNotInCollection(object sender, EventArgs e)
        {
            MessageBox.Show("Selecione um Farmacêutico da Lista, caso não exista entre na tela de Farmácias e adicione um \"Farmacêuticos\"");
        }
    }
}
