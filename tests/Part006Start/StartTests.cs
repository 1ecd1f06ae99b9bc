using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Part006Start
{
    public class StartTests
    {
        /// <summary>The checkout's root folder (the one holding start.sh), above the tests' folder.</summary>
        internal static string Root()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            return root;
        }

        /// <summary>
        /// README's start command (start.sh): nothing makes the controls' key, so the start stops
        /// where the main window first builds one of them, with the exception they throw.
        /// </summary>
        [Fact]
        public void TheStartStopsAtTheRegistrationOfTheControls()
        {
            string root = Root();
            ProcessStartInfo info = new ProcessStartInfo("bash", "start.sh");
            info.WorkingDirectory = root;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process start = Process.Start(info))
            {
                var output = start.StandardOutput.ReadToEndAsync();
                string errors = start.StandardError.ReadToEnd();
                Assert.True(start.WaitForExit(120000));
                Assert.NotEqual(0, start.ExitCode);
                Assert.Contains("System.InvalidProgramException", errors + output.Result);
                Assert.Contains("WinApp.FrmMain..ctor", errors + output.Result);
            }
        }
    }
}
