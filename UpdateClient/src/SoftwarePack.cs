using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

namespace UpdateClient
{
	/// <summary>
	/// Pacote de atualização: um arquivo zip lido com a SharpZipLib.
	/// Os nomes usam '/' como no zip.
	/// </summary>
	public class SoftwarePack
	{
		private ZipFile _zipFile;
		private List<string> _directories = new List<string>();
		private List<string> _files = new List<string>();

		public SoftwarePack(string fileName)
		{
			this._zipFile = new ZipFile(fileName);

			foreach (ZipEntry entry in this._zipFile)
			{
				if (entry.IsFile)
					this._files.Add(entry.Name);
				// Every folder of the package is listed, also those the zip names only inside a
				// file's path, parents first.
				string[] parts = entry.Name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				int count = entry.IsDirectory ? parts.Length : parts.Length - 1;
				string dir = string.Empty;
				for (int i = 0; i < count; i++)
				{
					dir += parts[i] + "/";
					if (!this._directories.Contains(dir))
						this._directories.Add(dir);
				}
			}
		}

		public string[] Directories
		{
			get { return this._directories.ToArray(); }
		}

		public string[] Files
		{
			get { return this._files.ToArray(); }
		}

		public Stream GetInputStream(string name)
		{
			return this._zipFile.GetInputStream(this._zipFile.GetEntry(name));
		}

		public long GetSize(string name)
		{
			return this._zipFile.GetEntry(name).Size;
		}
	}
}
