/*
 * Applies numbered schema steps to the database at most once each, recording progress in the
 * one-row table UPDATE_TABLE with its INT column DATABASE_VERSION. The single instance is built in
 * the static constructor, which ensures the table and column exist and loads the stored version;
 * if that fails, the first use of the type throws. Callers pass steps to AddSQL or AddMethod in
 * ascending order, and a step runs only when its number is above the stored version, after which
 * that number is written back.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;

namespace Bridevan.Biblioteca.DatabaseLib.Updater
{
	public class DatabaseUpdater
	{
		#region Static Constructor
		static DatabaseUpdater() 
		{
			mobjSingleton = new DatabaseUpdater();
		}
		#endregion

		#region Singleton
		private DatabaseUpdater() 
		{
			if (!Initialize())
				throw new Exception("Não foi possível criar inicializar o sistema de atualizacao do banco de dados");
		}

		private static DatabaseUpdater mobjSingleton;
		public static DatabaseUpdater Instance 
		{
			get 
			{ 
				return mobjSingleton;	
			}
		}
		#endregion

		#region Delegates
		public delegate void SQLMethod();
		#endregion

		#region Methods
		/// <summary>
		/// With a stored version of 3, AddSQL(2, ...) is skipped and AddSQL(4, ...) runs and stores
		/// 4. The version is written only after the step succeeds, so a failing step rethrows and
		/// runs again next time.
		/// </summary>
		public void AddSQL(long lngSequenceVersion, string strSQL,params object[] objParams)
		{
			mlngVersionCount++;

			if (lngSequenceVersion > mlngVersionField)
			{
				try
				{
                    DataObjectRow.ExecuteNonQuery(strSQL, objParams);

					mlngVersionField = lngSequenceVersion;

					// Has no WHERE clause and depends on the table holding exactly the one row
					// that GetVersionField ensures.
					string strSQLUpdate = string.Format("UPDATE {0} SET {1} = {2}" , mstrDatabaseUpdateTable, mstrVersionField, mlngVersionField);
                    DataObjectRow.ExecuteNonQuery(strSQLUpdate);
			
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}
		}

        /// <summary>
        /// Follows the same rule as AddSQL, but the step is a delegate, for changes that need code
        /// rather than a single statement.
        /// </summary>
        public void AddMethod(int lngSequenceVersion, SQLMethod SQlMethod)
        {
            mlngVersionCount++;

            if (lngSequenceVersion > mlngVersionField)
            {
                try
                {
                    SQlMethod();

                    mlngVersionField = lngSequenceVersion;

                    string strSQLUpdate = string.Format("UPDATE {0} SET {1} = {2}", mstrDatabaseUpdateTable, mstrVersionField, mlngVersionField);
                    DataObjectRow.ExecuteNonQuery(strSQLUpdate);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

		#region Internal methods

		/// <summary>
		/// A new table is created with the version column already in it; an existing table gets the
		/// column only if it is missing. Any failure returns false, and then the constructor
		/// throws.
		/// </summary>
		private bool Initialize()
		{
			if (!HaveDatabaseUpdaterTable())
			{
				if (!CreateDatabaseUpdaterTable())
					return false;
			}
			else 
			{
				if (!HaveDatabaseVersionField() && !CreateDatabaseVersionField())
					return false;
			}
			mlngVersionField = GetVersionField();
			return true;
		}

		/// <summary>
		/// Probes by querying the table; any exception, whatever its cause, is read as the table
		/// being absent.
		/// </summary>
		private bool HaveDatabaseUpdaterTable()
		{
			string strSQL = string.Format("SELECT * FROM {0}", mstrDatabaseUpdateTable);

			try
			{
                DataObjectRow.DataSource(strSQL);
			}
			catch
			{
				return false;
			}
			return true;
		}

		private bool HaveDatabaseVersionField()
		{
			string strSQL = string.Format("SELECT {0} FROM {1};",  mstrVersionField, mstrDatabaseUpdateTable);
			try
			{
                DataObjectRow.DataSource(strSQL);
			}
			catch
			{
				return false;
			}
			return true;
		}

		private bool CreateDatabaseUpdaterTable()
		{
			string strSQL = string.Format("CREATE TABLE {0}({1} INT);", mstrDatabaseUpdateTable, mstrVersionField );
			try
			{
                DataObjectRow.ExecuteNonQuery(strSQL);
			}
			catch
			{
				return false;
			}
			return true;
		}

		private bool CreateDatabaseVersionField()
		{
			string strSQL = string.Format("ALTER TABLE {0} ADD {1} INT;", mstrDatabaseUpdateTable, mstrVersionField);
			try
			{
                DataObjectRow.ExecuteNonQuery(strSQL);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A null result is treated as an empty table: all rows are deleted and one row holding 0
		/// is inserted, so the UPDATE statements have one row to change and every step numbered 1
		/// or more runs.
		/// </summary>
		private long GetVersionField()
		{
			string strSQL = string.Format("SELECT {0} FROM {1};",  mstrVersionField, mstrDatabaseUpdateTable);

			object Resultado = null;
			try
			{
                Resultado = DataObjectRow.ExecuteScalar(strSQL);
			}
			catch (Exception ex) 
			{
				throw ex;
			}
			if (Resultado == null) 
			{
				strSQL = string.Format("DELETE FROM {0};",  mstrDatabaseUpdateTable);
                DataObjectRow.ExecuteNonQuery(strSQL);

				strSQL = string.Format("INSERT INTO {0} ({1}) VALUES(0);", mstrDatabaseUpdateTable, mstrVersionField);
                DataObjectRow.ExecuteNonQuery(strSQL);

				return 0;
			}
			else 
				return Convert.ToInt64(Resultado);
		}
		#endregion

		#endregion

		#region Variables Internal
		private string mstrDatabaseUpdateTable = "UPDATE_TABLE";
		private string mstrVersionField = "DATABASE_VERSION";
		private long mlngVersionField;
		private long mlngVersionCount;
        #endregion
    }


}
