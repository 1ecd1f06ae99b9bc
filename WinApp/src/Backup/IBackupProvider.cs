/*
 * Contract for a disposable backup provider: Initialize, backup of listed files (BackupNow also
 * takes name-value parameters), restore, plus Interval, startup and restart flags.
 */
using System;
using System.Collections.Specialized;

namespace WinApp.Backup
{
    public interface IBackupProvider : IDisposable
    {
        bool Initialize();
        void DoUserRestore();
        bool Restore(string  fileName);

        // fileNames: Files to be added
        bool Backup(string[] fileNames);

        // fileNames: Files to be added
        bool BackupNow(string[] fileNames, NameValueCollection parms);
        
        TimeSpan Interval { get; }
        bool DoBackupAtStartup { get; }
        bool RequireRestart { get; }
    }
}
