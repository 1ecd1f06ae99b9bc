/*
 * Reads and writes the simple backup copy settings as values under a SimpleBackupCopy subkey of
 * the backup registry key, with nothing cached: each property access reopens that subkey and goes
 * straight to the registry. Times are stored as tick strings and flags as their text form, and a
 * missing value falls back to its default.
 */
using System;
using Microsoft.Win32;

namespace WinApp.Backup
{
    /// <summary>
    /// Registry properties of the simple backup copy provider.
    /// </summary>
    public class SimpleBackupCopyProperties
    {
        #region Registry Strings

        private const string BACKUP_DIR_KEY = "BackupDirectory";
        private const string ONLINE_KEY = "Online";
        private const string SCHEDULE_TIME_KEY = "ScheduleTime";
        private const string FILE_TO_RESTORE_KEY = "FileToRestore";
        private const string RESTORE_ON_NEXT_EXECUTION_KEY = "RestoreOnNextExecution";

        #endregion

        #region Private Properties

        /// <summary>
        /// CreateSubKey opens the key if it exists and creates it otherwise, so reads never meet a
        /// missing key.
        /// </summary>
        private RegistryKey SimpleBackupKey
        {
            get
            {
                return WinApp.IdleProcesses.BackupIdleProcess.BackupKey.CreateSubKey("SimpleBackupCopy");
            }
        }

        #endregion

        #region Public Properties

        public TimeSpan ScheduleTime
        {
            get
            {
                // A missing value defaults to 17 hours, which is 17:00 as a time of day.
                // BackupIdleProcess copies this value into its schedule only once, in its
                // constructor.
                return new TimeSpan(Convert.ToInt64(this.SimpleBackupKey.GetValue(
                    SCHEDULE_TIME_KEY, TimeSpan.FromHours(17).Ticks.ToString())));
            }
            set
            {
                this.SimpleBackupKey.SetValue(SCHEDULE_TIME_KEY, value.Ticks.ToString());
            }
        }

        public string BackupDir
        {
            get 
            { 
                // Returns null when the value is missing or is not stored as a string.
                return this.SimpleBackupKey.GetValue(BACKUP_DIR_KEY) as string;
            }
            set 
            {
                this.SimpleBackupKey.SetValue(BACKUP_DIR_KEY, value);
            }
        }

        public bool Online
        {
            get 
            {
                // A missing value reads as false. Stored text that is not a boolean name makes
                // Convert.ToBoolean throw.
                return Convert.ToBoolean(this.SimpleBackupKey.GetValue(ONLINE_KEY, false.ToString()));
            }
            set
            {
                this.SimpleBackupKey.SetValue(ONLINE_KEY, value.ToString());
            }
        }

        public string FileToRestore
        {
            get { return this.SimpleBackupKey.GetValue(FILE_TO_RESTORE_KEY) as string; }
            set { this.SimpleBackupKey.SetValue(FILE_TO_RESTORE_KEY, value); }
        }

        public bool RestoreOnNextExecution
        {
            get 
            {
                return Convert.ToBoolean(
                    this.SimpleBackupKey.GetValue(RESTORE_ON_NEXT_EXECUTION_KEY, false.ToString()));
            }
            set 
            { 
                this.SimpleBackupKey.SetValue(RESTORE_ON_NEXT_EXECUTION_KEY, value.ToString());
            }
        }

        #endregion
    }
}
