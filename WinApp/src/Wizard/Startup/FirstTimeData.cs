/*
 * Holds the data gathered by an initial-setup wizard and loads the enterprise list for a login in
 * the background. ShowWizard opens a modal wizard whose welcome page receives this object, so the
 * pages read and write the same Email, Password, CPF and other settings. StartImportEnterprises
 * stores a success and an error callback and starts a BackgroundWorker. Its DoWork validates the
 * credentials, then asks the web service for enterprises, returning either the array or the caught
 * exception as the result. RunWorkerCompleted then sends that result to the matching callback.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;
using Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc;
using System.ComponentModel;

namespace WinApp.Wizard.Startup
{
    public class FirstTimeData
    {
        /// <summary>
        /// OperationMode's setter stores any int; nothing in this class checks it against these
        /// three constants.
        /// </summary>
        public const int OM_DRUGS_AND_CHEMISTRIES = 0;
        public const int OM_DRUGS_ONLY = 1;
        public const int OM_CHEMISTRIES_ONLY = 2;
        private string mstrEmail = string.Empty;
        private string mstrPassword = string.Empty;
        private string mstrCPF = string.Empty;
        private bool mblnUseLogin;
        private int mintOperationMode;
        private BackgroundWorker mobjAsyncImportDataProcess;
        /// <summary>
        /// Null until an import succeeds; it is replaced on each successful import and left as it
        /// was when an import fails.
        /// </summary>
        private WinApp.Anvisa.WebAnvisa.EnterpriseStruct[] mobjEnterprises;
        private WinApp.Anvisa.WebAnvisa.EnterpriseStruct mobjSelectedEnterprise;
        /// <summary>
        /// Set only while the error callback runs and reset to null right after it, so a handler
        /// must read LastException during that call.
        /// </summary>
        private Exception mobjLastException;
        private EventHandler mobjImportEnterpriseCallback;
        private EventHandler mobjImportEnterpriseErrorCallback;

        public FirstTimeData()
        {
            mobjAsyncImportDataProcess = new BackgroundWorker();
            mobjAsyncImportDataProcess.DoWork += new DoWorkEventHandler(mobjAsyncImportDataProcess_DoWork);
            mobjAsyncImportDataProcess.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mobjAsyncImportDataProcess_RunWorkerCompleted);
        }

        public string Email
        {
            get { return mstrEmail; }
            set { mstrEmail = value; }
        }

        public string Password
        {
            get { return mstrPassword; }
            set { mstrPassword = value; }
        }

        public string CPF
        {
            get { return mstrCPF; }
            set { mstrCPF = value; }
        }

        public bool UseLogin
        {
            get { return mblnUseLogin; }
            set { mblnUseLogin = value; }
        }

        public WinApp.Anvisa.WebAnvisa.EnterpriseStruct SelectedEnterprise
        {
            get { return mobjSelectedEnterprise; }
            set { mobjSelectedEnterprise = value; }
        }

        public WinApp.Anvisa.WebAnvisa.EnterpriseStruct[] Enterprises
        {
            get { return mobjEnterprises; }
        }

        public Exception LastException
        {
            get { return mobjLastException; }
            set { mobjLastException = value; }
        }

        public int OperationMode
        {
            get { return mintOperationMode; }
            set { mintOperationMode = value; }
        }

        private bool CheckLogin(string email, string password)
        {
            sngpc o = new sngpc();
            string strResult = o.ValidarUsuario(email, password);
            // Case-insensitive substring test: any reply that contains "ok", such as "OK" or
            // "token ok", counts as valid. A null reply throws here, and DoWork catches that and
            // reports it as an error.
            if (strResult.ToLower().IndexOf("ok") == -1)
            {
                return false;
            }
            return true;
        }

        private void mobjAsyncImportDataProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions are caught and returned as the result instead of reaching e.Error, so the
            // completed handler has to tell them apart by type.
            try
            {
                if (!CheckLogin(mstrEmail, mstrPassword))
                {
                    throw new Exception("As informações de Email, Senha ou CPF estão inválidas.");
                }

                WinApp.Anvisa.WebAnvisa anvisaWebService = new WinApp.Anvisa.WebAnvisa();
                WinApp.Anvisa.WebAnvisa.EnterpriseStruct[] enterprises = anvisaWebService.GetEnterprises(mstrEmail, mstrPassword);
                e.Result = enterprises;
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }

        private void mobjAsyncImportDataProcess_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A null result is not an Exception, so it takes the success path and leaves
            // Enterprises null.
            if (e.Result is Exception)
            {
                mobjLastException = (Exception)e.Result;

                if (mobjImportEnterpriseErrorCallback != null)
                {
                    mobjImportEnterpriseErrorCallback(this, EventArgs.Empty);
                }

                mobjLastException = null;
                return;
            }

            mobjEnterprises = (WinApp.Anvisa.WebAnvisa.EnterpriseStruct[])e.Result;

            if (mobjImportEnterpriseCallback != null)
            {
                mobjImportEnterpriseCallback(this, EventArgs.Empty);
            }
        }

        public void StartImportEnterprises(EventHandler onDoneHandler, EventHandler onExceptionHandler)
        {
            mobjImportEnterpriseCallback = onDoneHandler;
            mobjImportEnterpriseErrorCallback = onExceptionHandler;

            // A single worker serves every import: calling this again before the previous run
            // finishes makes RunWorkerAsync throw InvalidOperationException, after the callbacks
            // above have already been overwritten.
            mobjAsyncImportDataProcess.RunWorkerAsync();
        }

        public DialogResult ShowWizard()
        {
            // The using block disposes the form once the modal dialog closes.
            using (DlgSimpleWizard wizardForm = new DlgSimpleWizard())
            {
                wizardForm.Text = "Assistente de Cadastro Inicial";

                WelcomePage pageWelcome = new WelcomePage();
                pageWelcome.FirstTimeData = this;
                wizardForm.ShowPage(pageWelcome, false);

                return wizardForm.ShowDialog();
            }
        }

        public static void OpenContactsPage()
        {
            // Este método abre a página que mostra as informações de contato.
            try
            {
                // Tries iexplore first; if that launch throws, the page goes to the system default
                // handler, and a second failure is ignored.
                System.Diagnostics.Process.Start("iexplore", "http://www.contact-site.example/Contatos.aspx");
            }
            catch
            {
                try
                {
                    System.Diagnostics.Process.Start("http://www.contact-site.example/Contatos.aspx");
                }
                catch
                {
                }
            }
        }
    }
}
