// Stand-in for the maker's remote backup service (not available here), written from its two
// callers (DlgImportInventory, SenderSectionControl).
using System;
using System.IO;

namespace WinApp.Backup
{
	/// <summary>
	/// The required backup taken before a critical process (inventory import, send to ANVISA).
	/// The remote backup service is not available here, so the copy of the program's database is
	/// kept in the folder NetBackup beside it, one file per call.
	/// </summary>
	public class NetBackupProvider
	{
		public void SendRequiredNetBackup()
		{
			string dbFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSICOTROPICOS2.FDB");
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetBackup");
			Directory.CreateDirectory(dir);
			File.Copy(dbFile, Path.Combine(dir, "Backup_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff") + ".fdb"), true);
		}
	}
}
