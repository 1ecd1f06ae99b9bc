/*
 * Runs one step of a first-time setup wizard that collects a CPF, an email, a password typed twice
 * and a login checkbox. UpdateData fills the controls from the shared FirstTimeData and enables
 * Forward only while all four text boxes hold text. Forward checks that the passwords match,
 * writes the values back, starts the enterprise import with a success and an error callback, and
 * shows a wait page. Success opens a new EnterpriseSelectionPage, failure turns the same wait page
 * into an error screen, and Prior returns to a new WelcomePage.
 */
#region Using Libraries
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalnoZa;
using Caldazo.Psicotropicos.Wizard;
#endregion
namespace WinApp.Wizard.Startup
{
    /// <summary>
    /// Uses the inherited Context to switch pages and set buttons, and hands the inherited
    /// FirstTimeData to every page it opens, so all steps share one data object.
    /// </summary>
    public class LoginPage : FirstTimeBasePage
    {
        #region Class Variables
        /// <summary>
        /// One wait page per LoginPage, reused by every Forward call and by the error callback, so
        /// both write to the same instance.
        /// </summary>
        private WaitPage mobjWaitPage = new WaitPage();
        private System.ComponentModel.IContainer components;
        private HyperTextBox htbEmail;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private HyperTextBox htbConfirmPassword;
        private HyperTextBox htbPassword;
        private System.Windows.Forms.Label label4;
        private HyperTextBox htbCPF;
        private CheckBox chkUseLogin;
        private Label label5;
        #endregion
        #region Class Code
        #region Class Initialization
        public LoginPage()
        {
            InitializeComponent();
        }
        #endregion
        #region Form Events
        /// <summary>
        /// Wired to Load but empty; the controls are filled in UpdateData instead.
        /// </summary>
        private void LoginPage_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Forward is enabled only when each of the four text boxes has at least one character, and
        /// the checkbox plays no part. For example, with CPF empty and the other three filled, the
        /// result is false.
        /// </summary>
        private void UpdateWizardButtons()
        {
            bool lblnValue = false;

            // The first assignment replaces the initial false, and each &= after it can only turn
            // the result to false, so one empty box disables Forward.
            lblnValue = htbConfirmPassword.TextLength > 0;
            lblnValue &= htbPassword.TextLength > 0;
            lblnValue &= htbCPF.TextLength > 0;
            lblnValue &= htbEmail.TextLength > 0;

            Context.HasForward = lblnValue;
        }

        private bool ValidateFields()
        {
            // This is an exact string comparison, so case and spaces count. On a mismatch, focus
            // goes to the first password box.
            if (htbConfirmPassword.Text != htbPassword.Text)
            {
                // The warning is owned by this page and captioned with the product name, and the
                // typed input stays in the boxes.
                MessageBox.Show(
                    this
                    , "O campo Senha e Confirmação de Senha precisam ter valores identicos."
                    , Application.ProductName
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Warning);
                htbPassword.Focus();
                return false;
            }
            return true;
        }
        #endregion

        #region Wizard Page Implementation
        /// <summary>
        /// Values stored in FirstTimeData replace whatever the boxes held before.
        /// </summary>
        public override void UpdateData(bool isPrior)
        {
            htbCPF.Text = FirstTimeData.CPF;
            htbEmail.Text = FirstTimeData.Email;
            // Both password boxes are filled from the one stored value, so they start equal when
            // the page is revisited.
            htbConfirmPassword.Text = htbPassword.Text = FirstTimeData.Password;
            chkUseLogin.Checked = FirstTimeData.UseLogin;

            // Buttons are set first and HasForward is worked out afterwards from the values just
            // loaded, so a page revisited with complete data opens with Forward already enabled.
            Context.SetControlButtons(ControlButtons.Forward | ControlButtons.Prior);

            UpdateWizardButtons();
        }

        public override void Forward()
        {
            // On a password mismatch nothing is written to FirstTimeData and no import starts, so
            // the user stays on this page.
            if (!ValidateFields())
            {
                return;
            }
            FirstTimeData.Email = htbEmail.Text;
            FirstTimeData.Password = htbPassword.Text;
            FirstTimeData.CPF = htbCPF.Text;
            FirstTimeData.UseLogin = chkUseLogin.Checked;

            // The entered values are copied into FirstTimeData first, so the import that starts
            // here works with what the user typed. The callbacks then replace or update the wait
            // page shown below.
            FirstTimeData.StartImportEnterprises(new EventHandler(ImportEnterprisesCallback), new EventHandler(ExceptionCallback));

            mobjWaitPage.Message = "Recuperando dados da ANVISA.\r\nPor favor, aguarde...";
            mobjWaitPage.FirstTimeData = FirstTimeData;
            mobjWaitPage.ImageType = WaitPage.ImageTypes.Transfering;
            // LastPage gives the wait page a reference back to this login page.
            mobjWaitPage.LastPage = this;
            // The wait page stays up until one of the two callbacks runs.
            Context.ShowPage(mobjWaitPage, false);
        }

        #region Exception Callback
        /// <summary>
        /// exception callback
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void ExceptionCallback(object sender, EventArgs e)
        {
            // This reuses the wait page already on screen: the message and image switch to the
            // error state, and LastException's message is shown to the user.
            mobjWaitPage.Message = "Erro ao tentar recuperar dados da ANVISA.\r\n(" + FirstTimeData.LastException.Message + ")";
            mobjWaitPage.FirstTimeData = FirstTimeData;
            mobjWaitPage.ImageType = WaitPage.ImageTypes.Error;
            // Forward and Prior are enabled again so the user can retry or step back after a
            // failed import.
            Context.SetControlButtons(ControlButtons.Forward | ControlButtons.Prior);
        }
        #endregion

        #region Import Enterprises Callback
        /// <summary>
        /// import enterprises callback
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void ImportEnterprisesCallback(object sender, EventArgs e)
        {
            // A new selection page is built on every successful import and gets the shared
            // FirstTimeData.
            EnterpriseSelectionPage lobjNewPage = new EnterpriseSelectionPage();
            lobjNewPage.FirstTimeData = FirstTimeData;
            Context.ShowPage(lobjNewPage, false);
        }
        #endregion

        /// <summary>
        /// A fresh WelcomePage is created each time and given the same FirstTimeData, so stored
        /// values carry over. Of this page's ShowPage calls, only this one passes true.
        /// </summary>
        public override void Prior()
        {
            WelcomePage lobjNewPage = new WelcomePage();
            lobjNewPage.FirstTimeData = FirstTimeData;
            Context.ShowPage(lobjNewPage, true);
        }

        /// <summary>
        /// Cancel is overridden with no body, so this page takes no action of its own on cancel.
        /// </summary>
        public override void Cancel()
        {
        }
        #endregion

        /// <summary>
        /// This handler is wired to the four text boxes only. Toggling the checkbox does not
        /// refresh the buttons.
        /// </summary>
        private void Fields_TextChanged(object sender, EventArgs e)
        {
            UpdateWizardButtons();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Tab order runs CPF, email, password, confirm password, then the checkbox. Both password
        /// boxes hide their text, the CPF box uses the mask 000,000,000-00, and only the four text
        /// boxes are wired to Fields_TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.htbConfirmPassword = new TalnoZa.HyperTextBox();
            this.htbPassword = new TalnoZa.HyperTextBox();
            this.htbEmail = new TalnoZa.HyperTextBox();
            this.htbCPF = new TalnoZa.HyperTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkUseLogin = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlUserArea.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.label5);
            this.pnlUserArea.Controls.Add(this.chkUseLogin);
            this.pnlUserArea.Controls.Add(this.label4);
            this.pnlUserArea.Controls.Add(this.label3);
            this.pnlUserArea.Controls.Add(this.label2);
            this.pnlUserArea.Controls.Add(this.label1);
            this.pnlUserArea.Controls.Add(this.htbCPF);
            this.pnlUserArea.Controls.Add(this.htbConfirmPassword);
            this.pnlUserArea.Controls.Add(this.htbPassword);
            this.pnlUserArea.Controls.Add(this.htbEmail);
            // 
            // lblDescription
            // 
            this.lblDescription.Text = "Neste passo são definidos os dados necessários de acesso a ANVISA.";
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(102, 13);
            this.lblTitle.Text = "Senha de Acesso";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Email:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 107);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Senha:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 134);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Confirmar Senha:";
            // 
            // htbConfirmPassword
            // 
            this.htbConfirmPassword.Blocked = false;
            this.htbConfirmPassword.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbConfirmPassword.IsDigits = false;
            this.htbConfirmPassword.IsDropDown = false;
            this.htbConfirmPassword.Location = new System.Drawing.Point(107, 131);
            this.htbConfirmPassword.MaxTextLength = 2147483647;
            this.htbConfirmPassword.Name = "htbConfirmPassword";
            this.htbConfirmPassword.SelectedItem = null;
            this.htbConfirmPassword.ShowPopDown = false;
            this.htbConfirmPassword.Size = new System.Drawing.Size(154, 21);
            this.htbConfirmPassword.TabIndex = 3;
            this.htbConfirmPassword.UseSystemPasswordChar = true;
            this.htbConfirmPassword.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // htbPassword
            // 
            this.htbPassword.Blocked = false;
            this.htbPassword.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbPassword.IsDigits = false;
            this.htbPassword.IsDropDown = false;
            this.htbPassword.Location = new System.Drawing.Point(107, 104);
            this.htbPassword.MaxTextLength = 2147483647;
            this.htbPassword.Name = "htbPassword";
            this.htbPassword.SelectedItem = null;
            this.htbPassword.ShowPopDown = false;
            this.htbPassword.Size = new System.Drawing.Size(154, 21);
            this.htbPassword.TabIndex = 2;
            this.htbPassword.UseSystemPasswordChar = true;
            this.htbPassword.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // htbEmail
            // 
            this.htbEmail.Blocked = false;
            this.htbEmail.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbEmail.IsDigits = false;
            this.htbEmail.IsDropDown = false;
            this.htbEmail.Location = new System.Drawing.Point(107, 77);
            this.htbEmail.MaxTextLength = 2147483647;
            this.htbEmail.Name = "htbEmail";
            this.htbEmail.SelectedItem = null;
            this.htbEmail.ShowPopDown = false;
            this.htbEmail.Size = new System.Drawing.Size(154, 21);
            this.htbEmail.TabIndex = 1;
            this.htbEmail.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // htbCPF
            // 
            this.htbCPF.Blocked = false;
            this.htbCPF.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
            this.htbCPF.IsDigits = false;
            this.htbCPF.IsDropDown = false;
            this.htbCPF.Location = new System.Drawing.Point(107, 50);
            this.htbCPF.Mask = "000,000,000-00";
            this.htbCPF.MaxTextLength = 2147483647;
            this.htbCPF.Name = "htbCPF";
            this.htbCPF.SelectedItem = null;
            this.htbCPF.ShowPopDown = false;
            this.htbCPF.Size = new System.Drawing.Size(154, 21);
            this.htbCPF.TabIndex = 0;
            this.htbCPF.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "CPF:";
            // 
            // chkUseLogin
            // 
            this.chkUseLogin.AutoSize = true;
            this.chkUseLogin.Location = new System.Drawing.Point(13, 159);
            this.chkUseLogin.Name = "chkUseLogin";
            this.chkUseLogin.Size = new System.Drawing.Size(378, 17);
            this.chkUseLogin.TabIndex = 4;
            this.chkUseLogin.Text = "Utilizar este email e senha para acessar o programa Psicotrópicos SNGPC.";
            this.chkUseLogin.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(429, 37);
            this.label5.TabIndex = 4;
            this.label5.Text = "Digite nos campos abaixo os dados do responsável técnico e os dados necessários p" +
                "ara acesso ao site do SNGPC da ANVISA.";
            // 
            // LoginPage
            // 
            this.Name = "LoginPage";
            this.Load += new System.EventHandler(this.LoginPage_Load);
            this.pnlUserArea.ResumeLayout(false);
            this.pnlUserArea.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        #region Dispose Function
        /// <summary>
        /// dispose form
        /// </summary>
        /// <param name="disposing">dispose state</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never creates components, so it can still be null here.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base page is disposed whether or not disposing is true.
            base.Dispose(disposing);
        }
        #endregion
    }
}
