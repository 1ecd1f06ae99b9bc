/*
 * First page of the setup wizard. It offers only Forward and Cancel, and its Forward builds a
 * LoginPage that receives this page's FirstTimeData and then shows it.
 */
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;

namespace WinApp.Wizard.Startup
{
    /// <summary>
    /// Primeira página do assistente de cadastro inicial.
    /// </summary>
    public class WelcomePage : FirstTimeBasePage
    {
        private Label lblWelcome;

        public WelcomePage()
        {
            InitializeComponent();
        }

        public override void UpdateData(bool isPrior)
        {
            // Prior is left out, since no page comes before this one.
            Context.SetControlButtons(ControlButtons.Forward | ControlButtons.Cancel);
        }

        public override void Forward()
        {
            LoginPage page = new LoginPage();
            // Set before ShowPage so the login page already holds the data when it is shown.
            page.FirstTimeData = FirstTimeData;
            Context.ShowPage(page, false);
        }

        private void InitializeComponent()
        {
            this.lblWelcome = new Label();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            this.pnlUserArea.Controls.Add(this.lblWelcome);
            this.lblTitle.Text = "Bem-vindo";
            this.lblDescription.Text = "Este assistente define os dados iniciais do programa.";
            this.lblWelcome.Location = new Point(10, 10);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new Size(430, 120);
            this.lblWelcome.Text = "Nos próximos passos serão pedidos os dados de acesso ao site do SNGPC da ANVISA, " +
                "a empresa cadastrada nele e o modo de operação do programa.\r\n\r\nClique em Avançar para continuar.";
            this.Name = "WelcomePage";
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
