using System;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Caldazo.Psicotropicos.Lib
{
    public class AllThingsManager
    {
        #region Gere a instancia

        /// <summary>
        /// Propriedade que obtem instancia deste objeto, como ele é um singleton, esta instancia é a mesma em
        /// qualquer chamada que possa ser efetuada,
        /// sendo criada apenas uma vez por aplicação.
        /// </summary>
        public static AllThingsManager Instance
        {
            get
            {
                // The static constructor creates the single instance once per AppDomain, before
                // the first access.
                return mobjInstance;
            }
        }

        /// <summary>
        /// Construtor estático para que a classe seja inicializada.
        /// </summary>
        static AllThingsManager()
        {
            mobjInstance = new AllThingsManager();
        }
        #endregion

        /// <summary>
        /// Instância única desta classe.
        /// </summary>
        private static AllThingsManager mobjInstance;

        /// <summary>
        /// Inicializa o Banco de dados
        /// </summary>
        public void InitializeDatabase()
        {
            // The Firebird file is looked up in the application's base directory, so it has to be
            // shipped next to the executable or the site.
            FactoryManager.Instance.InstallFactory("ServerType=1;User=SYSDBA;Password=YOUR_DB_PASSWORD;Dialect=3;Database=" + AppDomain.CurrentDomain.BaseDirectory +
                                                   "PSICOTROPICOS2.FDB;Connection lifetime=15;Pooling=true; MinPoolSize=0;MaxPoolSize=50;Packet Size=8192;");
            try
            {
                // The connection is opened once only to check that the database can be reached.
                // Finally always closes it, so it goes back to the pool, and an open failure still
                // reaches the caller.
                FactoryManager.Instance.DefaultFactory.Connection.Open();
            }
            finally
            {
                FactoryManager.Instance.DefaultFactory.Connection.Close();
            }
        }
    }
}
