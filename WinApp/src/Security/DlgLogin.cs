/*
 * Shows a login dialog that accepts an OK result only when the assigned ILoginProvider validates
 * the typed email and password; otherwise closing is cancelled and an error is shown under the
 * fields. The caller must set LoginProvider before showing the form, because Load throws without
 * it. Load pre-fills the email box with the employee email from CurrentDrugstore.Instance. A link
 * builds a reminder message from that same singleton's email and password, passes it to
 * Maintenance.SendMail, and then tells the user where it went.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Drawing;

using TalnoZa;
using TalnoZa.Messages;

using Caldazo.Psicotropicos.Lib.Maintenance;

using WinApp.Singleton;

namespace WinApp.Security
{
	/// <summary>
	/// Formulário que mostra a interface do login de acesso ao aplicativo
	/// </summary>
	public class DlgLogin : Form
	{
		#region ... Propriedades ...
		/// <summary>
		/// Getter/Setter que representa o provedor de login
		/// </summary>
		internal ILoginProvider LoginProvider
		{
			get { return mobjLoginProvider; }
			set { mobjLoginProvider = value; }
		}
		#endregion

		#region <> Construtores
		/// <summary>
		/// Construtor padrão da classe
		/// </summary>
		public DlgLogin()
		{
			InitializeComponent();
		}
		#endregion

		#region <> Métodos
		/// <summary>
		/// Ao mostrar a janela de Login, checa se existe alguma coisa para acessar o sistema.
		/// </summary>
		private void DlgLogin_Load(object sender, EventArgs e)
		{
            // The provider is checked on Load rather than in the constructor because it is set
            // through the property after construction; FormClosing then uses it without another
            // null check.
            if (mobjLoginProvider == null)
            {
                throw new InvalidOperationException("Não foi informado nenhum provedor de login");
            }
            // Offers the stored employee email as a suggestion, and the focus and select calls put
            // the cursor there so the user can start typing at once.
            htbEmail.Items.Add(new HyperTextItem(CurrentDrugstore.Instance.EmployeeEmail));
			htbEmail.Focus();
			htbEmail.Select();
		}

		/// <summary>
		/// Mostra uma mensagem de erro na parte inferior do formulário
		/// </summary>
		/// <param name="message">Mensagem a se mostrada</param>
		private void ShowErrorMessage(string message)
		{
			// Hiding before changing the message and showing again makes the control redisplay
			// even when it is already visible with an earlier message.
			msgControl.Hide();
			msgControl.Message = message;
			msgControl.Show();
		}

		/// <summary>
		/// Desenha as linhas de bordar as pannels dos lados de cima das caixas.
		/// </summary>
		private void Panels_Paint(object sender, PaintEventArgs e)
		{
			Panel pan = (Panel)sender;
			// Draws only an etched line along the top edge, which separates each docked panel from
			// the one above it.
			ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, pan.Width, pan.Height), Border3DStyle.Etched, Border3DSide.Top);
		}

		/// <summary>
		/// Ao fechat o formulário, checa se o login é aceito.
		/// Caso o login não seja aceito, mostra uma mensagem e fica na tela.
		/// </summary>
		private void DlgLogin_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel, from btCancel or Escape through CancelButton, skips validation and lets the
			// form close; only OK, from btOK or Enter through AcceptButton, is checked.
			if (DialogResult == DialogResult.OK)
			{
                if (!mobjLoginProvider.IsValidLogin(htbEmail.Text,txtPassword.Text)) 
                {
                    ShowErrorMessage("Senha inválida ou email incorreto.");
					txtPassword.Focus();
					// Focus does not raise Enter when the box already has focus, so the handler is
					// called directly to select the whole password for retyping.
					txtPassword_Enter(txtPassword, EventArgs.Empty);
					e.Cancel = true;

					return;
				}
			}
		}

		/// <summary>
		/// Os textbox de senha realizam a seleção do conteúdo ao ser ganhado foco
		/// </summary>
		private void txtPassword_Enter(object sender, EventArgs e)
		{
			txtPassword.Select(0, txtPassword.TextLength);
		}

		/// <summary>
		/// Caso o usuário queira ter a senha dele enviada, envia um email respondendo o pedido.
		/// </summary>
		private void lnkForgotPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The body lines are joined with CRLF: a header, a blank line, the email, the
			// password, a blank line, and a note naming the same email.
			StringBuilder strBlMessage = new StringBuilder();

			strBlMessage.Append("Usuário do Caldazo Psicotrópicos SNGPC requisitou que lembrasse sua senha:").Append("\r\n");
			strBlMessage.Append("\r\n");
            strBlMessage.Append("Email: ").Append(CurrentDrugstore.Instance.EmployeeEmail).Append("\r\n");
            strBlMessage.Append("Senha: ").Append(CurrentDrugstore.Instance.EmployeePassword).Append("\r\n");
			strBlMessage.Append("\r\n");
            strBlMessage.Append("Este email é confidêncial, sendo permitido que apenas o usuário do email ").Append(CurrentDrugstore.Instance.EmployeeEmail).Append(" utilize a informação aqui descrita.").Append("\r\n");

			// agora, envia o email
			this.Cursor = Cursors.WaitCursor;
			// The wait cursor stays on while SendMail runs in this handler and is set back to
			// Default before the confirmation box.
			Maintenance maintenance = new Maintenance();
			maintenance.SendMail("Caldazo Psicotrópicos SNGPC - Esqueci minha senha", strBlMessage.ToString());

			this.Cursor = Cursors.Default;
            MessageBox.Show(this, string.Format("Foi enviado um email para '{0}'.", CurrentDrugstore.Instance.EmployeeEmail), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	    #endregion

        #region ... Campos Privados ...
        private IContainer components;
        private Panel pnlInfo;
        private Panel pnlControlArea;
        private Panel pnlButtons;
        private Button btCancel;
        private Button btOK;
        private HyperTextBox htbEmail;
        private Label labelPassword;
        private Label labelUsername;
        private TextBox txtPassword;
        private MessageControl msgControl;
        private LinkLabel lnkForgotPassword;
        private WinApp.Sections.HeaderControl hdHeader;
        private Label lblInfo;
        /// <summary>
        /// Set by the caller through LoginProvider and read in Load and FormClosing.
        /// </summary>
        private ILoginProvider mobjLoginProvider;
        #endregion

        #region ... Código da Infra-estrutura do Windows Forms Designer ...
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Wires Panels_Paint to all three panels and sets AcceptButton and CancelButton, so Enter
		/// and Escape act as OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.hdHeader = new WinApp.Sections.HeaderControl();
            this.pnlControlArea = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.msgControl = new TalnoZa.Messages.MessageControl();
            this.htbEmail = new TalnoZa.HyperTextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lnkForgotPassword = new System.Windows.Forms.LinkLabel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.pnlInfo.SuspendLayout();
            this.pnlControlArea.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.Color.White;
            this.pnlInfo.Controls.Add(this.hdHeader);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(285, 71);
            this.pnlInfo.TabIndex = 0;
            this.pnlInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.Panels_Paint);
            // 
            // hdHeader
            // 
            this.hdHeader.BackColor = System.Drawing.Color.Transparent;
            this.hdHeader.Description = "Entre com seu email e senha.";
            this.hdHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hdHeader.Image = global::WinApp.Properties.Resources.key_48;
            this.hdHeader.Location = new System.Drawing.Point(0, 0);
            this.hdHeader.Name = "hdHeader";
            this.hdHeader.Size = new System.Drawing.Size(285, 71);
            this.hdHeader.TabIndex = 0;
            this.hdHeader.Title = "Login";
            // 
            // pnlControlArea
            // 
            this.pnlControlArea.Controls.Add(this.lblInfo);
            this.pnlControlArea.Controls.Add(this.msgControl);
            this.pnlControlArea.Controls.Add(this.htbEmail);
            this.pnlControlArea.Controls.Add(this.labelPassword);
            this.pnlControlArea.Controls.Add(this.labelUsername);
            this.pnlControlArea.Controls.Add(this.txtPassword);
            this.pnlControlArea.Controls.Add(this.lnkForgotPassword);
            this.pnlControlArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControlArea.Location = new System.Drawing.Point(0, 71);
            this.pnlControlArea.Name = "pnlControlArea";
            this.pnlControlArea.Size = new System.Drawing.Size(285, 151);
            this.pnlControlArea.TabIndex = 1;
            this.pnlControlArea.Paint += new System.Windows.Forms.PaintEventHandler(this.Panels_Paint);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(19, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(260, 46);
            this.lblInfo.TabIndex = 6;
            this.lblInfo.Text = "Os dados de email e senha para acessar o programa devem coincidir com os cadastra" +
                "dos na ANVISA.";
            // 
            // msgControl
            // 
            this.msgControl.BackColor = System.Drawing.Color.Transparent;
            this.msgControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.msgControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msgControl.Location = new System.Drawing.Point(0, 125);
            this.msgControl.Message = "";
            this.msgControl.MsgImage = global::WinApp.Properties.Resources.exclamation_16;
            this.msgControl.Name = "msgControl";
            this.msgControl.Size = new System.Drawing.Size(285, 26);
            this.msgControl.TabIndex = 2;
            this.msgControl.Visible = false;
            // 
            // htbEmail
            // 
            this.htbEmail.Blocked = false;
            this.htbEmail.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbEmail.IsDigits = false;
            this.htbEmail.IsDropDown = false;
            this.htbEmail.Location = new System.Drawing.Point(56, 58);
            this.htbEmail.MaxTextLength = 2147483647;
            this.htbEmail.Name = "htbEmail";
            this.htbEmail.SelectedItem = null;
            this.htbEmail.ShowPopDown = true;
            this.htbEmail.Size = new System.Drawing.Size(222, 21);
            this.htbEmail.TabIndex = 0;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(19, 89);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(37, 13);
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = "Senha";
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(19, 61);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(31, 13);
            this.labelUsername.TabIndex = 2;
            this.labelUsername.Text = "Email";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(56, 86);
            this.txtPassword.MaxLength = 20;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(222, 21);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Enter += new System.EventHandler(this.txtPassword_Enter);
            // 
            // lnkForgotPassword
            // 
            this.lnkForgotPassword.AutoSize = true;
            this.lnkForgotPassword.Location = new System.Drawing.Point(53, 110);
            this.lnkForgotPassword.Name = "lnkForgotPassword";
            this.lnkForgotPassword.Size = new System.Drawing.Size(119, 13);
            this.lnkForgotPassword.TabIndex = 5;
            this.lnkForgotPassword.TabStop = true;
            this.lnkForgotPassword.Text = "Esqueci a minha senha!";
            this.lnkForgotPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkForgotPassword_LinkClicked);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btCancel);
            this.pnlButtons.Controls.Add(this.btOK);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 222);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(285, 38);
            this.pnlButtons.TabIndex = 2;
            this.pnlButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.Panels_Paint);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(205, 6);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "&Cancelar";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(124, 6);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            // 
            // DlgLogin
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(285, 260);
            this.Controls.Add(this.pnlControlArea);
            this.Controls.Add(this.pnlInfo);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.Load += new System.EventHandler(this.DlgLogin_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgLogin_FormClosing);
            this.pnlInfo.ResumeLayout(false);
            this.pnlControlArea.ResumeLayout(false);
            this.pnlControlArea.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
