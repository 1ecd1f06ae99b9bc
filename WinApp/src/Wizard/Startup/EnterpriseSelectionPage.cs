/*
 * The page rebuilds its list from the shared FirstTimeData on every UpdateData, so returning to it
 * restores the earlier choice. Forward stores the choice back into FirstTimeData before moving on
 * to OperationModePage, and Prior returns to a new LoginPage. Avançar stays disabled while no
 * enterprise is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;

namespace WinApp.Wizard.Startup
{
    /// <summary>
    /// Escolha, entre as empresas que a ANVISA listou para o login, daquela que o programa registra.
    /// </summary>
    public class EnterpriseSelectionPage : FirstTimeBasePage
    {
        private Label label1;
        private ListBox lstEnterprises;

        public EnterpriseSelectionPage()
        {
            InitializeComponent();
        }

        public override void UpdateData(bool isPrior)
        {
            lstEnterprises.Items.Clear();
            foreach (WinApp.Anvisa.WebAnvisa.EnterpriseStruct enterprise in FirstTimeData.Enterprises)
            {
                lstEnterprises.Items.Add(enterprise);
            }
            lstEnterprises.SelectedItem = FirstTimeData.SelectedEnterprise;
            // With no stored choice and exactly one enterprise, that enterprise is picked, so
            // Avançar is usable at once.
            if (lstEnterprises.SelectedIndex < 0 && lstEnterprises.Items.Count == 1)
            {
                lstEnterprises.SelectedIndex = 0;
            }

            Context.SetControlButtons(ControlButtons.Prior | ControlButtons.Forward | ControlButtons.Cancel);
            // This must follow SetControlButtons, which has just enabled Forward without regard to
            // the selection.
            Context.HasForward = lstEnterprises.SelectedIndex >= 0;
        }

        public override void Forward()
        {
            FirstTimeData.SelectedEnterprise = (WinApp.Anvisa.WebAnvisa.EnterpriseStruct)lstEnterprises.SelectedItem;
            OperationModePage page = new OperationModePage();
            // The same FirstTimeData instance goes to the next page, so all pages fill in one
            // shared set of answers.
            page.FirstTimeData = FirstTimeData;
            Context.ShowPage(page, false);
        }

        public override void Prior()
        {
            LoginPage page = new LoginPage();
            page.FirstTimeData = FirstTimeData;
            Context.ShowPage(page, true);
        }

        private void lstEnterprises_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Context stays null until ShowPage assigns it, so a selection change before then
            // skips only the button update.
            if (Context != null)
            {
                Context.HasForward = lstEnterprises.SelectedIndex >= 0;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lstEnterprises = new ListBox();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            this.pnlUserArea.Controls.Add(this.lstEnterprises);
            this.pnlUserArea.Controls.Add(this.label1);
            this.lblTitle.Text = "Seleção da Empresa";
            this.lblDescription.Text = "Neste passo deve ser selecionada a empresa cadastrada na ANVISA.";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Text = "Selecione a empresa que este programa vai registrar:";
            this.lstEnterprises.Location = new Point(13, 30);
            this.lstEnterprises.Name = "lstEnterprises";
            this.lstEnterprises.Size = new Size(430, 150);
            this.lstEnterprises.SelectedIndexChanged += new EventHandler(this.lstEnterprises_SelectedIndexChanged);
            this.Name = "EnterpriseSelectionPage";
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
