/*
 * Adapts the Firebird client to the Factory contract. One FbConnection is built with each instance
 * and set from the constructor's string, and CreateConnection, Connection and Dispose all act on
 * that same object. The CreateDataParameter overloads map CLR value types to Firebird column
 * types. Like, OffSet and Limit return Firebird-dialect fragments that SQLFormat splices into
 * queries. Callers share the factory's connection, so disposing the factory disposes the
 * connection each of them received.
 */
using System;
using System.Data;
using System.Data.OleDb;
using FirebirdSql.Data.FirebirdClient;
using System.Text;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
	public class FirebirdFactory: Factory, IDisposable
	{
        /// <summary>
        /// Returns an empty string; the configured string is kept only on
        /// connection.ConnectionString.
        /// </summary>
        public string GetConnectionString()
        {
            return string.Empty;
        }
		#region Constructors

		/// <summary>
		/// Created once per factory; every caller of CreateConnection or Connection gets this one
		/// instance.
		/// </summary>
		protected FbConnection connection = new FbConnection();

		public FirebirdFactory(string connectionString)
		{
			connection.ConnectionString = connectionString;
		}

		#endregion

		#region IFactory Members

		/// <summary>
		/// Hands out the shared connection instead of a new one, so one caller closing or disposing
		/// it affects all the others.
		/// </summary>
		public virtual IDbConnection CreateConnection()
		{
			return connection;
		}
		
		public IDbConnection Connection
		{
			get
			{
				return connection;
			}
		}
		
		public IDbDataAdapter CreateDataAdapter()
		{
			return new FbDataAdapter();
		}

		public IDbCommand CreateCommand()
		{
			return new FbCommand();
		}

		/// <summary>
		/// Every overload names the parameter as the column plus the row version's name, so column
		/// NOME with DataRowVersion.Current gives NOMECurrent, and binds SourceColumn to the bare
		/// column. The direction argument is not used, and each parameter is Input.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.VarChar, columnSize, ParameterDirection.Input, isNullable, 0, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, int columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.Integer, 4, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, long columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
        {
            return new FbParameter(columName + version.ToString(), FbDbType.BigInt, 8, ParameterDirection.Input, isNullable, 0, 0, columName, version, columnValue);
        }

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, short columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.SmallInt, 2, ParameterDirection.Input, isNullable, 5, 0, columName, version, columnValue);
		}

		/// <summary>
		/// byte and the bool overload below both map to Numeric with size 1 and precision 1.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.Numeric, 1, ParameterDirection.Input, isNullable,1, 0, columName, version, columnValue);
		}


        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, bool columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
        {
            return new FbParameter(columName + version.ToString(), FbDbType.Numeric, 1, ParameterDirection.Input, isNullable, 1, 0, columName, version, columnValue);
        }

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, float columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.Decimal, 8, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.TimeStamp, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.Time, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new FbParameter(columName+version.ToString(), FbDbType.Array, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

        /// <summary>
        /// Replaces each character that is neither a letter nor a digit with an underscore, so
        /// "O'Neil 2" becomes "O_Neil_2". LIKE reads "_" as any single character, so those
        /// positions still match, and no quote reaches the literal. Null input throws in the
        /// foreach.
        /// </summary>
        private string ExtractSymbols(string input)
        {
            StringBuilder retorno = new StringBuilder();
            foreach (char pos in input)
            {
                if (!char.IsNumber(pos) && !char.IsLetter(pos))
                {
                    retorno.Append("_");
                }
                else
                {
                    retorno.Append(pos);
                }
            }
            return retorno.ToString();
        }
		/// <summary>
		/// Builds UPPER(udf_CollateBr(field)) like UPPER(udf_CollateBr('%cond%' )), where each %
		/// appears only when its flag is set, and both sides go through the same function and
		/// UPPER. With field NOME, condition "ana" and both flags true, the result is
		/// UPPER(udf_CollateBr(NOME)) like UPPER(udf_CollateBr('%ana%' )).
		/// </summary>
		public string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree)
		{
			StringBuilder Query = new StringBuilder();
            Query.Append("UPPER(udf_CollateBr(");
			Query.Append(strField);
            Query.Append("))");
			Query.Append(" like ");
            Query.Append("UPPER(udf_CollateBr(");


            Query.Append("'");

            if (blnStartFree)
                Query.Append("%");

            Query.Append(ExtractSymbols(strCondition));
    
			if (blnEndFree)
				Query.Append("%");

			Query.Append("' ");
            Query.Append("))");		
            
            
			return Query.ToString();
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Locks on the shared connection while disposing it; after this, every handle returned by
		/// CreateConnection or Connection is disposed too.
		/// </summary>
		public virtual void Dispose()
		{
            lock (connection)
            {
                connection.Dispose();
            }
		}

		#endregion

		#region IFactory Members


		/// <summary>
		/// Firebird pages with SELECT FIRST n SKIP m. These methods return only the keyword and
		/// number, which SQLFormat pads with spaces, so OffSet(20) gives "SKIP 20".
		/// </summary>
		public string OffSet(long intFirstRegister)
		{
			return string.Format("SKIP {0}", intFirstRegister);
		}

		public string Limit(long intLimit)
		{
			return string.Format("FIRST {0}", intLimit);

		}

		#endregion

		#region IFactory Members

		/// <summary>
		/// Returns the SQL unchanged, leaving any placeholders as the caller wrote them.
		/// </summary>
		public string ReplaceParametersSQL(string strSql)
		{
			return strSql;
		}

		#endregion
	}
}
