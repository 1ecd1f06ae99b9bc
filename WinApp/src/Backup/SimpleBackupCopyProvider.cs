/*
 * Writes selected files into zip archives and restores the application's files from such an
 * archive on a later start. Backup and BackupNow both hand their file list to DoBackupProcess,
 * which stores each file under its bare file name. Restore only tests an archive and records it in
 * Properties; Initialize, on the next run, extracts it into the application base directory and
 * then clears that pending state. PeriodicBackupProvider reuses DoBackupProcess but writes into a
 * per-weekday folder under the base directory and keeps at most MAX_BACKUP_FILES archives there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using WinApp.Messages;
using System.Windows.Forms;

namespace WinApp.Backup
{
	/// <summary>
	/// Summary description for SimpleBackupCopyProvider.
	/// </summary>
	public class SimpleBackupCopyProvider : IBackupProvider, IDisposable
	{
		public static readonly string PROVIDER_NAME = "SimpleBackupCopy";
		private const int BUFFER_SIZE = 1024;

		/// <summary>
		/// Shared instance, created when the type is first used.
		/// </summary>
		private static SimpleBackupCopyProvider mobjInstance = new SimpleBackupCopyProvider();
		public static SimpleBackupCopyProvider Instance { get { return mobjInstance; } }

		/// <summary>
		/// Holds the settings Backup reads (Online, BackupDir) and the pending-restore state that
		/// Restore sets and Initialize consumes.
		/// </summary>
		private SimpleBackupCopyProperties mobjProperties = new SimpleBackupCopyProperties();
		/// <summary>
		/// Set only by Restore after an archive passes its test, and read through RequireRestart.
		/// </summary>
		private bool mblnRestartRequired;

		#region IBackupProvider Members
		
		
		/// <summary>
		/// The archive path comes from the "filename" key; if it is missing, this throws before any
		/// file is created, and exceptions from DoBackupProcess propagate to the caller.
		/// </summary>
		public bool BackupNow(string[] fileNames,NameValueCollection parms)
		{
			string fileName = parms["filename"];
			if (fileName == null)
			{
				throw new InvalidOperationException("o parâmetro 'filename' não foi encontrado.");
			}
			DoBackupProcess(fileNames,fileName);
			return true;
		}

		//Esse método chamado antes de começar qualquer operação sem ter que ter 
		//instanciado nenhum outro objeto.

		public virtual bool Initialize()
		{
			//Testar se tem backup pendente para restore
			if (Properties.RestoreOnNextExecution)
			{
				string realFileName = this.Properties.FileToRestore;
				if (File.Exists(realFileName))
				{
					using (FileStream originalFileStream = new FileStream(realFileName, FileMode.Open, FileAccess.Read))
					{
						ZipFile zipFile = new ZipFile(originalFileStream);
						// If the archive fails its test, the pending flags stay set, so the
						// restore is tried again on the next start while this call still returns
						// true.
						if (zipFile.TestArchive(true))
							try
							{
								// Entries that are not files are skipped and no directories are
								// created, so an entry whose folder is absent makes FileStream
								// throw into the catch below.
								foreach (ZipEntry thefile in zipFile)
								{
									//Determine which file maybe directory
									if (thefile.IsFile)
									{
										//Create Full file name to extract
										string fullfilename = GetExtractionPath(thefile.Name);
										if (fullfilename == null)
											continue; //Entry points outside the application folder
										// OpenOrCreate would keep the tail of a longer existing
										// file, so deleting first leaves only the extracted bytes.
										if (File.Exists(fullfilename))
											File.Delete(fullfilename); //Delete if found
										using (Stream extractstream = zipFile.GetInputStream(thefile)) //Opens Original file to extract
										using (FileStream filestream = new FileStream(fullfilename, FileMode.OpenOrCreate, FileAccess.ReadWrite)) //Creates New file to extract
										{
											byte[] buffer = new byte[BUFFER_SIZE]; //Create buffer for extract
											int readbytes = 0;
											while ((readbytes = extractstream.Read(buffer, 0, buffer.Length)) > 0) //Extract Content
											{
												filestream.Write(buffer, 0, readbytes);
											}
										}
									}
								}
								// The pending flags are cleared only after every entry has been
								// written.
								MessageBox.Show(String.Format("O arquivo de backup '{0}' foi restaurado com sucesso.", Properties.FileToRestore), System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
								Properties.FileToRestore = string.Empty;
								Properties.RestoreOnNextExecution = false;
								return true;
							}
							catch
							{
								// Entries already extracted stay overwritten, and the flags remain
								// set for another attempt.
								return false;
							}
					}
				}
			}
			// Reached when nothing is pending or the recorded archive no longer exists.
			return true;
		}

		public void DoUserRestore()
		{
		}
		
		
		
		/// <summary>
		/// Executado para configurar o próximo processo no caso de termos 
		/// por alguma razão resolvido fazer um restore a quente.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public bool Restore(string fileName)
		{
			// Nothing is extracted here; a missing or failing archive returns false and leaves the
			// state unchanged.
			if (File.Exists(fileName))
			{
				using (FileStream originalFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				{
					ZipFile zipFile = new ZipFile(originalFileStream);

					if (zipFile.TestArchive(true))
					{
						Properties.FileToRestore = fileName;
						Properties.RestoreOnNextExecution = true;
						mblnRestartRequired = true;
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns null when the resolved entry lands outside the base directory, e.g. "..\x.dat"
		/// resolves to the parent folder and fails the prefix test.
		/// </summary>
		private static string GetExtractionPath(string entryName)
		{
			string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
			// The trailing separator stops a sibling such as "C:\AppOld" from passing a prefix
			// test against "C:\App".
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(baseDir, entryName));
			if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
				return null;
			return fullPath;
		}

		private string GetFileNameFromFilePath(string filePath)
		{
			// With no separator the index is -1 and Substring(0) returns the whole string, while
			// "C:\data\db.mdb" yields "db.mdb".
			int index = filePath.LastIndexOfAny(new char[] { '\\', '/' });
			string fileName = filePath.Substring(index + 1);
			return fileName;
		}

		

		
		/// <summary>
		/// FileMode.Create truncates any existing archive, and each source file is copied in
		/// BUFFER_SIZE chunks into its own entry.
		/// </summary>
		public void DoBackupProcess(string[] fileNames, string fileName)
		{
			//ao esperar pelos dois streams em um único using, eles são
			//alocados na ordem indicada e destruídos na ordem inversa
			using (FileStream fsout = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
			using (ZipOutputStream zipStream = new ZipOutputStream(fsout))
			{
				try
				{
					foreach (string filePath in fileNames) //For each file, Generate a ZipEntry
					{
						string fileNameWithoutDirs = GetFileNameFromFilePath(filePath);

						using (Stream sr = new FileStream(filePath, FileMode.Open, FileAccess.Read))
						{
							ZipEntry entry = new ZipEntry(fileNameWithoutDirs);

							zipStream.PutNextEntry(entry);

							byte[] buffer = new byte[BUFFER_SIZE];
							int size = 0;
							while ((size = sr.Read(buffer, 0, BUFFER_SIZE)) > 0)
							{
								zipStream.Write(buffer, 0, size);
							}
						}
					}
				}
				catch (Exception e)
				{
					throw e;
				}
				finally
				{
					// Runs even when copying fails, so the entries written so far are finished and
					// the archive is closed.
					zipStream.Finish();
					zipStream.Close();
				}
			}
		}

		/// <summary>
		/// When Online is false this returns false without a message, and a null or missing folder
		/// is reported before any archive is created.
		/// </summary>
		public virtual bool Backup(string[] fileNames)
		{
			if (!Properties.Online)
			{
				return false;
			}
			string dir = Properties.BackupDir;
			if (dir == null)
			{
				MessageProvider.Instance.ShowMessage(MessageIcon.Error, "Não existe nenhuma pasta de backup configurada. Entre em Manutenção->Configurações de Backup->Backup Simples e selecione uma pasta de destino para os arquivos de backup.");
				return false;
			}
			if (!Directory.Exists(dir))
			{
				MessageProvider.Instance.ShowMessage(MessageIcon.Error, string.Format("A pasta de backup informada '{0}' é inválida. Configure uma nova pasta em Manutenção->Configurações de Backup->Backup Simples e selecione uma pasta de destino para os arquivos de backup.", dir));
				return false;
			}
	
			try
			{
				StringBuilder sbFileName = new StringBuilder();
				sbFileName.Append(dir);
				sbFileName.Append("\\");
				sbFileName.Append("Backup_");
				// The name puts hour, minute and second before day, month and year.
				sbFileName.Append(DateTime.Now.ToString("HH_mm_ss_dd_MM_yyyy"));
				sbFileName.Append(".ibk");
				DoBackupProcess(fileNames, sbFileName.ToString());
				return true;
			}
			catch (Exception exc)
			{
				StringBuilder sbError = new StringBuilder();
				sbError.Append("Erro ao tentar efetuar o backup em '");
				sbError.Append(dir);
				sbError.Append("'. A mensagem de sistema é '");
				sbError.Append(exc.Message);
				sbError.Append("'.");
				MessageProvider.Instance.ShowMessage(MessageIcon.Error, sbError.ToString());
				exc.ToString();
			}
			return false;
		}

		public bool RequireRestart
		{
			get { return mblnRestartRequired; }
		}

		/// <summary>
		/// Base provider reports a one-day interval and no backup at startup.
		/// </summary>
		public virtual TimeSpan Interval
		{
			get { return TimeSpan.FromDays(1); }
		}
		
		public virtual bool DoBackupAtStartup
		{
			get { return false; }
		}

		public SimpleBackupCopyProperties Properties
		{
			get { return mobjProperties; }
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion
	}

	/// <summary>
	/// Adds rotation of archives on top of the base provider, while skipping the deferred restore.
	/// </summary>
	public class PeriodicBackupProvider : SimpleBackupCopyProvider
	{
		public class FileDateComparer : IComparer<string>
		{
			#region IComparer<string> Members

			/// <summary>
			/// Orders paths by creation time, oldest first, so index 0 is the oldest file after
			/// sorting.
			/// </summary>
			public int Compare(string x, string y)
			{
				DateTime xCreationTime = File.GetCreationTime(x);
				DateTime yCreationTime = File.GetCreationTime(y);
				if (xCreationTime > yCreationTime)
				{
					return 1;
				}
				else if (xCreationTime < yCreationTime)
				{
					return -1;
				}
				return 0;
			}

			#endregion
		}
		public new static readonly string PROVIDER_NAME = "PeriodicBackupProvider";
		/// <summary>
		/// Indexed by (int)DayOfWeek, where Sunday is 0.
		/// </summary>
		private static readonly string[] DAY_OF_WEEK_TEXTS = { "Domingo", "Segunda", "Terca", "Quarta", "Quinta", "Sexta", "Sabado" };
		public const int MAX_BACKUP_FILES = 5;

		/// <summary>
		/// Returns true without checking for a pending restore, so this provider never performs the
		/// deferred extraction.
		/// </summary>
		public override bool Initialize()
		{
			return true;
		}

		public override TimeSpan Interval
		{
			get { return TimeSpan.FromHours(3); }
		}

		public override bool DoBackupAtStartup
		{
			get { return true; }
		}

		/// <summary>
		/// Ignores Properties.Online and BackupDir and always uses the weekday folder.
		/// </summary>
		public override bool Backup(string[] fileNames)
		{
			DateTime backupDate = DateTime.Now;
			//Obtendo o nome do dia da semana;
			string dayOfWeek = DAY_OF_WEEK_TEXTS[(int)backupDate.DayOfWeek];
			//Criando o diretório onde o backup será armazenado
			string baseDir = AppDomain.CurrentDomain.BaseDirectory + "Backups\\" + dayOfWeek;

			try
			{
				if (!Directory.Exists(baseDir))
				{
					Directory.CreateDirectory(baseDir);
				}
				//Verificando se já existe backups, removendo os antigos.

				string[] existentBackups = Directory.GetFiles(baseDir, "*.ibk");

				// Deleting Length - MAX_BACKUP_FILES + 1 oldest files leaves room for the new one;
				// 5 existing deletes 1, and 7 existing deletes 3.
				if (existentBackups.Length >= MAX_BACKUP_FILES)
				{
					Array.Sort(existentBackups, new FileDateComparer());
					//Removendo os arquivos mais antigos.
					for (int i = 0, j = existentBackups.Length - MAX_BACKUP_FILES + 1; i < j; i++)
					{
						File.Delete(existentBackups[i]);
					}
				}

				StringBuilder sbFileName = new StringBuilder();
				sbFileName.Append(baseDir);
				sbFileName.Append("\\");
				sbFileName.Append("Backup_");
				sbFileName.Append(DateTime.Now.ToString("HH_mm_ss_dd_MM_yyyy"));
				sbFileName.Append(".ibk");
				DoBackupProcess(fileNames, sbFileName.ToString());
				return true;
			}
			catch (Exception exc)
			{
				StringBuilder sbError = new StringBuilder();
				sbError.Append("Erro ao tentar efetuar o backup periódico em '");
				sbError.Append(baseDir);
				sbError.Append("'. A mensagem de sistema é '");
				sbError.Append(exc.Message);
				sbError.Append("'.");
				// Any failure, including folder creation or deletion, is shown to the user and the
				// method returns false.
				MessageProvider.Instance.ShowMessage(MessageIcon.Error, sbError.ToString());
			}
			return false;
		}
	}
}
