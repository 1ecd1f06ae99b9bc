/*
 * Installs a software pack into a base folder in two stages on a background thread. First,
 * directories and files are extracted into a uniquely named temporary folder under the base path.
 * Then the directories are recreated under the base path and each extracted file is copied over
 * any existing one. StartDeploy launches the worker, Cancel sets a flag that the stages poll
 * between items, and WaitOne joins the worker. Progress, trace lines, completion and errors are
 * reported through properties and events updated on the worker thread, and the temporary folder is
 * removed however the run ends.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UpdateClient
{
	public class PackDeployer
	{
		/// <summary>
		/// Delegate para Evento de OnTrace.
		/// </summary>
		public delegate void TraceHandler(string traceLine);

		/// <summary>
		/// Built-in names that are never extracted or copied. They are compared against the
		/// lowercased relative path of each pack entry, so only entries at the pack root can match.
		/// </summary>
		private static string[] IGNORE_LIST = { 
												  "icsharpcode.sharpziplib.dll", // SharpZipLib Library
												  "updateclient.exe", 
												  "updateclient.exe.config",
												  "updateclient.xmlserializers.dll"
											  };

		private string _basePath;
		private string _tempPath;
		private SoftwarePack _softPack;
		private bool _isCancelled;
		private bool _inProcess;
		private Thread _threadProc;
		private string[] _myIgnoreList;

		#region Eventos
		public event TraceHandler OnTrace;

		public event EventHandler DeployFinished;

		public event EventHandler ExceptionHappened;
		#endregion // Eventos

		private long _progress;

		public long Progress
		{
			get { return this._progress; }
		}
		private long _maxProgress;

		public long MaxProgress
		{
			get { return this._maxProgress; }
		}

		private Exception _innerException;

		public Exception InnerException
		{
			get { return this._innerException; }
		}

		private object _deploySync = new object();

		/// <summary>
		/// Both softPack and basePath are required. ignoreFiles is searched as given, so its
		/// entries must be lowercase to match.
		/// </summary>
		public PackDeployer(
			SoftwarePack softPack,
			string basePath,
			string[] ignoreFiles
			)
		{
			if (basePath == null)
				throw new ArgumentNullException("basePath");
			if (softPack == null)
				throw new ArgumentNullException("softPack");

			this._basePath = basePath;
			this._softPack = softPack;
			this._myIgnoreList = ignoreFiles;

			// For example, basePath "C:\App" becomes "C:\App\" and the staging folder becomes
			// "C:\App\_tmp" plus the current tick count and a trailing backslash, so each deployer
			// stages inside its own target.
			if (this._basePath[this._basePath.Length - 1] != '\\')
				this._basePath += '\\';
            this._tempPath = this._basePath + "_tmp" + DateTime.Now.Ticks.ToString() + "\\";
		}

		public void StartDeploy()
		{
			// The lock and the _inProcess flag ensure repeated calls start only one worker. The
			// flag is never cleared, so a deployer runs at most once.
			lock (this._deploySync)
			{
				if (!this._inProcess)
				{
					this._threadProc = new Thread(
						new ThreadStart(this.DeploymentProc));
					this._threadProc.Name = "DeploymentProc";
					this._threadProc.Start();
					this._inProcess = true;
				}
			}
		}

		public void Cancel()
		{
			lock (this._deploySync)
			{
				// Cancellation is cooperative: the worker sees the flag only between directories
				// or files. The call waits up to 30 seconds for it to stop before aborting the
				// thread.
				if (this._inProcess)
				{
					this._isCancelled = true;
					if (!this._threadProc.Join(TimeSpan.FromSeconds(30)))
						this._threadProc.Abort();
				}
			}
		}

		/// <summary>
		/// Returns false if the worker is still running after the given time. It relies on
		/// StartDeploy having created the thread.
		/// </summary>
		public bool WaitOne(int milliseconds)
		{
			return this._threadProc.Join(milliseconds);
		}

		#region Métodos Auxiliares
		private void WriteTraceLine(string format, params object[] args)
		{
			if (this.OnTrace != null)
				this.OnTrace(string.Format(format, args));
		}
		private bool IsIgnoreFile(string fileName)
		{
			if (Array.IndexOf(IGNORE_LIST, fileName.ToLower()) != -1)
				return true;
			if (Array.IndexOf(this._myIgnoreList, fileName.ToLower()) != -1)
				return true;
			return false;
		}
		/// <summary>
		/// Rejects entries that escape the root after normalisation. For example, root
		/// "C:\App\_tmp1\" with "..\x.dll" gives the full path "C:\App\x.dll", which does not start
		/// with the root. On success the unnormalised combined string is returned.
		/// </summary>
		private string CombineInside(string rootPath, string relativePath)
		{
			string combined = rootPath + relativePath;
			string fullRoot = Path.GetFullPath(rootPath);
			string fullPath = Path.GetFullPath(combined);
			if (!fullPath.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase))
				throw new InvalidOperationException(string.Format("O caminho {0} está fora do diretório de destino.", relativePath));
			return combined;
		}
		#endregion // Métodos Auxiliares

		#region Métodos de Processamento
		/// <summary>
		/// Procedimento que deploya os diretórios das atualizações.
		/// </summary>
		private void DeployDirectories()
		{
			// The temporary folder itself, for packages whose files all lie at the root.
			Directory.CreateDirectory(this._tempPath);
			// Dequeueing empties this copy, not the pack's own directory list.
			Queue<string> directories = new Queue<string>(this._softPack.Directories);

			while (true)
			{
				if (this._isCancelled)
					return;
				if (directories.Count == 0)
					return;

				// diretório a ser criado
				string curDir = directories.Dequeue();
				// Pack entries use forward slashes. Converting them lets them join the
				// backslash-terminated roots and match the ignore lists.
				curDir = curDir.Replace('/', '\\');
				curDir = this.CombineInside(this._tempPath, curDir);

				// Faz a ação sobre esse diretório
				if (!Directory.Exists(curDir))
					Directory.CreateDirectory(curDir);
			}
		}

		/// <summary>
		/// Procedimento que deploya os arquivos das atualizações.
		/// </summary>
		private void DeployFiles()
		{
			Queue<string> files = new Queue<string>(this._softPack.Files);

			while (true)
			{
				if (this._isCancelled)
					return;
				if (files.Count == 0)
					return;

				// arquivo a ser descompactado
				string curFile = files.Dequeue();
				string originalFileName = curFile;
				curFile = curFile.Replace('/', '\\');

				// Ignored entries are skipped before their stream is opened, and FinishFiles skips
				// the same names, so they reach neither folder.
				if (this.IsIgnoreFile(curFile))
					continue;

				// Stream do arquivo a ser descompactado
				System.IO.Stream inFile = this._softPack.GetInputStream(originalFileName);

				// Temporary destination file
				curFile = this.CombineInside(this._tempPath, curFile);

				// Apaga o arquuivo caso já exista
				if (File.Exists(curFile))
					File.Delete(curFile);

				// Informa Trace
				this.WriteTraceLine("Extraindo arquivo {0}...", originalFileName);
				// Cria arquivo destino
				using (FileStream fsDest = new FileStream(curFile, FileMode.CreateNew, FileAccess.Write))
				{
					// MaxProgress and Progress describe only the current file in bytes, so they
					// restart for every file.
					this._maxProgress = this._softPack.GetSize(originalFileName);
					this._progress = 0;

					byte[] buffer = new byte[1024]; // Buffer de 1KB
					int read = 0;

					while ((read = inFile.Read(buffer, 0, buffer.Length)) > 0)
					{
						fsDest.Write(buffer, 0, read);
						this._progress += read;
					}
				} // using (FileStream fsDest = new FileStream(curFile, FileMode.CreateNew, FileAccess.Write))
			} // while (true)
		}

		/// <summary>
		/// Copies each staged file over its counterpart in the base folder, deleting the old file
		/// first because CreateNew fails on an existing file. Here progress counts files rather
		/// than bytes, and the loop runs through the whole list without polling the cancel flag.
		/// </summary>
		private void FinishFiles()
		{
			Queue<string> files = new Queue<string>(this._softPack.Files);

			// Informa a ação
			this.WriteTraceLine("Finalizando atualização...");
			
			this._maxProgress = files.Count;
			this._progress = 0;

			while (files.Count > 0)
			{
				// arquivo a ser descompactado
				string curFile = files.Dequeue();
				curFile = curFile.Replace('/', '\\');

				if (this.IsIgnoreFile(curFile))
					continue;

				// tempFile
				string tempFile = this.CombineInside(this._tempPath, curFile);
				string finalFile = this.CombineInside(this._basePath, curFile);

				if (File.Exists(finalFile))
					File.Delete(finalFile);

				// Abre arquivo temporário
				using (FileStream streamIn = new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.None))
				{
					using (FileStream streamOut = new FileStream(finalFile, FileMode.CreateNew, FileAccess.Write, FileShare.None))
					{
						byte[] buffer = new byte[1024];
						int read;
						while ((read = streamIn.Read(buffer, 0, buffer.Length)) > 0)
						{
							streamOut.Write(buffer, 0, read);
						}
					}
				}
				this._progress++;
			}
		}
		/// <summary>
		/// Recreates the pack's directories under the base path. It runs before FinishFiles so
		/// every file's parent folder exists when the file is created.
		/// </summary>
		private void FinishDirectories()
		{
			Queue<string> directories = new Queue<string>(this._softPack.Directories);

			while (true)
			{
				if (this._isCancelled)
					return;
				if (directories.Count == 0)
					return;

				// diretório a ser criado
				string curDir = directories.Dequeue();
				curDir = curDir.Replace('/', '\\');
				curDir = this.CombineInside(this._basePath, curDir);

				// Faz a ação sobre esse diretório
				if (!Directory.Exists(curDir))
					Directory.CreateDirectory(curDir);
			}
		}

		private void DeploymentProc()
		{
			// Any exception from a stage, including a path rejected by CombineInside, ends the
			// run. It is stored in InnerException, and ExceptionHappened is raised instead of
			// DeployFinished.
			try
			{
				// Inicia Deploy Propriamente dito
				MethodInvoker[] methods =
					new MethodInvoker[4]
							{
								new MethodInvoker(this.DeployDirectories),
								new MethodInvoker(this.DeployFiles),
								new MethodInvoker(this.FinishDirectories),
								new MethodInvoker(this.FinishFiles)
							};
				// Directories come before files in each stage because files need their parent
				// folders. A cancel between stages stops the loop, yet DeployFinished is still
				// raised afterwards.
				foreach (MethodInvoker method in methods)
				{
					if (this._isCancelled)
					{
						this.WriteTraceLine("Atualização cancelada pelo usuário");
						break;
					}
					method();
				}
				// Evento de processo terminado.
				this._maxProgress = this._progress = 0;
				if (this.DeployFinished != null)
					this.DeployFinished(this, EventArgs.Empty);
			}
			catch (Exception innerException)
			{
				// Salva Excessão a ser disparada em um evento
				this._innerException = innerException;
				// Dispara evento para notificar 
				// que ocorreu um erro durante o processo de Deploy
				if (this.ExceptionHappened != null)
					this.ExceptionHappened(this, EventArgs.Empty);
			}
			finally
			{
				// Runs after success, cancel or error, deleting the staging folder and everything
				// extracted into it.
				if (Directory.Exists(this._tempPath))
					Directory.Delete(this._tempPath, true);
			}
		}
		#endregion // Métodos de Processamento
	}
}
