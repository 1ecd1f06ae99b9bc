/*
 * Runs an Access database from a temporary working file. The constructor points the connection
 * string's data source at a new temp file and prepares it from the newest backup found next to the
 * assembly. Once CreateConnection is called, a timer creates a timestamped backup file every 20
 * seconds and prunes all but the four newest, and Dispose does one final backup and prune. Like
 * builds LIKE clauses as literal SQL text.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;
using System.Text;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
	public class AccessOleDbFactory :  OleDbFactory
	{
		const int CINT_DB_MAX_BACKUP = 4;
		const int CINT_BACKUP_DELAY = 20000;
		const string CSTR_BACKUP_EXTENSION = ".cry";
		
		protected string dataSource;
		protected string basePath;
		protected string tempFile;
		protected Timer backupTimer;

		public AccessOleDbFactory(string connectionString, string dataSource)
			: base(connectionString)
		{
			if(dataSource == null)
				throw new ArgumentNullException("dataSource","Datasource para o banco de dados é um argumento obrigatório");
			if(dataSource == String.Empty)
				throw new ArgumentNullException("dataSource","Datasource para o banco de dados é um argumento obrigatório");
			basePath = Path.GetDirectoryName(this.GetType().Assembly.Location);
			this.dataSource = dataSource;
			
			tempFile = Path.GetTempFileName();
			
			Regex regex = new Regex(@"data source=([^;]*);",RegexOptions.IgnoreCase);						
			// The regex needs the trailing semicolon: Provider=P;Data Source=lib.mdb; becomes
			// Provider=P;data source="<temp path>"; but a data source written last without a
			// semicolon is left unchanged.
			connection.ConnectionString = regex.Replace(connection.ConnectionString,@"data source="""+tempFile+@""";");
			RestoreBackup();
		}
		
		public override IDbConnection CreateConnection()
		{
			base.CreateConnection ();
			// Each call replaces the previous timer.
			if(this.backupTimer != null)
				this.backupTimer.Dispose();
			// Both the first run and the period are CINT_BACKUP_DELAY milliseconds, and the
			// callback runs on a thread-pool thread.
			this.backupTimer = new Timer(new TimerCallback(BackupThread),null,CINT_BACKUP_DELAY,CINT_BACKUP_DELAY);
			return connection;
		}
		
		FileInfo[] GetBackups()
		{
			DirectoryInfo dir = new DirectoryInfo(basePath);
			// Matches names with .mdb followed by another extension, so the files CreateBackup
			// names are found only when dataSource ends in .mdb. The result is sorted newest first
			// by last write time.
			FileInfo[] files = dir.GetFiles("*.mdb.*");			
			Array.Sort(files,new FileInfoComparer());
			Array.Reverse(files);
			return files;
		}
		
		void CleanBackups()
		{
			FileInfo[] files = GetBackups();
			// Keeps the first CINT_DB_MAX_BACKUP entries of the newest-first list, so with six
			// backups, indices 4 and 5 are deleted.
			for(int i=CINT_DB_MAX_BACKUP;i<files.Length;i++)
			{				
				File.Delete(files[i].FullName);
			}
		}
		
		void CreateBackup()
		{			
			lock(connection)
			{
				// Runs under a lock on the connection and closes it first, so a timer backup
				// cannot overlap other code that locks the same connection object.
				if(connection.State != ConnectionState.Closed)
				{
					connection.Close();
				}					
				
				FileStream openOriginal = new FileStream(tempFile,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);										

				// The name is dataSource plus the current tick count plus the backup extension,
				// and CreateNew throws IOException if that name already exists.
				FileStream newBackup = new FileStream(this.basePath + @"\"+this.dataSource+@"."+DateTime.Now.Ticks+CSTR_BACKUP_EXTENSION,FileMode.CreateNew,FileAccess.Write,FileShare.None);

				
				newBackup.Close();
				openOriginal.Close();						
			}
		}
		
		void RestoreBackup()
		{	
			FileInfo[] backupFiles = GetBackups();
			if(backupFiles.Length == 0)
				throw new DataException("Não foi encontrado o arquivo de banco de dados");
			FileInfo backupFileInfo = backupFiles[0];
			
			// Files with the backup extension take the stream path; any other match is copied over
			// the temp file, overwriting it.
			if(backupFileInfo.FullName.EndsWith(CSTR_BACKUP_EXTENSION))
			{
				FileStream openBackup = new FileStream(backupFileInfo.FullName,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
				FileStream newTemp = new FileStream(tempFile,FileMode.Create,FileAccess.ReadWrite,FileShare.None);
				
				newTemp.Close();
				openBackup.Close();
			}
			else
			{
				File.Copy(backupFileInfo.FullName,tempFile,true);
			}
		}
		
		/// <summary>
		/// Builds a literal clause, not a bound parameter. Single quotes are doubled, so O'Neil
		/// becomes O''Neil, and a null result from the conversion leaves the quotes empty.
		/// Like("title","x",true,true) yields title like  '%...%' around the converted pattern.
		/// </summary>
		public string Like(string strField, string strCondition,bool blnStartFree,bool blnEndFree)
		{
			StringBuilder strSQL = new StringBuilder();
			strSQL.Append(strField);
			strSQL.Append(" like ");
			strSQL.Append(" '");
			if(blnStartFree)
				strSQL.Append("%");
			string strPattern = SQLFormat.ToAccentInsensitive(strCondition);
			if(strPattern != null)
				strPattern = strPattern.Replace("'","''");
			strSQL.Append(strPattern);
			if(blnEndFree)
				strSQL.Append("%");
			strSQL.Append("' ");			
			return strSQL.ToString();		
		}

		public override void Dispose()
		{
			base.Dispose ();
			// Stops the timer before the final backup and prune, so no further timer callback is
			// scheduled after disposal.
			this.backupTimer.Dispose();
			CreateBackup();
			CleanBackups();
		}
		
		void BackupThread(object state)
		{
			CreateBackup();
			CleanBackups();
		}
		
		class FileInfoComparer : IComparer
		{
			int IComparer.Compare(object x,object y)
			{
				if(!(x is FileInfo)) throw new ArgumentException("object x is not a FileInfo");
				if(!(y is FileInfo)) throw new ArgumentException("object y is not a FileInfo");
				// Sorts ascending by last write time; GetBackups reverses the result to get newest
				// first.
				return ((FileInfo)x).LastWriteTime.CompareTo(((FileInfo)y).LastWriteTime);			
			}
		}
	}
}
