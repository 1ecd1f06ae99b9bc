/*
 * Runs the registered backup providers, both from the idle loop and on demand. The singleton
 * constructor registers a simple copy provider at its stored schedule time and a periodic provider
 * at midnight. Each registration first copies the backup files aside, so they can be put back if
 * the provider's Initialize returns false. On each call, DoProcess runs every provider whose time
 * of day has passed and whose interval has elapsed since its last execution, as stored in the
 * registry, or whose startup backup is still due. Providers always receive copies made in a
 * throwaway folder beside the application.
 */
using System;
using System.IO;

using Caldazo.Psicotropicos.Lib.Notification;

using WinApp.Backup;

namespace WinApp.IdleProcesses
{
    /// <summary>
    /// Backup idle process.
    /// </summary>
    public class BackupIdleProcess : IIdleProcess
    {
        #region Singleton

        /// <summary>
        /// Built during type initialization. The private constructor registers the providers, so
        /// the first use of the class triggers their file copies and Initialize calls.
        /// </summary>
        public static BackupIdleProcess mobjInstance = new BackupIdleProcess();
        
        public static BackupIdleProcess Instance
        {
            get
            {
                return mobjInstance;
            }
        }

        #endregion

        #region Class BackupTemporaryDir

        /// <summary>
        /// A disposable scratch folder, named after the current tick count, under a base directory.
        /// Used in a using block, so Dispose deletes the folder together with everything copied
        /// into it.
        /// </summary>
        public class BackupTemporaryDir : IDisposable
        {
            private string mstrBaseDir;
            private DirectoryInfo mobjTempDirInfo;

            public BackupTemporaryDir(string baseDir)
            {
                if (baseDir == null)
                {
                    throw new ArgumentNullException("baseDir");
                }

                // The base path is normalized to exactly one trailing backslash, so "C:\App\" and
                // "C:\App" give the same prefix.
                mstrBaseDir = baseDir.Trim(' ', '\\') + "\\";
                mobjTempDirInfo = new DirectoryInfo(mstrBaseDir + "_backup_temp_" + DateTime.Now.Ticks.ToString());
                mobjTempDirInfo.Create();

                // This sleep is there because i don't know why, but otherwise i wouldn't be able
                // to copy files into this temp directory.
                System.Threading.Thread.Sleep(500);
            }

            public string BaseDir
            {
                get
                {
                    return mstrBaseDir.Trim(' ', '\\') + "\\";
                }
            }

            public string TempDir
            {
                get
                {
                    return mobjTempDirInfo.FullName.Trim(' ', '\\') + "\\";
                }
            }

            public string[] FileNames
            {
                get
                {
                    System.Collections.Generic.List<string> aFileNames = new System.Collections.Generic.List<string>();
                    
                    // Only files directly inside the folder are listed, as full paths.
                    FileInfo[] aFilesInfo = mobjTempDirInfo.GetFiles();
                    
                    foreach (FileInfo aFileInfo in aFilesInfo)
                    {
                        aFileNames.Add(aFileInfo.FullName);
                    }

                    return aFileNames.ToArray();
                }
            }

            /// <summary>
            /// Returns everything after the last backslash or slash; with neither, LastIndexOfAny
            /// gives -1 and the whole string comes back.
            /// </summary>
            public static string GetFileNameFromFilePath(string filePath)
            {                
                int index = filePath.LastIndexOfAny(new char[] { '\\', '/' });
                String file = filePath.Substring(index + 1);

                return file;
            }

            public void CopyInto(string originFilePath)
            {
                CopyInto(originFilePath, true);
            }

            public void CopyInto(string originFilePath, bool overwrite)
            {
                string filename = GetFileNameFromFilePath(originFilePath);
                // The copy keeps only the source's file name, so a second source with the same
                // name replaces the first when overwrite is true.
                string destFilePath = mobjTempDirInfo.FullName.Trim(' ', '\\') + "\\" + filename;

                if (overwrite && File.Exists(destFilePath))
                {
                    File.Delete(destFilePath);
                }

                // With overwrite false and the target already present, File.Copy throws an
                // IOException.
                File.Copy(originFilePath, destFilePath);
            }

            public void Dispose()
            {
                // The recursive delete removes the folder along with all the copies in it.
                mobjTempDirInfo.Delete(true);
            }
        }

        #endregion

        #region Private Class BackupAssociation

        /// <summary>
        /// Per-provider scheduling state: the time of day after which the provider may run, and
        /// whether its startup backup has run in this process.
        /// </summary>
        private class BackupAssociation
        {
            private IBackupProvider mobjBackup;
            private bool mblnBackupOnStartExecuted;
            private TimeSpan mtsSchedTime = TimeSpan.Zero;

            public BackupAssociation(IBackupProvider backup)
            {
                if (backup == null)
                {
                    throw new ArgumentNullException("backup");
                }

                mobjBackup = backup;
            }

            public TimeSpan SchedTime
            {
                get
                {
                    return mtsSchedTime;
                }
                set
                {
                    mtsSchedTime = value;
                }
            }

            public bool BackupOnStartExecuted
            {
                get
                {
                    return mblnBackupOnStartExecuted;
                }
                set
                {
                    mblnBackupOnStartExecuted = value;
                }
            }

            public IBackupProvider Backup
            {
                get
                {
                    return mobjBackup;
                }
            }
        }

        #endregion

        /// <summary>
        /// Providers keyed by name. AddProvider and DoProcess both lock on this dictionary.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, BackupAssociation> mobjBackups =
            new System.Collections.Generic.Dictionary<string, BackupAssociation>();

        /// <summary>
        /// Matches name=value pairs whose name is letters and digits. The value is double-quoted,
        /// single-quoted, or a bare run up to whitespace or '&gt;', and must be followed by the end
        /// of the input or a ';' after optional spaces. For example, dir="C:\b k"; mode=full yields
        /// dir and mode.
        /// </summary>
        private static System.Text.RegularExpressions.Regex paramRegex =
            new System.Text.RegularExpressions.Regex(
                @"(?<name>[A-Za-z0-9]+)[\s]*\=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))\s*($|\;)",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

        private BackupIdleProcess()
        {
            // The simple copy provider's schedule is read from its registry settings once, here.
            // The periodic provider gets a zero time of day, so it passes the time-of-day check in
            // DoProcess at any time after midnight.
            AddProvider(SimpleBackupCopyProvider.PROVIDER_NAME, SimpleBackupCopyProvider.Instance.Properties.ScheduleTime, SimpleBackupCopyProvider.Instance);

            WinApp.Backup.PeriodicBackupProvider p = new WinApp.Backup.PeriodicBackupProvider();
            AddProvider(WinApp.Backup.PeriodicBackupProvider.PROVIDER_NAME, TimeSpan.FromTicks(0), p);
        }

        #region Properties

        public string[] BackupNames
        {
            get
            {
                System.Collections.Generic.List<string> aBackupNames = new System.Collections.Generic.List<string>();

                foreach (string aBackupName in this.mobjBackups.Keys)
                {
                    aBackupNames.Add(aBackupName);
                }

                return aBackupNames.ToArray();
            }
        }

        /// <summary>
        /// Opens or creates Backup\CopyBackup under the application's user key on every access. The
        /// per-provider LastExecution values live in subkeys of it.
        /// </summary>
        public static Microsoft.Win32.RegistryKey BackupKey
        {
            get
            {
                return RegistryData.AppRegistry.Instance.UserKey
                    .CreateSubKey("Backup").CreateSubKey("CopyBackup");
            }
        }

        #endregion

        #region Private/protected methods

        /// <summary>
        /// The backup files are copied aside before Initialize runs. If Initialize returns false,
        /// those copies are written back over the base directory files, restoring them to their
        /// state before the call. The association is stored afterwards and replaces any earlier one
        /// with the same name.
        /// </summary>
        private void AddProvider(string providerName, TimeSpan schedTime, IBackupProvider backupProvider)
        {
            lock (this.mobjBackups)
            {
                using (BackupTemporaryDir aHelper = new BackupTemporaryDir(AppDomain.CurrentDomain.BaseDirectory))
                {
                    // Copy files into temp directory
                    foreach (string aFilePath in GetBackupFilenames())
                    {
                        aHelper.CopyInto(aFilePath);
                    }
                        
                    // In case the provider has to operate on files base directory...
                    if (!backupProvider.Initialize())
                    {
                        foreach (string tmpFilePath in aHelper.FileNames)
                        {
                            string virtualPath = BackupTemporaryDir.GetFileNameFromFilePath(tmpFilePath);
                            virtualPath = AppDomain.CurrentDomain.BaseDirectory + virtualPath;

                            if (File.Exists(virtualPath))
                                File.Delete(virtualPath);
                            File.Copy(tmpFilePath, virtualPath);
                        }
                    }

                    BackupAssociation aBackupAssociation = new BackupAssociation(backupProvider);
                    aBackupAssociation.SchedTime = schedTime;
                    this.mobjBackups[providerName] = aBackupAssociation;
                }
            }
        }

        /// <summary>
        /// Only one file, in the application base directory, is backed up, and every backup path
        /// copies from this list.
        /// </summary>
        private string[] GetBackupFilenames()
        {
            return new string[] {
                AppDomain.CurrentDomain.BaseDirectory + "PSICOTROPICOS2.FDB"
            };
        }

        private Microsoft.Win32.RegistryKey GetMarkRegistryKey(string mark)
        {
            return BackupIdleProcess.BackupKey.CreateSubKey(mark);
        }

        private void SetLastExecution(string mark, DateTime time)
        {
            Microsoft.Win32.RegistryKey aMarkRegistryKey = GetMarkRegistryKey(mark);
            // The time is stored as a tick count, which GetLastExecution turns back into a
            // DateTime.
            aMarkRegistryKey.SetValue("LastExecution", time.Ticks);
        }

        private DateTime GetLastExecution(string mark)
        {
            Microsoft.Win32.RegistryKey aMarkRegistryKey = GetMarkRegistryKey(mark);
            // With no value stored, the default is DateTime.MinValue, so the first interval check
            // in DoProcess sees a huge gap and passes.
            return new DateTime(
                Convert.ToInt64(aMarkRegistryKey.GetValue(
                "LastExecution", DateTime.MinValue.Ticks)));
        }

        private System.Collections.Specialized.NameValueCollection ExtractParameters(string inputParams)
        {
            System.Collections.Specialized.NameValueCollection aRetVal = new System.Collections.Specialized.NameValueCollection();
            foreach (System.Text.RegularExpressions.Match aMatch in paramRegex.Matches(inputParams))
            {
                // Names are lowercased, and a repeated name keeps its last value because the
                // indexer replaces it. Text that fits no pair is ignored, and null input makes
                // Matches throw.
                string aParamName = aMatch.Groups["name"].Value.ToLower();
                string aParamValue = aMatch.Groups["value"].Value;

                aRetVal[aParamName] = aParamValue;
            }

            return aRetVal;
        }

        #endregion

        #region Public methods
        
        public bool DoBackupNow(string providerName, string parms)
        {
            // An unknown provider name throws instead of returning false. Otherwise the result is
            // whatever the provider's BackupNow reports.
            if (!this.mobjBackups.ContainsKey(providerName))
            {
                throw new InvalidOperationException(string.Format(
                    "O provedor '{0}' não está cadastrado no backup.", providerName));
            }

            using (BackupTemporaryDir aHelper = new BackupTemporaryDir(AppDomain.CurrentDomain.BaseDirectory))
            {
                // Copy files into temp directory
                foreach (string aFilePath in GetBackupFilenames())
                {
                    aHelper.CopyInto(aFilePath);
                }

                // The provider receives the temporary copies, which are deleted when the using
                // block ends, so it must be done with them before BackupNow returns.
                string[] aFileNames = aHelper.FileNames;
                IBackupProvider aBackupProvider = this.mobjBackups[providerName].Backup;
                System.Collections.Specialized.NameValueCollection aParams = ExtractParameters(parms);

                // Do backup...
                bool retVal = aBackupProvider.BackupNow(aFileNames, aParams);

                return retVal;
            }
        }

        public void DoProcess()
        {
            lock (this.mobjBackups)
            {
                foreach (string aBackupName in this.mobjBackups.Keys)
                {
                    BackupAssociation aBackupAssociation = this.mobjBackups[aBackupName];
                    IBackupProvider aBackupProvider = aBackupAssociation.Backup;

                    bool backupOnStartup = false;
                    // The startup backup is due once per process for each provider that asks for
                    // it, whatever its schedule or interval.
                    if (!aBackupAssociation.BackupOnStartExecuted && aBackupProvider.DoBackupAtStartup)
                    {
                        backupOnStartup = true;
                    }

                    // Apart from the startup case, nothing runs until the time of day is strictly
                    // past SchedTime. With a 17:00 schedule, a call at 16:59 does nothing.
                    if (DateTime.Now.TimeOfDay > (aBackupAssociation.SchedTime) || backupOnStartup)
                    {
                        // The last execution is read from the registry per provider name, so the
                        // interval carries over across restarts.
                        DateTime aLastExecution = this.GetLastExecution(aBackupName);

                        // Verifica se chegou a hora de fazer o backup.
                        if ((DateTime.Now - aLastExecution) >= aBackupProvider.Interval ||
                            backupOnStartup)
                        {
                            // Records the last time of the schedule (its time of day plus whole
                            // intervals) not later than now, rather than the real finish time, so
                            // later interval checks line up with the schedule. Example: a 17:00
                            // daily schedule stores 17:00 today for a run at 17:40, and 17:00
                            // yesterday for a startup run at 8:00; every 3 hours from 0:00, a run
                            // at 10:00 stores 9:00.
                            DateTime executionTime = DateTime.Now.Date.Add(aBackupAssociation.SchedTime);
                            executionTime = executionTime.AddTicks((long)Math.Floor((double)(DateTime.Now - executionTime).Ticks / aBackupProvider.Interval.Ticks) * aBackupProvider.Interval.Ticks);

                            using (BackupTemporaryDir aHelper = new BackupTemporaryDir(AppDomain.CurrentDomain.BaseDirectory))
                            {
                                // Copy files into temp directory
                                foreach (string aFilePath in GetBackupFilenames())
                                {
                                    aHelper.CopyInto(aFilePath);
                                }

                                string[] aFileNames = aHelper.FileNames;

                                // The stored execution time moves forward only when Backup returns
                                // true, so a failed run is retried on the next call.
                                // BackupOnStartExecuted is set either way, so a failed startup
                                // backup is not repeated as a startup backup.
                                if (aBackupProvider.Backup(aFileNames))
                                {
                                    SetLastExecution(aBackupName, executionTime);
                                }

                                aBackupAssociation.BackupOnStartExecuted = true;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
