/*
 * The wizard window holds only the current page. Each page moves on by creating the next page
 * itself and calling ShowPage, and the four buttons just pass their clicks to whichever page is
 * current. Pages choose the usable buttons through SetControlButtons and HasForward, as
 * EnterpriseSelectionPage does from UpdateData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinApp.Wizard.Startup;

namespace Caldazo.Psicotropicos.Wizard
{
    /// <summary>
    /// Botões de controle do assistente. Back e Prior são o mesmo botão (Voltar) com dois nomes.
    /// </summary>
    [Flags]
    public enum ControlButtons
    {
        None = 0,
        Back = 1,
        /// <summary>
        /// Prior shares the value 1 with Back, so either name enables the same Voltar button.
        /// </summary>
        Prior = Back,
        Forward = 2,
        Cancel = 4,
        Finish = 8
    }

    /// <summary>
    /// Janela do assistente: mostra uma página de cada vez e repassa a ela os botões Voltar, Avançar,
    /// Cancelar e Concluir.
    /// </summary>
    public class DlgSimpleWizard : Form
    {
        private FirstTimeBasePage mobjCurrentPage;
        private Panel pnlPage;
        private Panel pnlButtons;
        private Button btPrior;
        private Button btForward;
        private Button btFinish;
        private Button btCancel;

        public DlgSimpleWizard()
        {
            InitializeComponent();
        }

        public FirstTimeBasePage CurrentPage
        {
            get { return mobjCurrentPage; }
        }

        /// <summary>
        /// Troca a página mostrada; isPrior diz se o usuário voltou para ela.
        /// </summary>
        public void ShowPage(FirstTimeBasePage page, bool isPrior)
        {
            // Removing the previous page keeps a single page in pnlPage. Showing the same page
            // again leaves it in place, and the Contains check below keeps it from being added
            // twice.
            if (mobjCurrentPage != null && mobjCurrentPage != page)
            {
                pnlPage.Controls.Remove(mobjCurrentPage);
            }
            mobjCurrentPage = page;
            // Context is set before UpdateData so the page can already call SetControlButtons and
            // HasForward on this wizard.
            page.Context = this;
            page.Dock = DockStyle.Fill;
            if (!pnlPage.Controls.Contains(page))
            {
                pnlPage.Controls.Add(page);
            }
            page.UpdateData(isPrior);
        }

        public void SetControlButtons(ControlButtons buttons)
        {
            // For example, Prior | Forward | Cancel (7) enables Voltar, Avançar and Cancelar and
            // disables Concluir.
            btPrior.Enabled = (buttons & ControlButtons.Prior) != 0;
            btForward.Enabled = (buttons & ControlButtons.Forward) != 0;
            btCancel.Enabled = (buttons & ControlButtons.Cancel) != 0;
            btFinish.Enabled = (buttons & ControlButtons.Finish) != 0;
        }

        public bool HasForward
        {
            // This changes only Avançar, so it must be called after SetControlButtons, which would
            // otherwise overwrite it.
            set { btForward.Enabled = value; }
        }

        private void btPrior_Click(object sender, EventArgs e)
        {
            mobjCurrentPage.Prior();
        }

        private void btForward_Click(object sender, EventArgs e)
        {
            mobjCurrentPage.Forward();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // The page does its own cancel or finish work first; setting DialogResult afterwards
            // closes the modal wizard with that result.
            mobjCurrentPage.Cancel();
            DialogResult = DialogResult.Cancel;
        }

        private void btFinish_Click(object sender, EventArgs e)
        {
            mobjCurrentPage.Finish();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.pnlPage = new Panel();
            this.pnlButtons = new Panel();
            this.btPrior = new Button();
            this.btForward = new Button();
            this.btFinish = new Button();
            this.btCancel = new Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            this.pnlPage.Dock = DockStyle.Fill;
            this.pnlPage.Name = "pnlPage";
            this.pnlButtons.Controls.Add(this.btPrior);
            this.pnlButtons.Controls.Add(this.btForward);
            this.pnlButtons.Controls.Add(this.btFinish);
            this.pnlButtons.Controls.Add(this.btCancel);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(460, 40);
            this.btPrior.Location = new Point(136, 8);
            this.btPrior.Name = "btPrior";
            this.btPrior.Size = new Size(75, 23);
            this.btPrior.Text = "< &Voltar";
            this.btPrior.Click += new EventHandler(this.btPrior_Click);
            this.btForward.Location = new Point(214, 8);
            this.btForward.Name = "btForward";
            this.btForward.Size = new Size(75, 23);
            this.btForward.Text = "&Avançar >";
            this.btForward.Click += new EventHandler(this.btForward_Click);
            this.btFinish.Location = new Point(295, 8);
            this.btFinish.Name = "btFinish";
            this.btFinish.Size = new Size(75, 23);
            this.btFinish.Text = "C&oncluir";
            this.btFinish.Click += new EventHandler(this.btFinish_Click);
            this.btCancel.Location = new Point(376, 8);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 23);
            this.btCancel.Text = "&Cancelar";
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(460, 330);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.pnlButtons);
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSimpleWizard";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
