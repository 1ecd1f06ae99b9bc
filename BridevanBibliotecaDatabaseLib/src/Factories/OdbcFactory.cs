/*
 * Implements Factory over ODBC around one OdbcConnection, which is created with the object and
 * configured in the constructor. CreateConnection and Connection both return that connection, so
 * every caller of this factory shares it. Dispose releases it while holding the FactoryManager
 * named mutex. Parameters get an ODBC type chosen per .NET type and a name made of column plus row
 * version, and Like builds a quoted LIKE filter by hand.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Odbc;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
    public class OdbcFactory : Factory
    {
        private string mstrConnectionString;
        /// <summary>
        /// Built at field initialization, before the constructor body sets its connection string
        /// and event handler.
        /// </summary>
        private OdbcConnection connection = new OdbcConnection();

        public OdbcFactory(string connectionString)
        {
            connection.ConnectionString = connectionString;
            connection.InfoMessage += new OdbcInfoMessageEventHandler(HandleInfoEvents);

            // The field is always null on entry, so the copy is always taken; GetConnectionString
            // returns this copy.
            if (mstrConnectionString == null)
                mstrConnectionString = String.Copy(connectionString);
        }

        public string GetConnectionString()
        {
            return mstrConnectionString;
        }

        /// <summary>
        /// Subscribed to InfoMessage, it prints each ODBC error's message, SQLSTATE and native code
        /// to the console.
        /// </summary>
        public void HandleInfoEvents(object sender, OdbcInfoMessageEventArgs e)
        {
            Console.WriteLine("An event was thrown");

            foreach (OdbcError item in e.Errors)
            {
                Console.WriteLine("Errors: " + item.Message);
                Console.WriteLine("SQLState: " + item.SQLState);
                Console.WriteLine("Native: " + item.NativeError);
            }
        }

        public virtual IDbConnection CreateConnection()
        {
            // Returns the shared instance, not a new connection, so disposing it affects every
            // user of this factory.
            return connection;
        }

        public IDbConnection Connection
        {
            get { return connection; }
        }

        public IDbDataAdapter CreateDataAdapter()
        {
            return new OdbcDataAdapter();
        }

        public IDbCommand CreateCommand()
        {
            return new OdbcCommand();
        }

        public IDbDataParameter CreateDataParameter(
            string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, DataRowVersion version)
        {
            // Each overload builds an input parameter named column plus row version. For example,
            // column "nome" with DataRowVersion.Current gives "nomeCurrent", while the source
            // column stays "nome". This string overload is VarChar with the caller's size.
            return new OdbcParameter(columName + version.ToString(), OdbcType.VarChar, columnSize, ParameterDirection.Input, isNullable, 0, 0, columName, version, columnValue);
        }

        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, int columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.Int, 4, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
        }

        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, long columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.BigInt, 8, ParameterDirection.Input, isNullable, 0, 0, columName, version, columnValue);
        }

        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, bool columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.Bit, 1, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
        }

        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, short columnValue, ParameterDirection direction, DataRowVersion version)
        {
            // SmallInt uses precision 5, the digit count of a short's largest value, 32767.
            return new OdbcParameter(columName + version.ToString(), OdbcType.SmallInt, 2, ParameterDirection.Input, isNullable, 5, 0, columName, version, columnValue);
        }

        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, byte columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.TinyInt, 1, ParameterDirection.Input, isNullable, 1, 0, columName, version, columnValue);
        }

        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, float columnValue, ParameterDirection direction, DataRowVersion version)
        {
            // A float is sent as Decimal with precision 10; a scale of 0 lets the value's own scale
            // through, so its fractional part is kept.
            return new OdbcParameter(columName + version.ToString(), OdbcType.Decimal, 4, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
        }
        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.DateTime, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
        }
        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.Time, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
        }
        public IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, DataRowVersion version)
        {
            return new OdbcParameter(columName + version.ToString(), OdbcType.Binary, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
        }

        public string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree)
        {
            // Like("nome", "d'avila", true, true) yields "nome like  '%", then the converted
            // "d''avila", then "%' ", with two spaces after like and a trailing space.
            StringBuilder strFilter = new StringBuilder();
            strFilter.Append(strField);
            strFilter.Append(" like ");
            strFilter.Append(" '");

            if (blnStartFree)
                strFilter.Append("%");

            // Single quotes are doubled so the condition stays inside the SQL string literal.
            string strEscapedCondition = strCondition == null ? null : strCondition.Replace("'", "''");
            strFilter.Append(SQLFormat.ToAccentInsensitive(strEscapedCondition));

            if (blnEndFree)
                strFilter.Append("%");

            strFilter.Append("' ");

            return strFilter.ToString();
        }

        public void Dispose()
        {
            try
            {
                // The named mutex makes disposal wait for any other holder, in this process or
                // another, and finally releases it even if Dispose throws.
                FactoryManager.ConnectionMutex.WaitOne();
                connection.Dispose();
            }
            finally
            {
                FactoryManager.ConnectionMutex.ReleaseMutex();
            }

        }

        public string OffSet(long intFirstRegister)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string Limit(long intLimit)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string ReplaceParametersSQL(string strSql)
        {
            // Returned unchanged, leaving ? markers in place, which is the positional form ODBC
            // uses.
            return strSql;
        }
    }
}
