/*
 * Adapts Npgsql to the Factory contract for PostgreSQL. A single NpgsqlConnection is created per
 * instance and exposed through Connection, while CreateConnection, OffSet and Limit throw.
 * Parameters are named by the bare column and keep the caller's direction. ReplaceParametersSQL
 * turns "?" placeholders into numbered names, and Like builds an accent- and case-insensitive
 * ILIKE comparison.
 */
using System;
using System.Data;
using Npgsql;
using System.Text;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
	class NpgSqlFactory: Factory, IDisposable
	{
        public string GetConnectionString()
        {
            return string.Empty;
        }

		#region Constructors

		/// <summary>
		/// Dispose is empty, so this connection is not disposed along with the factory.
		/// </summary>
		protected NpgsqlConnection connection = new NpgsqlConnection();

		public NpgSqlFactory(string connectionString)
		{
			connection.ConnectionString = connectionString;
		}

		#endregion

		#region IFactory Members

		/// <summary>
		/// Throws on every call; the shared connection is reached through the Connection property
		/// instead.
		/// </summary>
		public virtual IDbConnection CreateConnection()
		{
			throw new Exception("The method or operation is not implemented.");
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
			return new NpgsqlDataAdapter();
		}

		public IDbCommand CreateCommand()
		{
			return new NpgsqlCommand();
		}

		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
		}

		#endregion

		#region IFactory Members

		/// <summary>
		/// The name here is the bare column, with no row-version suffix, SourceColumn is the same
		/// column, and the direction argument is passed through.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.String, columnSize, columName, direction, isNullable, 0, 0, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, int columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Int32, 4, columName, direction, isNullable, 10, 0, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, short columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Int16, 2, columName, direction, isNullable, 5, 0, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, long columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Int64, 8, columName, direction, isNullable, 0, 0, version, columnValue);
		}

		/// <summary>
		/// A byte is widened to Int16 with size 2, the same as the short overload.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Int16, 2, columName, direction, isNullable, 5, 0, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, float columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Single, 4, columName, direction, isNullable, 10, 0, version, columnValue);
		}

		/// <summary>
		/// DateTime.MinValue is sent as DBNull.Value, so an unset date reaches the database as
		/// NULL; any other value is sent as given.
		/// </summary>
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			if(columnValue== DateTime.MinValue)
				return new NpgsqlParameter(columName, DbType.DateTime, 0, columName, direction, isNullable, 10, 0, version, DBNull.Value);
			else
				return new NpgsqlParameter(columName, DbType.DateTime, 0, columName, direction, isNullable, 10, 0, version, columnValue);
			
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Time, 0, columName, direction, isNullable, 10, 0, version, columnValue);
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Binary, 0, columName, direction, isNullable, 10, 0, version, columnValue);
		}

		/// <summary>
		/// Always returns null; the key is not used.
		/// </summary>
		public IDbConnection GetConnection(string strKey)
		{
			return null;
		}

		/// <summary>
		/// Replaces each "?" in order with :v0, :v1 and so on, including any "?" inside quoted
		/// text, so "a=? and b=?" becomes "a=:v0 and b=:v1". Text with no "?" comes back unchanged.
		/// </summary>
		public string ReplaceSQL(string strSql)
		{
			StringBuilder strRetorno = new StringBuilder();
			int x = 0, lastPos = 0, pos = 0;

			while( ( pos = strSql.IndexOf("?", lastPos) ) >= 0 )
			{
				strRetorno.Append( strSql.Substring( lastPos, pos - lastPos ) );
				strRetorno.Append(":v" + x++);
				lastPos = pos + 1;
			}
			strRetorno.Append( strSql.Substring( lastPos ));

			return strRetorno.ToString();
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, bool columnValue, ParameterDirection direction, System.Data.DataRowVersion version)
		{
			return new NpgsqlParameter(columName, DbType.Boolean, 0, columName, direction, isNullable, 0, 0, version, columnValue);
		}

		/// <summary>
		/// Strips accents from both sides with PostgreSQL translate, which maps each character of
		/// the first list to the one at the same position in the second, then compares with ILIKE,
		/// which ignores case. Single quotes in the condition are doubled so they stay inside the
		/// literal. A null condition appends nothing, leaving only the requested % signs. For
		/// example, "José" with both flags becomes '%Jose%' after translate and matches a field
		/// holding JOSE.
		/// </summary>
		public string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree)
		{
			StringBuilder Query = new StringBuilder();
			Query.Append(" translate(");
			Query.Append(strField).Append("::text");
			Query.Append(", text 'ÁÉÍÓÚÀÈÌÒÙÃÕÂÊÎÔÛÄËÏÖÜÇáéíóúàèìòùãõâêîôôäëïöüç' ");
			Query.Append(", text 'AEIOUAEIOUAOAEIOUAEIOUCaeiouaeiouaoaeiooaeiouc'");
			Query.Append(")");
			Query.Append(" ILIKE ");
			Query.Append(" translate(");
			Query.Append(" text '");
			if (blnStartFree)
				Query.Append("%");
 
			Query.Append(strCondition == null ? null : strCondition.Replace("'", "''"));

			if (blnEndFree)
				Query.Append("%");
			Query.Append("'");
			Query.Append(", text 'ÁÉÍÓÚÀÈÌÒÙÃÕÂÊÎÔÛÄËÏÖÜÇáéíóúàèìòùãõâêîôôäëïöüç' ");
			Query.Append(", text 'AEIOUAEIOUAOAEIOUAEIOUCaeiouaeiouaoaeiooaeiouc'");
			Query.Append(")");
		
			return Query.ToString();
		}

		/// <summary>
		/// Both paging methods throw, so SQLFormat.OffSet and SQLFormat.Limit fail while this is
		/// the default factory.
		/// </summary>
		public string OffSet(long intFirstRegister)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public string Limit(long intLimit)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Uses the same scan as ReplaceSQL but emits :0, :1 and so on, so "x=? or y=?" becomes
		/// "x=:0 or y=:1".
		/// </summary>
		public string ReplaceParametersSQL(string strSql)
		{
			StringBuilder strRetorno = new StringBuilder();
			int x = 0, lastPos = 0, pos = 0;

			while( ( pos = strSql.IndexOf("?", lastPos) ) >= 0 )
			{
				strRetorno.Append( strSql.Substring( lastPos, pos - lastPos ) );
				strRetorno.Append(":" + x++);
				lastPos = pos + 1;
			}
			strRetorno.Append( strSql.Substring( lastPos ));

			return strRetorno.ToString();
		
		}

		#endregion
	}
}
