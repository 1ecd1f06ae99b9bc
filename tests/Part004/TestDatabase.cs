using System;
using System.Diagnostics;
using System.IO;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Tests.Part004
{
    /// <summary>
    /// Makes a fresh Firebird database from the shipped script (database/psicotropicos.sql beside
    /// the test assembly) and installs it as 001's default factory, with the connection string form
    /// that AllThingsManager uses (embedded, ServerType=1), without the connection pool: pooled
    /// embedded connections keep the test run from ending when its AppDomain unloads.
    /// </summary>
    public static class TestDatabase
    {
        public static string Create()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string path = Path.Combine(Path.GetTempPath(), "psico-" + Guid.NewGuid().ToString("N") + ".fdb");
            string script = Path.Combine(Path.GetTempPath(), "psico-" + Guid.NewGuid().ToString("N") + ".sql");
            File.WriteAllText(script, File.ReadAllText(Path.Combine(dir, "database", "psicotropicos.sql")).Replace("__DATABASE__", path));
            ProcessStartInfo start = new ProcessStartInfo("isql-fb", "-q -i \"" + script + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process isql = Process.Start(start))
            {
                string errors = isql.StandardError.ReadToEnd();
                isql.WaitForExit();
                File.Delete(script);
                if (isql.ExitCode != 0)
                    throw new InvalidOperationException("isql-fb failed: " + errors);
            }
            FactoryManager.Instance.InstallFactory("ServerType=1;User=SYSDBA;Password=masterkey;Dialect=3;Database=" + path +
                ";Pooling=false;Packet Size=8192;");
            return path;
        }
    }
}
