using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Notification;
using WinApp.Data;
using WinApp.IdleProcesses;
using WinApp.Registro.Especializacao;
using WinApp.Security;
using WinApp.Singleton;
using WinApp.Wizard.Startup;

namespace WinApp
{
    static partial class Program
    {
        /// <summary>
        /// Chave da instância única: uma segunda cópia do programa com a mesma chave é recusada.
        /// </summary>
        internal const string INSTANCE_KEY = "Caldazo.Psicotropicos.SNGPC";

        /// <summary>
        /// Ponto de entrada do programa.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // O mutex é solto em Dispose, na mesma thread que o obteve.
                using (new OneProgramInstance(INSTANCE_KEY))
                {
                    try
                    {
                        Start();
                    }
                    finally
                    {
                        // A thread das notificações não é de fundo: sem isto o processo não termina.
                        NotificationSender.Instance.Dispose();
                    }
                }
            }
            catch (OneProgramInstanceException ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// A partida, em ordem: backup pendente, banco de dados, correções dos dados, registro, login e a
        /// janela principal.
        /// </summary>
        internal static void Start()
        {
            OpenData();

            if (!ValidacaoDigita.Instance.ValidacaoAutomatica())
            {
                return;
            }

            if (CurrentDrugstore.Instance.IsLoginUsed && !Login())
            {
                return;
            }

            Application.Run(new FrmMain());
        }

        /// <summary>
        /// Os dados: o backup pendente é restaurado antes de o banco ser aberto; depois as correções
        /// dos dados, e o backup periódico passa a correr com as notificações.
        /// </summary>
        internal static void OpenData()
        {
            // O primeiro acesso restaura um backup marcado para restauração.
            BackupIdleProcess backup = BackupIdleProcess.Instance;

            AllThingsManager.Instance.InitializeDatabase();
            DatabaseUpdates.Run();

            NotificationSender.Instance.RegisterIdleProcess("Backup", backup);
        }

        /// <summary>
        /// Manutenção › Verificar Atualizações: true quando uma atualização vai ser instalada.
        /// </summary>
        public static bool VerifyUpdate()
        {
            return WinApp.Update.UpdateVerifier.VerifyUpdate();
        }

        /// <summary>
        /// Pede o email e a senha cadastrados; false quando o usuário cancela.
        /// </summary>
        internal static bool Login()
        {
            using (DlgLogin dlg = new DlgLogin())
            {
                dlg.LoginProvider = new LoginInfoProvider(CurrentDrugstore.Instance);
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// True quando os dados da farmácia e do responsável estão preenchidos. force: abre sempre o
        /// formulário dos dados; ask: se faltarem dados, pergunta se o usuário quer preenchê-los.
        /// </summary>
        public static bool IsDrugstoreFormFilled(bool force, bool ask)
        {
            if (!force)
            {
                if (CurrentDrugstore.Instance.IsFormFilled)
                {
                    return true;
                }
                if (!ask || MessageBox.Show("Os dados da farmácia e do responsável técnico ainda não foram preenchidos." +
                                            "\r\nDeseja preenchê-los agora?",
                                            Application.ProductName,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }

            FirstTimeData data = new FirstTimeData();
            data.Email = CurrentDrugstore.Instance.EmployeeEmail;
            data.Password = CurrentDrugstore.Instance.EmployeePassword;
            data.CPF = CurrentDrugstore.Instance.EmployeeCPF;
            data.UseLogin = CurrentDrugstore.Instance.IsLoginUsed;
            data.OperationMode = CurrentDrugstore.Instance.Type;
            data.ShowWizard();

            return CurrentDrugstore.Instance.IsFormFilled;
        }
    }
}
