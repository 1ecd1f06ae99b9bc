using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace Tests.Part006Start
{
    public class IdleDatabaseTests
    {
        /// <summary>
        /// A program on the start's database set-up (AllThingsManager.InitializeDatabase, pooled,
        /// connections kept 15 s): it reads the seed's manufacturer, stays idle past that lifetime
        /// while the runtime collects, as the main window does, and reads it again.
        /// </summary>
        private const string Program = @"
using System;
using System.Threading;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;

static class IdleProgram
{
    static int Main()
    {
        AllThingsManager.Instance.InitializeDatabase();
        if (Manufacture.SelectByName(""Outros"") == null)
            return 1;
        for (int i = 0; i < 40; i++)
        {
            GC.Collect();
            Thread.Sleep(500);
        }
        return Manufacture.SelectByName(""Outros"") == null ? 2 : 0;
    }
}";

        /// <summary>
        /// The pool closes the idle connection, and at the end the last one, on thread-pool
        /// threads; Firebird 3.0.11 spins there for good unless Mono suspends its threads
        /// cooperatively (test.sh's MONO_THREADS_SUSPEND=coop). It hit about 3 runs in 4, so four
        /// copies of the program's folder run the program above, each in a mono process of this
        /// run's environment, and each must end with its second read done.
        /// </summary>
        [Fact]
        public void TheDatabaseServesAgainAfterIdleAndTheProcessEnds()
        {
            string folder = Path.Combine(StartTests.Root(), "WinApp", "bin", "Debug", "net48");
            string work = Path.Combine(Path.GetTempPath(), "idle_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            CompilerParameters parameters = new CompilerParameters(new[] {
                Path.Combine(folder, "CaldazoPsicotropicosLib.dll"), Path.Combine(folder, "BridevanBibliotecaDatabaseLib.dll") },
                Path.Combine(work, "IdleProgram.exe")) { GenerateExecutable = true };
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, Program);
            Assert.False(compiled.Errors.HasErrors);
            Process[] runs = new Process[4];
            try
            {
                for (int i = 0; i < runs.Length; i++)
                {
                    string copy = Path.Combine(work, i.ToString());
                    Directory.CreateDirectory(copy);
                    foreach (string file in Directory.GetFiles(folder))
                        File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
                    File.Copy(compiled.PathToAssembly, Path.Combine(copy, "IdleProgram.exe"));
                    runs[i] = Process.Start(new ProcessStartInfo("mono", "IdleProgram.exe") { WorkingDirectory = copy, UseShellExecute = false });
                }
                DateTime bound = DateTime.Now.AddSeconds(90);
                foreach (Process run in runs)
                {
                    Assert.True(run.WaitForExit((int)Math.Max(0, (bound - DateTime.Now).TotalMilliseconds)));
                    Assert.Equal(0, run.ExitCode);
                }
            }
            finally
            {
                foreach (Process run in runs)
                    if (run != null && !run.HasExited)
                        run.Kill();
                Directory.Delete(work, true);
            }
        }
    }
}
