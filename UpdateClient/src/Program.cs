/*
 * Command-line updater: it opens a zip package and deploys it into the full path of the install
 * folder, skipping the file names given after the first two arguments. It prints the deploy trace
 * and the progress every 200 ms, and returns 0 on success or 1 on bad arguments, a package that
 * cannot be opened, or a deploy error.
 */
using System;
using System.IO;

namespace UpdateClient
{
	static class Program
	{
		/// <summary>
		/// updateclient.exe PACOTE.zip PASTA_DE_INSTALACAO [ARQUIVO_IGNORADO...]
		/// (a pasta vai como caminho completo: o Mono com MONO_IOMAP só troca '\\' por '/' em caminhos completos)
		/// </summary>
		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("Uso: updateclient.exe PACOTE.zip PASTA_DE_INSTALACAO [ARQUIVO_IGNORADO...]");
				return 1;
			}

			// With exactly two arguments the ignore list is empty.
			string[] ignoreFiles = new string[args.Length - 2];
			Array.Copy(args, 2, ignoreFiles, 0, ignoreFiles.Length);
			SoftwarePack pack;
			try
			{
				pack = new SoftwarePack(args[0]);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			PackDeployer deployer = new PackDeployer(pack, Path.GetFullPath(args[1]), ignoreFiles);
			deployer.OnTrace += new PackDeployer.TraceHandler(Console.WriteLine);
			deployer.StartDeploy();
			// WaitOne returns false while the deploy runs, so progress prints each 200 ms until it
			// ends.
			while (!deployer.WaitOne(200))
				Console.WriteLine("{0}/{1}", deployer.Progress, deployer.MaxProgress);

			// A deploy failure is read from InnerException after the wait, not caught as an
			// exception here.
			if (deployer.InnerException != null)
			{
				Console.Error.WriteLine(deployer.InnerException.Message);
				return 1;
			}
			Console.WriteLine("Atualização concluída.");
			return 0;
		}
	}
}
