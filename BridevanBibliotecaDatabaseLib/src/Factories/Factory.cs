/*
 * Describes what a database provider must supply so the rest of the library can stay
 * provider-neutral: its connection string, a connection, data adapters and commands, typed
 * parameters, and SQL fragments for LIKE filters, paging and parameter markers. It extends
 * IDisposable so an implementation can release the connection it holds.
 */
using System;
using System.Data;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
    public interface Factory : IDisposable
    {
        string GetConnectionString();
        /// <summary>
        /// In OdbcFactory, this method and the Connection property return the same connection
        /// instance rather than a new one.
        /// </summary>
        IDbConnection CreateConnection();
        IDbConnection Connection
        {
            get;
        }
        IDbDataAdapter CreateDataAdapter();
        IDbCommand CreateCommand();

        /// <summary>
        /// Only the string overload takes a column size; the other overloads carry fixed-width
        /// values, and each implementation sets their size itself.
        /// </summary>
        IDbDataParameter CreateDataParameter(
            string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, int columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, short columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, long columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, byte columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, float columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, bool columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(
            string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, DataRowVersion version);

        /// <summary>
        /// Returns a WHERE fragment for a field. As OdbcFactory shows, the two flags decide whether
        /// a % wildcard goes before the condition and after it.
        /// </summary>
        string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree);

        /// <summary>
        /// linha buscada no select principal
        /// </summary>
        /// <param name="intFirstRegister">linha inicial</param>
        string OffSet(long intFirstRegister);
        string Limit(long intLimit);

        /// <summary>
        /// Substitui '?' por '@p+num&gt' em ordem crescente (usado para OLEDB)
        /// </summary>
        /// <param name="strSql">string para ser modificada</param>
        string ReplaceParametersSQL(string strSql);
    }
}
