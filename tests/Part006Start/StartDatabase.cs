using System;
using System.IO;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Tests.Part006Start
{
    /// <summary>
    /// A fresh database from the shipped schema with the rows the program ships (database/seed.sql
    /// beside the program: the main drugstore and its sender, id 1, and the manufacturer "Outros").
    /// </summary>
    internal static class StartDatabase
    {
        public static string Create()
        {
            string path = Tests.Part004.TestDatabase.Create();
            string seed = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "seed.sql"));
            foreach (string statement in seed.Split(';'))
            {
                string sql = string.Join("\n", Array.FindAll(statement.Split('\n'), l => !l.TrimStart().StartsWith("--"))).Trim();
                if (sql.Length > 0 && !sql.StartsWith("COMMIT", StringComparison.OrdinalIgnoreCase))
                    DataObjectRow.ExecuteNonQuery(sql);
            }
            // The program reads its drugstore once, after the database opens: a fresh one here.
            typeof(WinApp.Singleton.CurrentDrugstore).GetField("mobjSingleton", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(typeof(WinApp.Singleton.CurrentDrugstore), true));
            return path;
        }
    }
}
