/*
 * Every wizard page inherits a white header, with title and description, above pnlUserArea.
 * Subclasses place their controls in that area and set the header texts in their own
 * InitializeComponent. A page keeps the FirstTimeData it was handed and the wizard that shows it.
 * The virtual methods do nothing here, and a page overrides those that the wizard's enabled
 * buttons can call.
 */
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;

namespace WinApp.Wizard.Startup
{
    /// <summary>
    /// Base das páginas do assistente de cadastro inicial: um cabeçalho com título e descrição, a
    /// área da página, os dados compartilhados e o assistente que a mostra.
    /// </summary>
    public class FirstTimeBasePage : UserControl
    {
        protected Panel pnlHeader;
        protected Panel pnlUserArea;
        protected Label lblTitle;
        protected Label lblDescription;
        private FirstTimeData mobjFirstTimeData;
        private DlgSimpleWizard mobjContext;

        public FirstTimeBasePage()
        {
            InitializeComponent();
        }

        public FirstTimeData FirstTimeData
        {
            get { return mobjFirstTimeData; }
            set { mobjFirstTimeData = value; }
        }

        public DlgSimpleWizard Context
        {
            get { return mobjContext; }
            set { mobjContext = value; }
        }

        /// <summary>
        /// ShowPage calls this on every display, with isPrior true when the page was reached
        /// through another page's Prior.
        /// </summary>
        public virtual void UpdateData(bool isPrior)
        {
        }

        public virtual void Forward()
        {
        }

        public virtual void Prior()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void Finish()
        {
        }

        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.pnlUserArea = new Panel();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            this.pnlHeader.BackColor = Color.White;
            this.pnlHeader.Controls.Add(this.lblDescription);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(460, 60);
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.lblTitle.Location = new Point(10, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblDescription.Location = new Point(20, 26);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(430, 30);
            this.pnlUserArea.Dock = DockStyle.Fill;
            this.pnlUserArea.Name = "pnlUserArea";
            this.Controls.Add(this.pnlUserArea);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("Tahoma", 8.25F);
            this.Size = new Size(460, 290);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
