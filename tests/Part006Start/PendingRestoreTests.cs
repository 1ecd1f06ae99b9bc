using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using WinApp.Backup;
using WinApp.IdleProcesses;
using Xunit;

namespace Tests.Part006Start
{
    public class PendingRestoreTests
    {
        /// <summary>
        /// A backup that the program's "back up now" made (Manutenção › Configurações de Backup,
        /// BackupIdleProcess.DoBackupNow, run in the program's folder) and that is marked for
        /// restore is carried out by the next start, before it opens the database: a copy of the
        /// program, started in this test's home, gets the database of the backup in place of the
        /// data changed since.
        /// </summary>
        [Fact]
        public void APendingBackupReplacesTheDatabaseAtStart()
        {
            string work = Path.Combine(Path.GetTempPath(), "restore_" + Guid.NewGuid().ToString("N"));
            string program = CopyProgram(work);
            string database = Path.Combine(program, "PSICOTROPICOS2.FDB");
            byte[] saved = File.ReadAllBytes(database);
            string archive = Path.Combine(work, "Backup.ibk");
            AppDomain domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = program + Path.DirectorySeparatorChar });
            try
            {
                domain.SetData("archive", archive);
                domain.DoCallBack(BackUpNow);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            File.WriteAllText(database, "dados alterados depois do backup");
            // The values Restore(archive) stores, written straight to the key: the provider's
            // properties would first build BackupIdleProcess here, in the runner's folder.
            RegistryKey key = WinApp.RegistryData.AppRegistry.Instance.UserKey
                .CreateSubKey("Backup").CreateSubKey("CopyBackup").CreateSubKey("SimpleBackupCopy");
            try
            {
                key.SetValue("FileToRestore", archive);
                key.SetValue("RestoreOnNextExecution", true.ToString());
                key.Flush();
                ProcessStartInfo info = new ProcessStartInfo("mono", "WinApp.exe");
                info.WorkingDirectory = program;
                info.UseShellExecute = false;
                using (Process start = Process.Start(info))
                {
                    // The restore ends in a message nobody answers here: the files tell.
                    for (int i = 0; i < 240 && !start.HasExited && !Restored(database, saved); i++)
                        Thread.Sleep(250);
                    if (!start.HasExited)
                        start.Kill();
                }
                Assert.True(Restored(database, saved));
            }
            finally
            {
                key.SetValue("RestoreOnNextExecution", false.ToString());
                key.SetValue("FileToRestore", string.Empty);
                key.Flush();
                Directory.Delete(work, true);
            }
        }

        /// <summary>A copy of the built program in work/program, with this assembly, which the domains there load.</summary>
        private static string CopyProgram(string work)
        {
            string program = Path.Combine(work, "program");
            Directory.CreateDirectory(program);
            foreach (string file in Directory.GetFiles(Path.Combine(StartTests.Root(), "WinApp", "bin", "Debug", "net48")))
                File.Copy(file, Path.Combine(program, Path.GetFileName(file)));
            File.Copy(typeof(PendingRestoreTests).Assembly.Location, Path.Combine(program, "Tests.dll"));
            return program;
        }

        /// <summary>
        /// The program's idle backup pass (run in the program's folder) takes the periodic copy
        /// at start and records it at the latest time of its schedule (every 3 hours from 0:00),
        /// so the next copy waits its interval and not only until 3:00.
        /// </summary>
        [Fact]
        public void ThePeriodicBackupRecordsTheLatestTimeOfItsSchedule()
        {
            string work = Path.Combine(Path.GetTempPath(), "periodic_" + Guid.NewGuid().ToString("N"));
            AppDomain domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = CopyProgram(work) + Path.DirectorySeparatorChar });
            try
            {
                domain.DoCallBack(IdlePass);
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(work, true);
            }
            DateTime last = new DateTime(Convert.ToInt64(WinApp.RegistryData.AppRegistry.Instance.UserKey.CreateSubKey("Backup")
                .CreateSubKey("CopyBackup").CreateSubKey(PeriodicBackupProvider.PROVIDER_NAME).GetValue("LastExecution")));
            Assert.InRange(DateTime.Now - last, TimeSpan.Zero, TimeSpan.FromHours(3));
        }

        private static void IdlePass()
        {
            BackupIdleProcess.Instance.DoProcess();
        }

        /// <summary>What the dialog's "Fazer Backup Agora" calls, into the archive named in the domain's data.</summary>
        private static void BackUpNow()
        {
            string archive = (string)AppDomain.CurrentDomain.GetData("archive");
            BackupIdleProcess.Instance.DoBackupNow(SimpleBackupCopyProvider.PROVIDER_NAME, "filename=\"" + archive + "\"");
        }

        private static bool Restored(string database, byte[] saved)
        {
            try { return Convert.ToBase64String(File.ReadAllBytes(database)) == Convert.ToBase64String(saved); }
            catch (IOException) { return false; }
        }
    }
}
