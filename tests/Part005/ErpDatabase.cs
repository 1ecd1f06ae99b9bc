/*
 * Creates one PostgreSQL database with a unique name, runs the schema script from the output
 * folder's sql directory against it, and makes it the library's default factory. xUnit shares one
 * instance across the "Part005 database" collection, and test classes call Install again from
 * their constructors. Dispose clears the Npgsql pools and drops the database.
 */
using System;
using System.IO;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using Npgsql;
using Xunit;

namespace Tests.Part005
{
    /// <summary>
    /// A throw-away database on the PostgreSQL that test.sh starts (PSICO_PG), loaded with the
    /// schema shipped with SoftwareERPLib and installed through 001's FactoryManager.
    /// </summary>
    public class ErpDatabase : IDisposable
    {
        /// <summary>
        /// The "N" format gives lowercase hex with no dashes, so the name works as an unquoted
        /// PostgreSQL identifier without case folding changing it.
        /// </summary>
        public readonly string Name = "erp_" + Guid.NewGuid().ToString("N");
        public readonly string ConnectionString;

        public ErpDatabase()
        {
            string server = Environment.GetEnvironmentVariable("PSICO_PG");
            // CREATE DATABASE is run from the postgres database. PSICO_PG is concatenated directly
            // with the next key, so it must end with a semicolon.
            Execute(server + "Database=postgres;", "CREATE DATABASE " + Name);
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "schema.postgresql.sql"));
            // The whole script goes as one command text; Npgsql runs several semicolon-separated
            // statements in a single command.
            Execute(server + "Database=" + Name + ";", schema);
            // The "Provider=PostgreSQL;" prefix is only ever passed to FactoryManager, never to
            // Npgsql.
            ConnectionString = "Provider=PostgreSQL;" + server + "Database=" + Name + ";";
            Install();
        }

        /// <summary>Makes this database the default factory, as a caller of the library does.</summary>
        public void Install()
        {
            FactoryManager.Instance.InstallFactory(ConnectionString);
            // GetFactory is called after InstallFactory has registered the same connection string.
            FactoryManager.Instance.DefaultFactory = FactoryManager.Instance.GetFactory(ConnectionString);
        }

        private static void Execute(string connectionString, string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Pooled idle connections would keep the database in use; FORCE also ends any other
            // sessions still open on it.
            NpgsqlConnection.ClearAllPools();
            Execute(Environment.GetEnvironmentVariable("PSICO_PG") + "Database=postgres;", "DROP DATABASE IF EXISTS " + Name + " WITH (FORCE)");
        }
    }

    [CollectionDefinition("Part005 database")]
    public class ErpDatabaseCollection : ICollectionFixture<ErpDatabase> { }
}
