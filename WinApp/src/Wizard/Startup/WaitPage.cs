/*
 * Shows a wait message beside an image that is either a transfer picture or an error picture.
 * While it is shown, every wizard button is turned off. Both navigation overrides hand off to the
 * page stored in LastPage: Forward runs that page's own Forward again, and Prior shows that page
 * again. LastPage therefore has to be set before the user can press either button.
 */
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;

namespace WinApp.Wizard.Startup
{
    /// <summary>
    /// Página de espera: uma mensagem e uma imagem (transferindo ou erro). Depois de um erro,
    /// Voltar retorna à página anterior e Avançar tenta outra vez por ela.
    /// </summary>
    public class WaitPage : FirstTimeBasePage
    {
        public enum ImageTypes
        {
            Transfering,
            Error
        }

        private Label lblMessage;
        private PictureBox picImage;
        private ImageTypes menmImageType;
        private FirstTimeBasePage mobjLastPage;

        public WaitPage()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public ImageTypes ImageType
        {
            get { return menmImageType; }
            set
            {
                menmImageType = value;
                // Only Error picks the error picture; any other value shows the transfer picture.
                picImage.Image = value == ImageTypes.Error ? Properties.Resources.TransferError : Properties.Resources.Transfer;
            }
        }

        public FirstTimeBasePage LastPage
        {
            get { return mobjLastPage; }
            set { mobjLastPage = value; }
        }

        public override void UpdateData(bool isPrior)
        {
            // Enquanto espera, nenhum botão; os callbacks da página anterior os liberam.
            Context.SetControlButtons(ControlButtons.None);
        }

        public override void Forward()
        {
            // Retrying repeats the earlier page's own forward action, so that page does the work
            // again and navigates from there.
            mobjLastPage.Forward();
        }

        public override void Prior()
        {
            // Passes true here, where forward moves such as WelcomePage.Forward pass false.
            Context.ShowPage(mobjLastPage, true);
        }

        private void InitializeComponent()
        {
            this.picImage = new PictureBox();
            this.lblMessage = new Label();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            this.pnlUserArea.Controls.Add(this.lblMessage);
            this.pnlUserArea.Controls.Add(this.picImage);
            this.lblTitle.Text = "Aguarde";
            this.lblDescription.Text = "Comunicando com a ANVISA.";
            this.picImage.Location = new Point(13, 20);
            this.picImage.Name = "picImage";
            this.picImage.Size = new Size(48, 48);
            this.picImage.SizeMode = PictureBoxSizeMode.CenterImage;
            this.lblMessage.Location = new Point(70, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(370, 80);
            this.Name = "WaitPage";
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
