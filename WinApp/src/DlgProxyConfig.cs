/*
 * Loads the proxy flag and address from the update client's settings into a check box and a text
 * box, and enables the address box only while the check box is ticked. The test handler puts the
 * typed address into the shared settings only for the length of a ProxyConfig check. It then
 * restores the previous address in a finally block, so a test leaves the stored address unchanged.
 * The OK handler writes both values into ProxySettings.Default and closes the dialog, while Cancel
 * closes it without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UpdateClient.Proxy;
using ProxySettings = UpdateClient.Properties.Settings;

namespace WinApp
{
    /// <summary>
    /// Manutenção › Configurações de Proxy: whether the program goes through a proxy, and its
    /// address, kept in the update client's settings (UpdateClient.Proxy.ProxyConfig reads them).
    /// "Testar" checks the connection with what is on screen. On OK the values are stored; the
    /// caller then applies them (ProxyConfig.ApplyChanges).
    /// </summary>
    public class DlgProxyConfig : Form
    {
        private CheckBox chkUsingProxy;
        private Label lblAddress;
        private TextBox txtAddress;
        private Button btnTest;
        private Button btnOk;
        private Button btnCancel;

        public DlgProxyConfig()
        {
            this.chkUsingProxy = new CheckBox();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.btnTest = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();

            this.chkUsingProxy.Location = new Point(12, 12);
            this.chkUsingProxy.Size = new Size(300, 20);
            this.chkUsingProxy.Text = "Utilizar um servidor proxy para acessar a internet";
            this.chkUsingProxy.CheckedChanged += new EventHandler(this.chkUsingProxy_CheckedChanged);
            this.lblAddress.Location = new Point(12, 40);
            this.lblAddress.Size = new Size(300, 16);
            this.lblAddress.Text = "Endereço do proxy (ex.: http://servidor:8080/):";
            this.txtAddress.Location = new Point(12, 58);
            this.txtAddress.Size = new Size(300, 20);
            this.btnTest.Location = new Point(12, 92);
            this.btnTest.Size = new Size(110, 23);
            this.btnTest.Text = "&Testar Conexão";
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            this.btnOk.Location = new Point(156, 92);
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            // OK has a Click handler instead of a DialogResult because the values must be written
            // before the dialog closes; the handler then sets DialogResult itself.
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(237, 92);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancelar";
            this.btnCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 127);
            this.Controls.Add(this.chkUsingProxy);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configurações de Proxy";

            this.chkUsingProxy.Checked = ProxySettings.Default.UsingProxy;
            this.txtAddress.Text = ProxySettings.Default.ProxyAddress;
            // This is needed besides the CheckedChanged handler. When the stored flag is false the
            // check box stays unchecked, no change event fires, and the address box would
            // otherwise stay enabled.
            this.txtAddress.Enabled = this.chkUsingProxy.Checked;
        }

        private void chkUsingProxy_CheckedChanged(object sender, EventArgs e)
        {
            this.txtAddress.Enabled = this.chkUsingProxy.Checked;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // ProxyConfig takes the address from the settings, so the one on screen goes there for
            // the check and the stored one comes back afterwards.
            string storedAddress = ProxySettings.Default.ProxyAddress;
            // It must be assigned before it is passed by ref, and it stays empty in the message if
            // the check fails without filling it.
            string errorMessage = string.Empty;
            bool connected;
            Cursor = Cursors.WaitCursor;
            try
            {
                ProxySettings.Default.ProxyAddress = this.txtAddress.Text;
                ProxyConfig config = new ProxyConfig();
                // The flag comes from the check box, not from the settings, so the tested state is
                // the one on screen, even if it is not yet stored.
                config.UsingProxy = this.chkUsingProxy.Checked;
                connected = config.VerifyConnection(ref errorMessage);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                connected = false;
            }
            finally
            {
                // Runs on success and on exception alike, so neither a failed check nor a throwing
                // one leaves the typed address in the shared settings.
                ProxySettings.Default.ProxyAddress = storedAddress;
                Cursor = Cursors.Default;
            }

            // Both branches above assign connected, so it is defined here, and an exception is
            // reported the same way as a failed connection.
            if (connected)
                MessageBox.Show(this, "A conexão com a internet foi feita com sucesso.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, "Não foi possível conectar à internet com esta configuração. A mensagem de sistema é '" + errorMessage + "'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ProxySettings.Default.UsingProxy = this.chkUsingProxy.Checked;
            // The address is stored even when the check box is cleared, so unticking it keeps the
            // address for later.
            ProxySettings.Default.ProxyAddress = this.txtAddress.Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}
