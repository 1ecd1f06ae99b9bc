/*
 * Opens the Manutenção and Ajuda dialogs, fills their controls and clicks their buttons as a user
 * would. MakerSupport.BoxCloser gathers the text of the message boxes that appear into Texts,
 * which the assertions read. Settings are redirected with MakerSupport.SetSetting, and the mail
 * folder and port come from environment variables. The backup tests work with PSICOTROPICOS2.FDB
 * in the test base folder and with temporary backup folders that they delete at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using WinApp.Backup;
using Xunit;

namespace Tests.Part006
{
    /// <summary>
    /// The dialogs of the menus Manutenção and Ajuda, driven through their
    /// controls as the user would, against the stand-ins.
    /// </summary>
    public class MaintenanceDialogTests
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            // Find searches nested controls by name. Single throws when the name matches no
            // control or more than one, so a renamed control fails the test here.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>The database file the backup copies (the program's spelling of its path).</summary>
        private static string DatabaseFile()
        {
            // The path is joined by plain concatenation, as the program spells it. When the file
            // is missing, a short text is written so the backup has something to copy.
            string file = AppDomain.CurrentDomain.BaseDirectory + "PSICOTROPICOS2.FDB";
            if (!File.Exists(file))
                File.WriteAllText(file, "banco de dados");
            return file;
        }

        [Fact]
        public void BackupNowIntoAFolderAndRestoreAtTheNextStart()
        {
            // The bytes are read before the backup so that, after the restore, the file can be
            // compared with them.
            byte[] database = File.ReadAllBytes(DatabaseFile());
            string folder = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            using (WinApp.Backup.GUI.DlgBackupConfiguration dlg = new WinApp.Backup.GUI.DlgBackupConfiguration())
            {
                dlg.Show();
                Find<TextBox>(dlg, "txtBackupDir").Text = folder;
                // One click is expected to write exactly one .ibk file into the chosen folder;
                // Single fails on none or several.
                Find<Button>(dlg, "btnBackupNow").PerformClick();
                string backup = Directory.GetFiles(folder, "*.ibk").Single();
                // The zip holds the database under its own name (a test's base folder has no
                // trailing separator, so there the name starts with the folder's).
                string entry = Path.GetFileName(DatabaseFile());
                using (ZipFile zip = new ZipFile(backup))
                    Assert.Equal(entry, zip.Cast<ZipEntry>().Single().Name);

                ListBox list = Find<ListBox>(dlg, "lstBackups");
                // The list's items are the backup file paths, so the item is selected by the path
                // string.
                list.SelectedItem = backup;
                Find<Button>(dlg, "btnRestore").PerformClick();
                // Restore only marks the backup for the next start. OK then saves the folder and
                // that flag, which the next lines check.
                Find<Button>(dlg, "btnOk").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(folder, SimpleBackupCopyProvider.Instance.Properties.BackupDir);
                Assert.True(SimpleBackupCopyProvider.Instance.Properties.RestoreOnNextExecution);

                // The next start: the provider's initialisation puts the backup's files in place.
                string restored = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, entry);
                // Overwriting the file with different text makes the restore visible: the
                // comparison passes only if the backup's bytes were put back.
                File.WriteAllText(restored, "alterado depois do backup");
                // Initialize stands for the next program start. It is expected to copy the
                // backup's files in place, clear RestoreOnNextExecution and report success in a
                // message box.
                Assert.True(SimpleBackupCopyProvider.Instance.Initialize());
                Assert.Equal(database, File.ReadAllBytes(restored));
                Assert.False(SimpleBackupCopyProvider.Instance.Properties.RestoreOnNextExecution);
                Assert.Contains("restaurado com sucesso", boxes.Texts.ToString());
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DamagedBackupIsNotScheduledForRestore()
        {
            string folder = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string damaged = Path.Combine(folder, "Backup_danificado.ibk");
            File.WriteAllText(damaged, "não é um zip");
            // The flag is cleared first, so a true value left by another test cannot make this
            // test fail for the wrong reason.
            SimpleBackupCopyProvider.Instance.Properties.RestoreOnNextExecution = false;
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            using (WinApp.Backup.GUI.DlgBackupConfiguration dlg = new WinApp.Backup.GUI.DlgBackupConfiguration())
            {
                dlg.Show();
                Find<TextBox>(dlg, "txtBackupDir").Text = folder;
                Find<Button>(dlg, "btnBackupNow").Focus();
                Find<ListBox>(dlg, "lstBackups").SelectedItem = damaged;
                Find<Button>(dlg, "btnRestore").PerformClick();
                Assert.Contains("não é um backup válido", boxes.Texts.ToString());
            }
            Assert.False(SimpleBackupCopyProvider.Instance.Properties.RestoreOnNextExecution);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PeriodicBackupKeepsFiveCopiesPerWeekday()
        {
            string source = DatabaseFile();
            string[] days = { "Domingo", "Segunda", "Terca", "Quarta", "Quinta", "Sexta", "Sabado" };
            // The weekday folder takes its Portuguese name from DayOfWeek, which counts from
            // Sunday as 0, so on a Wednesday it is "Quarta".
            string dayDir = AppDomain.CurrentDomain.BaseDirectory + "Backups\\" + days[(int)DateTime.Now.DayOfWeek];
            Directory.CreateDirectory(dayDir);
            foreach (string old in Directory.GetFiles(dayDir, "*.ibk"))
                File.Delete(old);
            // Six old empty copies plus the one the backup writes make seven. The check expects
            // them cut back to MAX_BACKUP_FILES, with the new copy among those kept.
            for (int i = 0; i < 6; i++)
                File.WriteAllText(Path.Combine(dayDir, "Backup_antigo_" + i + ".ibk"), "");

            Assert.True(new PeriodicBackupProvider().Backup(new[] { source }));

            string[] kept = Directory.GetFiles(dayDir, "*.ibk");
            Assert.Equal(PeriodicBackupProvider.MAX_BACKUP_FILES, kept.Length);
            Assert.Single(kept, f => !Path.GetFileName(f).StartsWith("Backup_antigo_"));
        }

        [Fact]
        public void ProxyCheckPassesDirectAndReportsABadProxy()
        {
            // The verification address points at the maker service's root, so the direct check
            // without a proxy is expected to succeed.
            MakerSupport.SetSetting(typeof(UpdateClient.Proxy.ProxyConfig).Assembly, "UpdateClient.Properties.Settings", "VerifyConnectionUrl", MakerSupport.Url("/"));
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            using (WinApp.DlgProxyConfig dlg = new WinApp.DlgProxyConfig())
            {
                dlg.Show();
                // The dialog is expected to have exactly one check box and one text box. The test
                // button is picked by "Testar" in its caption.
                CheckBox usingProxy = dlg.Controls.OfType<CheckBox>().Single();
                TextBox address = dlg.Controls.OfType<TextBox>().Single();
                Button test = dlg.Controls.OfType<Button>().Single(b => b.Text.Contains("Testar"));

                usingProxy.Checked = false;
                test.PerformClick();
                Assert.Contains("sucesso", boxes.Texts.ToString());

                // Mono goes direct to this machine whatever the proxy, so the bad proxy is checked
                // with an address elsewhere (the request stops at the proxy).
                MakerSupport.SetSetting(typeof(UpdateClient.Proxy.ProxyConfig).Assembly, "UpdateClient.Properties.Settings", "VerifyConnectionUrl", "http://maker.invalid/");
                // Texts is emptied so the next assertion sees only the message from the proxy
                // check.
                boxes.Texts.Length = 0;
                usingProxy.Checked = true;
                // Port 1 on the loopback address is expected to refuse the connection, so the
                // check through this proxy fails.
                address.Text = "http://127.0.0.1:1/";
                test.PerformClick();
                Assert.Contains("Não foi possível conectar", boxes.Texts.ToString());
            }
        }

        [Fact]
        public void ProblemReportReachesTheMailWithTheDatabase()
        {
            DatabaseFile();
            // The same file is named here with Path.Combine. Where the base folder has no trailing
            // separator the two spellings differ, and the copy makes both exist.
            string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSICOTROPICOS2.FDB");
            if (!File.Exists(database))
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "PSICOTROPICOS2.FDB", database);
            string mailDir = Environment.GetEnvironmentVariable("PSICO_SMTP_DIR");
            System.Reflection.Assembly lib = typeof(Caldazo.Psicotropicos.Lib.Notification.ProblemNotification).Assembly;
            MakerSupport.SetSetting(lib, "Caldazo.Psicotropicos.Lib.Properties.Settings", "PsicoLib_SupportSmtpHost", "localhost");
            // A Guid in the customer name lets only this run's mail match in the shared mail
            // folder.
            string customer = "Farmacia " + Guid.NewGuid().ToString("N");
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            using (WinApp.Data.SendDatabaseForm form = new WinApp.Data.SendDatabaseForm())
            {
                form.Show();
                // The three text boxes are taken in Controls order as customer name, e-mail
                // address and problem description.
                TextBox[] boxesOnForm = form.Controls.OfType<TextBox>().ToArray();
                boxesOnForm[0].Text = customer;
                boxesOnForm[1].Text = "farmacia@example.com";
                boxesOnForm[2].Text = "A tela de vendas fecha sozinha.";
                // With no mail server at the address, the form says so and stays open.
                MakerSupport.SetSetting(lib, "Caldazo.Psicotropicos.Lib.Properties.Settings", "PsicoLib_SupportSmtpPort", 1);
                form.Controls.OfType<Button>().Single(b => b.Text == "&Enviar").PerformClick();
                Assert.Contains("Não foi possível enviar o problema", boxes.Texts.ToString());
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                MakerSupport.SetSetting(lib, "Caldazo.Psicotropicos.Lib.Properties.Settings", "PsicoLib_SupportSmtpPort", int.Parse(Environment.GetEnvironmentVariable("PSICO_SMTP_PORT")));
                form.Controls.OfType<Button>().Single(b => b.Text == "&Enviar").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // The mail may reach the folder after the form has closed, so the folder is polled for
            // a message that names this customer.
            Func<string[]> mails = () => Directory.GetFiles(mailDir).Select(File.ReadAllText).Where(m => m.Contains(customer)).ToArray();
            Assert.True(MakerSupport.PumpUntil(() => mails().Length > 0, 10));
            string mail = mails().Single();
            // The database file's name in the mail shows the database went out with the report.
            Assert.Contains("PSICOTROPICOS2.FDB", mail);
        }

        [Fact]
        public void SystemMessagesListWhatWasShown()
        {
            // The Guid keeps the message unique, so the row found in the message list belongs to
            // this test.
            string text = "Pasta de backup inválida " + Guid.NewGuid().ToString("N");
            using (Form main = new Form())
            using (MakerSupport.BoxCloser boxes = new MakerSupport.BoxCloser())
            {
                main.Show();
                WinApp.Messages.MessageProvider.Instance.ShowMessage(WinApp.Messages.MessageIcon.Error, text);
                // shown on the window's thread: a box left queued would open in a later test
                MakerSupport.PumpUntil(() => boxes.Texts.ToString().Contains(text), 5);
                Assert.Contains(text, boxes.Texts.ToString());
                using (WinApp.Messages.DlgUserMessages dlg = new WinApp.Messages.DlgUserMessages())
                {
                    dlg.Show();
                    // The message just shown is expected as the first row, with the type "Erro" in
                    // the second column and the text in the third.
                    ListViewItem first = Find<ListView>(dlg, "lvwMessages").Items[0];
                    Assert.Equal("Erro", first.SubItems[1].Text);
                    Assert.Equal(text, first.SubItems[2].Text);
                }
            }
        }

        [Fact]
        public void AboutOpens()
        {
            using (WinApp.DlgAbout dlg = new WinApp.DlgAbout())
            {
                dlg.Show();
                Application.DoEvents();
                // The assembly version is expected in the text of one of the dialog's labels.
                Assert.Contains(typeof(WinApp.DlgAbout).Assembly.GetName().Version.ToString(),
                    string.Join(" ", dlg.Controls.OfType<Label>().Select(l => l.Text)));
                // The accept button is expected to close the dialog with DialogResult.OK.
                dlg.AcceptButton.PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
        }
    }
}
