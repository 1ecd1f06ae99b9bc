/*
 * Shows the product name in bold and the version of the assembly holding this class, with one OK
 * button that closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp
{
    /// <summary>
    /// Ajuda › Sobre: the program's name and version.
    /// </summary>
    public class DlgAbout : Form
    {
        private Label lblProduct;
        private Label lblVersion;
        private Button btnOk;

        public DlgAbout()
        {
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.btnOk = new Button();

            this.lblProduct.Location = new Point(12, 12);
            this.lblProduct.Size = new Size(300, 20);
            // The new Font is built from the form's own font, so the name keeps the dialog's
            // typeface and only its style changes.
            this.lblProduct.Font = new Font(this.Font, FontStyle.Bold);
            this.lblProduct.Text = Application.ProductName;
            this.lblVersion.Location = new Point(12, 36);
            this.lblVersion.Size = new Size(300, 20);
            // Version.ToString gives the dotted form with as many parts as the assembly version
            // defines.
            this.lblVersion.Text = "Versão " + typeof(DlgAbout).Assembly.GetName().Version.ToString();
            this.btnOk.Location = new Point(237, 64);
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.DialogResult = DialogResult.OK;

            // OK is both AcceptButton and CancelButton, so Enter and Esc close the dialog the same
            // way a click does.
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(324, 96);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sobre";
        }
    }
}
