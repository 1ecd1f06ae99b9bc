/*
 * Adapts System.Data.OleDb to the Factory contract. One OleDbConnection per instance is handed out
 * by both CreateConnection and Connection and is disposed by Dispose. The CreateDataParameter
 * overloads map CLR types to OleDbType values. Like builds an accent-insensitive pattern through
 * SQLFormat.ToAccentInsensitive. SuperLike, OffSet and Limit throw, so paging is not available
 * while this is the default factory.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
	/// <summary>
	/// defines a Data Base factory for OLEDB connections
	/// </summary>
	public class OleDbFactory: Factory, IDisposable
	{
        /// <summary>
        /// Returns an empty string; the configured string is kept only on the connection.
        /// </summary>
        public string GetConnectionString()
        {
            return string.Empty;
        }

		#region Constructors

		/// <summary>
		/// Shared by every caller of CreateConnection and Connection, and disposed together with
		/// the factory.
		/// </summary>
		protected OleDbConnection connection = new OleDbConnection();

		public OleDbFactory(string connectionString)
		{
			connection.ConnectionString = connectionString;
		}

		#endregion

		#region IFactory Members

		/// <summary>
		/// Returns the shared connection rather than a new one, so closing it in one place closes
		/// it for every holder.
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
			return new OleDbDataAdapter();	
		}

		public IDbCommand CreateCommand()
		{
			return new OleDbCommand();
		}

		/// <summary>
		/// Each parameter is named as the column plus the row version, so CODIGO with
		/// DataRowVersion.Original gives CODIGOOriginal, and it is bound to the bare column. It is
		/// always Input whatever direction is passed, and strings go as VarWChar with the given
		/// size.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.VarWChar, columnSize, ParameterDirection.Input, isNullable, 0, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, int columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.Integer, 4, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, bool columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
            return new OleDbParameter(columName + version.ToString(), OleDbType.Boolean, 1, ParameterDirection.Input, isNullable, 5, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, short columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.SmallInt, 2, ParameterDirection.Input, isNullable, 5, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, long columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.BigInt, 8, ParameterDirection.Input, isNullable, 0, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			// A byte maps to UnsignedTinyInt, with size 1.
			return new OleDbParameter(columName+version.ToString(), OleDbType.UnsignedTinyInt, 1, ParameterDirection.Input, isNullable, 5, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, float columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
   
            return new OleDbParameter(columName + version.ToString(), OleDbType.Single, 4, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		/// <summary>
		/// DateTime goes as OleDbType.Date and TimeSpan below as DBTime; neither is given a size.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.Date, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.DBTime, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new OleDbParameter(columName+version.ToString(), OleDbType.VarBinary, 0, ParameterDirection.Input, isNullable, 10, 0, columName, version, columnValue);
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Locks on the connection while disposing it, which also disposes the object
		/// CreateConnection handed out.
		/// </summary>
		public virtual void Dispose()
		{
            lock(connection)
            {
                connection.Dispose();
            }
		}

		#endregion

		#region IFactory Members

		public string SuperLike(string strField, string strFindExpression, SQLFormat.EnumSQLLogic udtLogicBetweenExpressionParts)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Builds field like 'pattern', where each vowel or C in the condition becomes a bracket
		/// class of its accented forms, then doubles any single quotes. For example, "joão" with
		/// both flags yields like '%J[OÓÔÖÕ][AÀÁÃÄÂ][OÓÔÖÕ]%'. The pattern is upper case, and a
		/// null condition throws inside ToAccentInsensitive.
		/// </summary>
		public string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree)
		{
			StringBuilder Query = new StringBuilder();
			Query.Append(strField);
			Query.Append(" like ");
			Query.Append(" '");

			if (blnStartFree)
				Query.Append("%");

            Query.Append(SQLFormat.ToAccentInsensitive(strCondition).Replace("'", "''"));

			if (blnEndFree)
				Query.Append("%");

			Query.Append("' ");
		
			return Query.ToString();
		}

		public string OffSet(long intFirstRegister)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string Limit(long intLimit)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region IFactory Members

		/// <summary>
		/// Returns the text unchanged, keeping positional "?" placeholders as written.
		/// </summary>
		public string ReplaceParametersSQL(string strSql)
		{
			return strSql;
		}

		#endregion

	}
}
