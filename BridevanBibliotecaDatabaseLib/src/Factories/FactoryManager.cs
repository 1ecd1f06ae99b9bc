/*
 * Keeps a registry of provider factories keyed by the full connection string, and picks which
 * Factory class to build by parsing that string. InstallFactory reads the provider=, driver=,
 * database= and data source= pairs with regular expressions and chooses an OLE DB, Npgsql, ODBC or
 * Firebird factory. It registers that factory through RegisterFactory, which also makes it the
 * default, and callers then fetch it with GetFactory or DefaultFactory. Outside a web request the
 * registry lives in one static instance; inside a request a fresh instance is used per request.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Threading;
using System.Text.RegularExpressions;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
    public class FactoryManager
    {
        private const string MUTEX_CONNECTION_NAME = "DEVICEMANAGER_DB_CONNECTION_NAME";
        /// <summary>
        /// Created on first read of ConnectionMutex and not initially owned, so the first WaitOne
        /// acquires it; being named, it is shared system-wide with any process opening the same
        /// name.
        /// </summary>
        private static Mutex connectionMutex = null;

        public static Mutex ConnectionMutex
        {
            get
            {
                if (connectionMutex == null)
                {
                    connectionMutex = new Mutex(false, "MUTEX_CONNECTION_NAME");
                }
                return connectionMutex;
            }
        }

        private static FactoryManager TheManager;
        private Hashtable factories = new Hashtable();
        private Factory defaultFactory;

        public static FactoryManager Instance
        {
            get
            {
                if (HttpContext.Current == null)
                {
                    if (TheManager == null)
                    {
                        TheManager = new FactoryManager();
                    }
                    return TheManager;
                }
                else
                {

                    // HttpContext.Items lasts only for the current request, so factories installed
                    // during one request are not seen by the next.
                    if (!HttpContext.Current.Items.Contains("mySingleton"))
                    {
                        HttpContext.Current.Items.Add("mySingleton",
                            new FactoryManager());
                    }
                    return (FactoryManager)HttpContext.Current.Items["mySingleton"];
                }
            }
        }

        private FactoryManager()
        { }

        internal void RegisterFactory(string type, Factory factory)
        {
            if (type == null)
                throw new ArgumentNullException("type", "String identificador do tipo de fábrica é obrigatório");

            if (factory == null)
                throw new ArgumentNullException("factory", "Instância para a fábrica é obrigatória");

            // A connection string that is already registered is ignored, and the earlier factory
            // and the current default are kept.
            if (factories.Contains(type))
                return;

            factories.Add(type, factory);
            // The most recently registered factory becomes the default.
            defaultFactory = factory;
        }

        internal void UnregisterFactory(string type)
        {
            if (type == null)
                throw new ArgumentNullException("type", "String identificador do tipo de fábrica é obrigatório");

            if (!factories.Contains(type))
                throw new ArgumentException("Fábrica do tipo " + type + " não foi registrada");

            factories.Remove(type);
        }

        private string GetProvider(string connectionString)
        {
            // The pair must end with a semicolon to match, so a final provider= entry without one
            // is not found. When nothing matches, group 1 still exists with an empty value, which
            // is why InstallFactory tests for an empty string.
            Regex objRegex = new Regex(@"provider=([^;]*);", RegexOptions.IgnoreCase);
            Match objMatch = objRegex.Match(connectionString);

            if (objMatch.Groups.Count < 1)
                return null;

            return objMatch.Groups[1].Value.ToLower();
        }

        private void RemoveProvider(ref string connectionString)
        {
            Regex objRegex = new Regex(@"provider=([^;]*);", RegexOptions.IgnoreCase);
            Match objMatch = objRegex.Match(connectionString);

            // Removes the key, value and semicolon together, e.g. "Provider=PostgreSQL;Host=h;"
            // becomes "Host=h;". A failed match has index 0 and length 0, so the string is then
            // left unchanged.
            if (objMatch.Groups.Count >= 1)
                connectionString = connectionString.Remove(objMatch.Groups[0].Index, objMatch.Groups[0].Length);
        }

        private string GetDriver(string connectionString)
        {
            Regex objRegex = new Regex(@"driver=([^;]*);", RegexOptions.IgnoreCase);
            Match objMatch = objRegex.Match(connectionString);

            if (objMatch.Groups.Count < 1)
                return null;

            return objMatch.Groups[1].Value.ToLower();
        }

        private string GetDatabase(string connectionString)
        {
            Regex objRegex = new Regex(@"database=([^;]*);", RegexOptions.IgnoreCase);
            Match objMatch = objRegex.Match(connectionString);

            if (objMatch.Groups.Count < 1)
                return null;

            return objMatch.Groups[1].Value.ToLower();
        }

        private string GetDataSource(string connectionString)
        {
            Regex objRegex = new Regex(@"data source=([^;]*);", RegexOptions.IgnoreCase);
            Match objMatch = objRegex.Match(connectionString);

            if (objMatch.Groups.Count < 1)
                throw new ArgumentException("O string de conexão com o banco de dados não apresenta um data source", "connectionString");

            return objMatch.Groups[1].Value.ToLower();
        }

        public void InstallFactory(string connectionString)
        {
            string provider = GetProvider(connectionString);
            if (provider == null || provider == string.Empty)
                provider = GetDatabase(connectionString.ToLower());

            switch (provider)
            {
                case "microsoft.jet.oledb.4.0":
                    string datasource = GetDataSource(connectionString);
                    // The lowercased data source must end in .mdb; otherwise the method returns
                    // without registering anything and without an error.
                    if (datasource.EndsWith(".mdb"))
                        RegisterFactory(connectionString, new OleDbFactory(connectionString));
                    return;
                case "msdasql.1":
                    RegisterFactory(connectionString, new OleDbFactory(connectionString));
                    return;
                case "sqloledb.1":
                    RegisterFactory(connectionString, new OleDbFactory(connectionString));
                    return;
                case "postgresql":
                    string connectionStringWithoutProvider = connectionString;
                    // The provider pair is stripped from the string given to NpgSqlFactory, but
                    // the registry key is still the full original string.
                    RemoveProvider(ref connectionStringWithoutProvider);
                    RegisterFactory(connectionString, new NpgSqlFactory(connectionStringWithoutProvider));
                    return;
                default:
                    break;
            }

            //Caso não tenha sido registrada uma factory pelo provider, pega pelo driver
            string driver = GetDriver(connectionString);
            // Reached only when no provider branch returned. For example, "Driver={PostgreSQL
            // Unicode};Server=h;" gives the lowercased driver "{postgresql unicode}" and an
            // OdbcFactory.
            if (driver != null)
            {
                switch (driver)
                {
                    case "postgresql":
                        RegisterFactory(connectionString, new OdbcFactory(connectionString));
                        return;
                    case "{postgresql unicode}":
                        RegisterFactory(connectionString, new OdbcFactory(connectionString));
                        return;
                    case "npgsql":
                        RegisterFactory(connectionString, new NpgSqlFactory(connectionString));
                        return;

                    default:
                        break;
                }
            }

            string database = GetDatabase(connectionString);
            // Last step: a provider value ending in .gdb or a database value ending in .fdb
            // selects Firebird. Anything else ends in a DataException naming the provider.
            if (provider.EndsWith(".gdb") || database.EndsWith(".fdb"))
            {
                RegisterFactory(connectionString, new FirebirdFactory(connectionString));
                return;
            }

            throw new System.Data.DataException("O provider " + provider + " não é suportado nesta versão");
        }

        public Factory GetFactory(string type)
        {
            // An unknown key returns null instead of throwing.
            if (!factories.Contains(type))
                return null;

            return factories[type] as Factory;
        }

        public Factory DefaultFactory
        {
            get
            {
                return defaultFactory;
            }
            set
            {
                // Hashtable.ContainsValue compares with Equals, so the factory passed in must be
                // one that was registered.
                if (!factories.ContainsValue(value))
                    throw new ArgumentException("A fábrica precisa ser registrada antes de se tornar default");
                else
                    defaultFactory = value;
            }
        }
    }
}
