using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using WinApp.Backup;
using Xunit;

namespace Tests.Part006Start
{
    public class PendingRestoreTests
    {
        /// <summary>
        /// A restore scheduled the program's way (SimpleBackupCopyProvider.Restore) is carried out
        /// by the next start, before it opens the database: a copy of the program, started in
        /// this test's home, gets the database of the backup in place of its own.
        /// </summary>
        [Fact]
        public void APendingBackupReplacesTheDatabaseAtStart()
        {
            string root = StartTests.Root();
            string work = Path.Combine(Path.GetTempPath(), "restore_" + Guid.NewGuid().ToString("N"));
            string program = Path.Combine(work, "program");
            Directory.CreateDirectory(program);
            foreach (string file in Directory.GetFiles(Path.Combine(root, "006_WinApp", "bin", "Debug", "net48")))
                File.Copy(file, Path.Combine(program, Path.GetFileName(file)));
            string database = Path.Combine(program, "PSICOTROPICOS2.FDB");
            byte[] marker = Encoding.ASCII.GetBytes("marker database of the backup");
            string saved = Path.Combine(work, "PSICOTROPICOS2.FDB");
            File.WriteAllBytes(saved, marker);
            string archive = Path.Combine(work, "Backup.ibk");
            SimpleBackupCopyProvider.Instance.DoBackupProcess(new[] { saved }, archive);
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
                    for (int i = 0; i < 240 && !start.HasExited && !Restored(database, marker); i++)
                        Thread.Sleep(250);
                    if (!start.HasExited)
                        start.Kill();
                }
                Assert.True(Restored(database, marker));
            }
            finally
            {
                key.SetValue("RestoreOnNextExecution", false.ToString());
                key.SetValue("FileToRestore", string.Empty);
                key.Flush();
                Directory.Delete(work, true);
            }
        }

        private static bool Restored(string database, byte[] marker)
        {
            try { return Convert.ToBase64String(File.ReadAllBytes(database)) == Convert.ToBase64String(marker); }
            catch (IOException) { return false; }
        }
    }
}
