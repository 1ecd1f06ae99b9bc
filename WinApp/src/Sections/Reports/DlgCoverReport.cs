/*
 * Collects the cover report's filter choices and turns them into named entries in the shared
 * ReportTransformer parameter table, which the cover template loaded by GetTemplate consumes. The
 * constructor preselects the current quarter, month, year and date so the form opens filled in.
 * UpdateGUIFilter runs from ReportOptions_CheckedChanged and enables only the inputs of the
 * checked period mode. At generation time OnBeforeGenerateReport resolves a start and end date
 * from that mode through the quarter and month helpers, loads the chosen pharmacist's drugstore
 * row, and writes period marks, the period text, drugstore fields, a state-specific header and the
 * title.
 */
using System;
using System.Windows.Forms;

using Bridevan.Biblioteca.DatabaseLib.DataObject;

using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Reports;

namespace WinApp.Sections.Reports
{
    public partial class DlgCoverReport : DlgReportBase
    {
        /// <summary>
        /// Runs InitializeComponent first so every control exists before the preselection below
        /// writes to it.
        /// </summary>
        public DlgCoverReport()
        {
            InitializeComponent();

            ////
            //// Pre-select the values
            int month = 0;
            // Builds a DateTime from the current tick count and keeps only its date part, which
            // gives today at midnight; only its Month is read afterwards.
            DateTime now = (new DateTime( DateTime.Now.Ticks) ).Date;
            month = now.Month;

            // Maps the month 1 to 12 onto the four quarter entries, e.g. May (5) falls in the 4 to
            // 6 branch and selects index 1, the second quarter.
            if( month >= 1 && month <= 3)
                cmbThreeMonthPeriod.SelectedIndex = 0;
            else if( month >= 4 && month <= 6)
                cmbThreeMonthPeriod.SelectedIndex = 1;
            else if( month >= 7 && month <= 9)
                cmbThreeMonthPeriod.SelectedIndex = 2;
            else if( month >= 10 && month <= 12)
                cmbThreeMonthPeriod.SelectedIndex = 3;

            numThreeMonthsYear.Value = DateTime.Now.Year;
            numYear.Value = DateTime.Now.Year;
            dtpStart.Value = DateTime.Now.Date;
            dtpEnd.Value = DateTime.Now.Date;
            // The month list holds January to December in order, so month minus one is its index,
            // e.g. May (5) selects index 4.
            cmbMonth.SelectedIndex = month - 1;
            numMonthsYear.Value = DateTime.Now.Year;
        }


        /// <summary>
        /// Overrides the base report hook and only fills report parameters; it reads the controls
        /// and returns nothing.
        /// </summary>
        protected override void OnBeforeGenerateReport()
        {
            // Starts from the two pickers' displayed text, parsed with the current culture; these
            // values stand for the specific-period mode and for the case where no mode below
            // matches.
            DateTime date = Convert.ToDateTime(dtpStart.Text);
            DateTime dateE = Convert.ToDateTime(dtpEnd.Text);

            int year;

            // At most one of these radio buttons is checked at a time, since they share pnlFilter,
            // so at most one of the three blocks below replaces the picker dates.
            if (radThreeMonths.Checked)
            {
                date = ThreeMonthPeriodStart();
                dateE = ThreeMonthPeriodEnd();
            }
			
            if (radYearly.Checked)
            {
                year = Convert.ToInt32(numYear.Value);
                // A yearly report always spans 1 January to 31 December of the chosen year.
                date = new DateTime(year, 1, 1);
                dateE = new DateTime(year, 12, 31);
            }

			if (radMonth.Checked)
			{
				date = MonthPeriodStart();
				dateE = MonthPeriodEnd();
			}

			//// Pre-process data
			DataObjectRow drugStore = null;
			// A drugstore row is looked up only when a pharmacist is selected; with none,
			// drugStore stays null and every drugstore field and the header are skipped below.
			if (htbEmployee.SelectedValue != null)
				drugStore = Drugstore.Select(Convert.ToInt64(htbEmployee.SelectedValue));

			
            //// Present data
			if(radYearly.Checked)
			{
				// Each report mode marks its own box with "X" and blanks the other two, so the
				// template shows exactly one checked option; the specific-period mode blanks all
				// three.
				ReportTransformer.Instance.ReportParameters["Cover.Anual"] = "X";
				ReportTransformer.Instance.ReportParameters["Cover.Trimestral"] = " ";
                ReportTransformer.Instance.ReportParameters["Cover.Mensal"] = " ";
			}
			else if(radThreeMonths.Checked)
			{
				ReportTransformer.Instance.ReportParameters["Cover.Trimestral"] = "X";
				ReportTransformer.Instance.ReportParameters["Cover.Anual"] = " ";
                ReportTransformer.Instance.ReportParameters["Cover.Mensal"] = " ";
			}
			else if(radMonth.Checked)
			{
				ReportTransformer.Instance.ReportParameters["Cover.Mensal"] = "X";
				ReportTransformer.Instance.ReportParameters["Cover.Trimestral"] = " ";
				ReportTransformer.Instance.ReportParameters["Cover.Anual"] = " ";
			}
			else
			{
				ReportTransformer.Instance.ReportParameters["Cover.Trimestral"] = " ";
				ReportTransformer.Instance.ReportParameters["Cover.Mensal"] = " ";
				ReportTransformer.Instance.ReportParameters["Cover.Anual"] = " ";
			}
			// Writes the period as two day/month/year dates joined by " a ", e.g. the second
			// quarter of 2024 gives "01/04/2024 a 30/06/2024".
			ReportTransformer.Instance.ReportParameters["Cover.Periodo"] = date.Date.ToString("dd/MM/yyyy") + " a " + dateE.Date.ToString("dd/MM/yyyy");
			// The fiscal year shown is taken from the start date, so a specific period that
			// crosses a year boundary reports the earlier year.
			ReportTransformer.Instance.ReportParameters["Cover.Exercicio"] = date.Date.Year.ToString();

			if (drugStore != null)
			{
				// Each drugstore column is upper-cased before it reaches the template, so the
				// cover prints all of it in capitals.
				ReportTransformer.Instance.ReportParameters["Cover.Farmaceutico"] = drugStore["employee_name"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.CRF"] = drugStore["CRF"].ToString().ToUpper();
				ReportTransformer.Instance.ReportParameters["Cover.razaoSocial"] = drugStore["name"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.Endereco"] = drugStore["address"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.cnpj"] = drugStore["cnpj"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.NLicenca"] = drugStore["licence"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.Uf"] = drugStore["uf"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.Telefone"] = drugStore["fone"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.Fax"] = drugStore["fax"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.Cidade"] = drugStore["city"].ToString().ToUpper();
                ReportTransformer.Instance.ReportParameters["Cover.Regiao"] = drugStore["region"].ToString().ToUpper();
				
				// The state name is upper-cased before the switch, so the case labels below must
				// be upper-case, with their accents, to match.
				string uf = drugStore["uf"].ToString().ToUpper();

				// Picks the Portuguese preposition that goes with each state name in the health
				// department header (DO, DA or DE); the federal district gets no "ESTADO" word,
				// and any value not listed, such as an abbreviation, falls back to a plain header
				// with no state.
				switch(uf)
				{
					case "ACRE":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "AMAPÁ":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "AMAZONAS":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "BAHIA":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DA " + uf;
						break;
					case "CEARÁ":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "DISTRITO FEDERAL":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO " + uf;
						break;
					case "GOIÁS":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "ESPÍRITO SANTO":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "MARANHÃO":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "MATO GROSSO":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "MATO GROSSO DO SUL":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "MINAS GERAIS":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "PARÁ":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "PARAIBA":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DA " + uf;
						break;
					case "PARANÁ":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "PERNAMBUCO":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "PIAUÍ":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "RIO DE JANEIRO":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "RIO GRANDE DO NORTE":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "RIO GRANDE DO SUL":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					case "RONDÔNIA":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "RORÂIMA":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "SÃO PAULO":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "SANTA CATARINA":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "SERGIPE":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DE " + uf;
						break;
					case "TOCANTINS":
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE DO ESTADO DO " + uf;
						break;
					default:
						ReportTransformer.Instance.ReportParameters["Cover.Cabecario"] = "SECRETARIA DE SAÚDE";
						break;
				}
			}

			// The title stays empty when the "Outros" option is checked, so that cover is printed
			// without a title.
			String Titulo = "";
			if(radBMPO.Checked)
				Titulo = "BALANÇO DE MEDICAMENTOS PSICOATIVOS E OUTROS SUJEITOS A CONTROLE ESPECIAL - BMPO";
			else if(radBSPO.Checked)
				Titulo = "BALANÇO DE SUBSTÂNCIAS PSICOATIVOS E OUTROS SUJEITOS A CONTROLE ESPECIAL - BSPO";
			ReportTransformer.Instance.ReportParameters["Cover.Titulo"] = Titulo;

        }

        /// <summary>
        /// Reads the cover layout from a resource inside the library assembly by its full resource
        /// name.
        /// </summary>
        protected override string GetTemplate()
        {
            string result = "";
            result = LoadTemplateFromResource("Caldazo.Psicotropicos.Lib.res.Reports.Cover.irl");
            return result;
        }

        #region Events


        /// <summary>
        /// The report is generated first; the missing-pharmacist warning only shows afterwards, and
        /// it does not stop generation.
        /// </summary>
        private void btGenerateReport_Click(object sender, EventArgs e)
        {
            GenerateReport();
			if (htbEmployee.SelectedValue == null)
				MessageBox.Show("Para que o cabeçário do relatório fique correto, entre na tela de Farmácias e adicione um \"Farmacêuticos\"");
        }


        /// <summary>
        /// Each input is enabled only when its own mode is checked and the other three are not,
        /// e.g. checking Anual enables numYear alone and disables the quarter, month and date
        /// inputs.
        /// </summary>
        private void UpdateGUIFilter()
        {
            cmbThreeMonthPeriod.Enabled = radThreeMonths.Checked && !radYearly.Checked && !radPeriod.Checked && !radMonth.Checked;
            numThreeMonthsYear.Enabled = radThreeMonths.Checked && !radYearly.Checked && !radPeriod.Checked && !radMonth.Checked; 
            numYear.Enabled = !radThreeMonths.Checked && radYearly.Checked && !radPeriod.Checked && !radMonth.Checked;
            dtpStart.Enabled = !radThreeMonths.Checked && !radYearly.Checked && radPeriod.Checked && !radMonth.Checked;
            dtpEnd.Enabled = !radThreeMonths.Checked && !radYearly.Checked && radPeriod.Checked && !radMonth.Checked;
            cmbMonth.Enabled = radMonth.Checked && !radYearly.Checked && !radPeriod.Checked && !radThreeMonths.Checked;
            numMonthsYear.Enabled = radMonth.Checked && !radYearly.Checked && !radPeriod.Checked && !radThreeMonths.Checked;
        }

        private void ReportOptions_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGUIFilter();
        }
        #endregion

        /// <summary>
        /// Resets the two year boxes to the current year, the same values the constructor already
        /// sets.
        /// </summary>
        private void DlgCoverReport_Load(object sender, EventArgs e)
        {
            numThreeMonthsYear.Value = DateTime.Now.Year;
            numYear.Value = DateTime.Now.Year;
        }

        /// <summary>
        /// Given the three month and year selected, generates the start date of this trimestre
        /// </summary>
        /// <returns></returns>
        private DateTime ThreeMonthPeriodStart()
        {
            // Reads the quarter list index, 0 to 3; with no selection the index is -1, no case
            // matches, and DateTime.MinValue is returned.
            long month = cmbThreeMonthPeriod.SelectedIndex;
            int year = Convert.ToInt32(numThreeMonthsYear.Value);
            DateTime date = DateTime.MinValue;

            switch (month)
            {
                case 0:
                    // Each quarter starts on the first day of its first month: index 0 gives
                    // January, 1 April, 2 July and 3 October.
                    date = new DateTime(year, 1, 1);
                    break;
                case 1:
                    date = new DateTime(year, 4, 1);
                    break;
                case 2:
                    date = new DateTime(year, 7, 1);
                    break;
                case 3:
                    date = new DateTime(year, 10, 1);
                    break;
            }
            return date;
        }

        /// <summary>
        /// Given the three month and year selected, generates the end date of this trimestre
        /// </summary>
        /// <returns></returns>
        private DateTime ThreeMonthPeriodEnd()
        {
            // Same index as ThreeMonthPeriodStart, but with no selection DateTime.MaxValue is
            // returned instead.
            long month = cmbThreeMonthPeriod.SelectedIndex;
            int year = Convert.ToInt32(numThreeMonthsYear.Value);
            DateTime date = DateTime.MaxValue;

            switch (month)
            {
                case 0:
                    // Each quarter ends on the last day of its third month, e.g. index 1 in 2024
                    // gives 30 June 2024.
                    date = new DateTime(year, 3, 31);
                    break;
                case 1:
                    date = new DateTime(year, 6, 30);
                    break;
                case 2:
                    date = new DateTime(year, 9, 30);
                    break;
                case 3:
                    date = new DateTime(year, 12, 31);
                    break;
            }
            return date;
        }

        /// <summary>
        /// Raised when the typed text matches no pharmacist in the lookup list; it only shows a
        /// message and leaves the field as it is.
        /// </summary>
        private void htbEmployee_ItemNotInCollection(object sender, EventArgs e)
        {
			MessageBox.Show("Selecione um Farmacêutico da Lista, caso não exista entre na tela de Farmácias e adicione um \"Farmacêuticos\"");
        }


        /// <summary>
        /// Given the month and year selected, generates the start date of this month
        /// </summary>
        /// <returns></returns>
        private DateTime MonthPeriodStart()
        {
            // Turns the zero-based list index into a month number 1 to 12; with no selection this
            // gives 0, no case matches, and DateTime.MinValue is returned.
            long month = cmbMonth.SelectedIndex + 1;  
            int year = Convert.ToInt32(numMonthsYear.Value);
            DateTime date = DateTime.MinValue;

            switch (month)
            {
                case 1:
                    // Every case builds the first day of that month, so the result always equals a
                    // DateTime for day 1 of the chosen month and year.
                    date = new DateTime(year, 1, 1);
                    break;
                case 2:
                    date = new DateTime(year, 2, 1);
                    break;
                case 3:
                    date = new DateTime(year, 3, 1);
                    break;
                case 4:
                    date = new DateTime(year, 4, 1);
                    break;
                case 5:
                    date = new DateTime(year, 5, 1);
                    break;
                case 6:
                    date = new DateTime(year, 6, 1);
                    break;
                case 7:
                    date = new DateTime(year, 7, 1);
                    break;
                case 8:
                    date = new DateTime(year, 8, 1);
                    break;
                case 9:
                    date = new DateTime(year, 9, 1);
                    break;
                case 10:
                    date = new DateTime(year, 10, 1);
                    break;
                case 11:
                    date = new DateTime(year, 11, 1);
                    break;
                 case 12:
                    date = new DateTime(year, 12, 1);
                    break;
            }
            return date;
        }

        /// <summary>
        /// Given the month and year selected, generates the end date of this month
        /// </summary>
        /// <returns></returns>
        private DateTime MonthPeriodEnd()
        {
            // Uses the same month number as MonthPeriodStart; with no selection DateTime.MinValue
            // is returned.
            long month = cmbMonth.SelectedIndex + 1;
            int year = Convert.ToInt32(numMonthsYear.Value);
            DateTime date = DateTime.MinValue;
            decimal bissexto;
            
            switch (month)
            {
                case 1:
                    date = new DateTime(year, 1, 31);
                    break;
                case 2:
                    // February's length is chosen by divisibility by four alone, e.g. 2024 % 4 is
                    // 0, so the month ends on 29 February 2024, while 2023 gives 28 February.
                    bissexto = year % 4;
                    if (bissexto == 0)
                        date = new DateTime(year, 2, 29);
                    else
                        date = new DateTime(year, 2, 28);
                    break;
                case 3:
                    date = new DateTime(year, 3, 31);
                    break;
                case 4:
                    // The other months use their fixed lengths: 30 days for April, June, September
                    // and November, and 31 days for the rest.
                    date = new DateTime(year, 4,30);
                    break;
                case 5:
                    date = new DateTime(year, 5,31);
                    break;
                case 6:
                    date = new DateTime(year, 6, 30);
                    break;
                case 7:
                    date = new DateTime(year, 7, 31);
                    break;
                case 8:
                    date = new DateTime(year, 8, 31);
                    break;
                case 9:
                    date = new DateTime(year, 9, 30);
                    break;
                case 10:
                    date = new DateTime(year, 10, 31);
                    break;
                case 11:
                    date = new DateTime(year, 11, 30);
                    break;
                case 12:
                    date = new DateTime(year, 12, 31);
                    break;
            }
            return date;
        }
    }
}
