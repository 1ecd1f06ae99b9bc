using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace WinApp.Update
{
    /// <summary>
    /// Manutenção › Verificar Atualizações (Program.VerifyUpdate): asks the update service for the
    /// last version; when it is newer than this one, fetches its package and hands it to the update
    /// client (updateclient.exe PACOTE PASTA [arquivos ignorados...]), which installs it into the
    /// application folder. True when the update client was started, so the caller closes.
    /// </summary>
    public static class UpdateVerifier
    {
        private const string UPDATE_CLIENT_EXE_NAME = "updateclient.exe";

        public static bool VerifyUpdate()
        {
            string appNamespace = typeof(UpdateVerifier).Assembly.GetName().Name;
            Version currentVersion = typeof(UpdateVerifier).Assembly.GetName().Version;
            string infoKey = currentVersion.ToString();

            try
            {
                Updater updater = new Updater();
                string lastVersion = updater.GetLastVersion(appNamespace, infoKey);

                if (string.IsNullOrEmpty(lastVersion) || new Version(lastVersion) <= currentVersion)
                {
                    MessageBox.Show(string.Format("Não há atualizações disponíveis. A versão {0} é a mais recente.", infoKey),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // An unconditional update is installed without asking.
                if (!updater.HaveUnconditionalUpdate(appNamespace, infoKey) &&
                    MessageBox.Show(string.Format("Existe uma nova versão do programa ({0}).\r\nDeseja atualizar agora? O programa será fechado.", lastVersion),
                        Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }

                string[] ignoreList = updater.GetIgnoreList(appNamespace, infoKey);

                // The package lies beside the service, under packages/<appNamespace>/<version>.zip.
                Uri packageUri = new Uri(new Uri(updater.Url), "/packages/" + appNamespace + "/" + lastVersion + ".zip");
                string packageFile = Path.Combine(Path.GetTempPath(), appNamespace + "_" + lastVersion + ".zip");
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(packageUri, packageFile);
                }

                StringBuilder arguments = new StringBuilder();
                arguments.AppendFormat("\"{0}\" \"{1}\"", packageFile, AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'));
                foreach (string ignoreFile in ignoreList)
                {
                    arguments.AppendFormat(" \"{0}\"", ignoreFile);
                }

                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UPDATE_CLIENT_EXE_NAME), arguments.ToString());
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Não foi possível verificar as atualizações. A mensagem de sistema é '" + exc.Message + "'.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
