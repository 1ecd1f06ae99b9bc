/*
 * Maps one table row to a case-insensitive table of field values and turns that table into SQL.
 * Subclasses supply the table name and list the read-only and primary-key fields, then fill fields
 * through the indexer, Add or Set. Insert, Update and Delete build statements with ? placeholders
 * from those fields and collect the values in the same order. LoadParameters and AddParameter bind
 * those values to a command from the default factory, while the select helpers copy reader columns
 * back into fields. Every database call enters a SwitchCriticalSection on the connection, opens it
 * only if it was closed and closes it again only in that case; failures come back as
 * DataObjectException carrying the command.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Configuration;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
	/// <summary>
	/// Encapsulates one Record in a relational database.
	/// </summary>
	public abstract class DataObject
	{			
		const int CINT_MAX_TRY = -1;
		#region Protected region
		/// <summary>
		/// Concatenated directly into every generated statement, so it must be a table name the
		/// database accepts as written.
		/// </summary>
		protected string mstrTableName;		

		#endregion					
	
		/// <summary>
		/// Field values keyed by lowercased name. A key holding DBNull is written as SQL null,
		/// while a missing key makes the indexer return null. The order of its keys sets column and
		/// placeholder order in Insert and Update.
		/// </summary>
		private Hashtable mobjFieldsHash = new Hashtable();

		/// <summary>
		/// Taken from the default factory in the constructor. Every query method opens it only when
		/// it finds it closed and closes it only in that case, so a caller that opened it keeps it
		/// open.
		/// </summary>
		private IDbConnection mobjConnection;
		/// <summary>
		/// Set by the indexer and never reset in this class, so once any field receives a different
		/// reference, IsChanged stays true.
		/// </summary>
		private bool mblnChanged = false;
				
		/// <summary>
		/// Compared case-insensitively by IsReadOnlyField. These fields are left out of INSERT
		/// columns, UPDATE SET and the read-back WHERE.
		/// </summary>
		protected abstract string[] ReadOnlyFields{get;}
		/// <summary>
		/// Order here fixes WHERE and ORDER BY order in generated statements. With an empty list,
		/// Update and Delete get no WHERE and Insert skips reading keys back.
		/// </summary>
		protected abstract string[] PrimaryKeyFields{get;}

		/// <summary>
		/// Used by SelectInternal(IList, ...) to make one fresh instance per result row.
		/// </summary>
		public abstract DataObject CreateNew();
		
		/// <summary>
		/// Names are lowercased on both read and write, so "Name" and "NAME" reach one entry. An
		/// unknown field reads as null rather than throwing.
		/// </summary>
		protected object this[string strField]
		{
			get					
			{
				return mobjFieldsHash[strField.ToLower()];
			}
			set	
			{
				// The check is reference inequality: an int 5 boxed again counts as different from
				// a stored 5, and an equal string counts unless it is the same instance.
				if(((object)(mobjFieldsHash[strField.ToLower()])) != value)
					mblnChanged = true;
				mobjFieldsHash[strField.ToLower()] = value;
			}
		}
         #region Construtores
		/// <summary>
		/// Creates a DataObject and assocates it with the specified table.
		/// </summary>
		/// <param name="tableName"></param>
		public DataObject(string tableName)
		{
			// Runs the overridable factory setup before the connection is read, because the next
			// lines need FactoryManager's default factory to exist.
			this.InstallFactory();															
			
			mstrTableName = tableName;			
			
			mobjConnection = FactoryManager.Instance.DefaultFactory.Connection;
		}

		~DataObject()
		{
			this.Dispose(false);
		}
		#endregion		
		/// <summary>
		/// Dispose(bool) releases nothing here, so this call only keeps the finalizer from running.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		private void Dispose(bool disposing)
		{
		}
		#region Metodos para Adicionar e setar o valor de um campo

		/// <summary>
		/// Add and Set both go through the indexer, so they lowercase the name and can set the
		/// change flag.
		/// </summary>
		protected void Add(string strName, object strValue)
		{
			this[strName] = strValue;
		}

		protected void Set(string fieldName, object fieldValue)
		{
			this[fieldName] = fieldValue;
		}
		#endregion

		#region Metodos de Manipulacao de dados INSERT,DELETE E UPDATE
		/// <summary>
		/// Insert
		/// </summary>
		/// <returns>DataObject</returns>
		protected DataObject InternalInsert(bool boolReturnID)
		{ 
			bool blnOpen = false;
			Factory fac = FactoryManager.Instance.DefaultFactory;
            
			IDbCommand command = fac.CreateCommand();
			ArrayList objParamList = new ArrayList();
			// Locks on the connection only while SwitchCriticalSection.SwitchLock is on.
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					command.Connection = mobjConnection;
                
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("INSERT INTO "+this.mstrTableName+" ( ");
					StringBuilder strValues = new StringBuilder();
					strValues.Append(" values ( ");			
					int intCount =0;
					// Columns and values grow in one pass over the same keys, so the Nth column
					// lines up with the Nth value and the Nth ? with the Nth list entry. Example:
					// if the hashtable yields name="Ann" then note=DBNull, the result is "INSERT
					// INTO t ( name,note) values ( ?,null)" with one parameter.
					foreach(string strField in this.mobjFieldsHash.Keys)
					{						
						if(!IsReadOnlyField(strField))
						{
							if(intCount != 0)
							{
								strSQL.Append(","+strField);																						
								if(this[strField] == null)
									strValues.Append(",null");
								else
								{
									if(this[strField].GetType().FullName != "System.DBNull")
										strValues.Append(",?");
									else
										strValues.Append(",null");
								}
							}
							else
							{
								strSQL.Append(strField);																						
								if(this[strField] == null)
									strValues.Append("null");
								else
								{
									if((this[strField].GetType().FullName != "System.DBNull"))
										strValues.Append("?");
									else
										strValues.Append("null");
								}
									
							}
							// DBNull values stay out of the list, as the literal null written for them
							// takes no placeholder.
							if(this[strField] != null && this[strField] != DBNull.Value)
								objParamList.Add(this[strField]);
							intCount ++;
						}
					}
					strSQL.Append(")"+strValues+")");
					// Parameters are named "0", "1", ... in list order, and the SQL text then
					// passes through the factory's ReplaceParametersSQL.
					this.LoadParameters(objParamList,command,fac);
					command.CommandText = fac.ReplaceParametersSQL(strSQL.ToString());                				   
					// Remembers whether the connection was already open, so the finally block
					// closes it only when this method opened it.
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
					command.ExecuteNonQuery();

					
					// Reads the new row's keys back by finding rows that match the values just
					// inserted and taking the highest key. With PrimaryKeyFields {"ID"} and fields
					// name="Ann", age=3, this runs "SELECT ID FROM t WHERE name like ? AND age=?
					// order by ID desc".
					if(boolReturnID)
					{							
						// A fresh command starts with no parameters, so the insert's bound values
						// are not carried into the lookup.
						command = fac.CreateCommand();
						command.Connection = mobjConnection;
						
						objParamList.Clear(); 
						StringBuilder strGetInsertedSql = new StringBuilder();
						strGetInsertedSql.Append("SELECT ");
						intCount =0;
						foreach(string strKey in this.PrimaryKeyFields)
						{
							if(intCount != 0)
							{
								strGetInsertedSql.Append(", ");
							}
							strGetInsertedSql.Append(strKey);												   
							intCount++;
						}
						// With no primary key fields nothing is queried, and the object keeps only
						// what was set before the insert.
						if(intCount!=0)
						{
							strGetInsertedSql.Append(" FROM ").Append(mstrTableName);				
						
							intCount = 0;                
							foreach(string strField in this.mobjFieldsHash.Keys)
							{
								// Null, DBNull, read-only and byte-array fields are left out of
								// the match, so a blob column never enters the WHERE. Strings are
								// matched with like, so % or _ inside a value acts as a wildcard.
								if(this[strField] !=null && this[strField] != DBNull.Value && !IsReadOnlyField(strField) && this[strField].GetType().FullName != "System.Byte[]")
								{
									if(intCount != 0)
										strGetInsertedSql.Append(" AND ");
									else
										strGetInsertedSql.Append(" WHERE ");
									
									if(this[strField] is String)
										strGetInsertedSql.Append(strField+" like ? ");							
									else
										strGetInsertedSql.Append(strField+"=? ");							

									objParamList.Add(this[strField]);
									intCount ++;
								}
							}					
							strGetInsertedSql.Append(" order by ");
							intCount=0;
							foreach(string strKey in this.PrimaryKeyFields)
							{
								if(intCount !=0)
									strGetInsertedSql.Append(",");
								strGetInsertedSql.Append(strKey+" desc ");
								intCount++;
							}
							this.LoadParameters(objParamList,command,fac);
							command.CommandText = fac.ReplaceParametersSQL(strGetInsertedSql.ToString());
							IDataReader objReader = command.ExecuteReader();
							// Only the first row, the one with the highest key among the matches,
							// is copied back, and the indexer lowercases its column names.
							if(objReader.Read())
							{
								for(intCount=0;intCount<objReader.FieldCount;intCount++)
								{                               
									this.Add(objReader.GetName(intCount),objReader[intCount]);
								}
							}
							objReader.Close();					
						}
					}
				}
				catch(Exception ex)
				{
					// Any failure, including one in the read-back, is rethrown with the command
					// variable as last assigned.
					throw new DataObjectException(command,ex);
				}
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}                
                          												
				return this;
			}
		}
		/// <summary>
		/// Delete this DataObject
		/// </summary>
		/// <returns>void</returns>
		protected void InternalDelete()
		{
			bool blnOpen = false;

			IDbCommand command = null;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					Factory fac = FactoryManager.Instance.DefaultFactory;
					command = fac.CreateCommand();
					command.Connection = mobjConnection;   
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("DELETE FROM  "+this.mstrTableName);
					//campo=? 
				
					int intCount = 0;                
					// Each key becomes a parameter named after the key itself. A key field must
					// hold a non-null value, since AddParameter reads its type.
					foreach(string strKey in this.PrimaryKeyFields)
					{
						if(intCount != 0)
							strSQL.Append(" AND ");
						else
							strSQL.Append(" WHERE ");
						strSQL.Append(strKey+"=?");

						this.AddParameter(strKey,this[strKey],command,fac);

						intCount ++;
					}
					command.CommandText = fac.ReplaceParametersSQL(strSQL.ToString());
				   
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
					command.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(command,ex);
				}			
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}                
			}
		}
		#endregion

		#region Metodos de Consulta
		/// <summary>
		/// Execute Non Query
		/// </summary>
		/// <returns>Number of affected records</returns>
		protected long InternalExecuteNonQuery(string strSQL, params object[] objParams)
		{
			object objReturn = 0;

			bool blnOpen = false;

			IDbCommand command = null;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					Factory fac = FactoryManager.Instance.DefaultFactory;
					command = fac.CreateCommand();
					command.Connection = mobjConnection;   
					command.CommandText = fac.ReplaceParametersSQL(strSQL);		
					// Callers write ? placeholders in strSQL and pass values in the same order;
					// the values are bound as "0", "1", ...
					this.LoadParameters(this.BuildParameters(objParams),command,fac);
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
					objReturn = command.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(command,ex);
				}			
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}
				// ExecuteNonQuery's int count is widened to long and is whatever the provider
				// reports for the statement.
				return Convert.ToInt64(objReturn);
			}
		}

		/// <summary>
		/// Execute Scalar
		/// </summary>
		/// <param name="strSQL"></param>
		/// <returns>First column of the first record</returns>
		protected object InternalExecuteScalar(string strSQL, params object[] objParams)
		{
			object objReturn = 0;
			bool blnOpen = false;
			IDbCommand command = null;

			using(new SwitchCriticalSection(this.mobjConnection))
			{
				try
				{
					Factory fac = FactoryManager.Instance.DefaultFactory;
					command = fac.CreateCommand();
					command.Connection = mobjConnection;   
					command.CommandText = fac.ReplaceParametersSQL(strSQL);
					this.LoadParameters(this.BuildParameters(objParams),command,fac);
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
					// A query with no rows makes ExecuteScalar return null, and a SQL NULL in the
					// first cell comes back as DBNull; both are returned unchanged.
					objReturn = command.ExecuteScalar();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(command,ex);
				}			
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}
				return objReturn;
			}       
		}
		/// <summary>
		/// Retorna TRUE caso o Select passado como parametro retornar registros
		/// </summary>
		/// <param name="strSQL">SQL</param>
		/// <returns>bool</returns>
		protected bool InternalHasRows(string strSQL, params object[] objParams)
		{
		    Factory fac = FactoryManager.Instance.DefaultFactory;	
			// The adapter only holds the command. The query runs through a reader that stops after
			// one Read, so true means at least one row.
			IDbDataAdapter adapter = fac.CreateDataAdapter();
			adapter.SelectCommand = fac.CreateCommand();
			adapter.SelectCommand.CommandText = fac.ReplaceParametersSQL(strSQL);
			adapter.SelectCommand.Connection = mobjConnection;				
			
			this.LoadParameters(this.BuildParameters(objParams),adapter.SelectCommand,fac);
                        
			bool blnOpen = false;
			bool blnHasRows = false;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}

					IDataReader reader = adapter.SelectCommand.ExecuteReader();
				
					if(reader.Read())
						blnHasRows = true;
					reader.Close();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(adapter.SelectCommand,ex);
				}
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}                
				return blnHasRows;
			}
		}

		/// <summary>
		/// Select a DataObject by its ID
		/// </summary>
		/// <returns>Number of records loaded</returns>
		protected int InternalSelect(long iValue)
		{
			// Shorthand for a column literally named ID.
			return InternalSelect("ID" , iValue);			
		}
		
		protected int InternalSelect(string sField , long iValue)
		{
			int intReturn = 0;			
			Factory fac = FactoryManager.Instance.DefaultFactory;

			IDbCommand command = fac.CreateCommand();
			// The value is concatenated into the text as a number, not bound: sField "code" and 42
			// give "SELECT * FROM t WHERE code = 42". sField is inserted as written.
			string strSQL = "SELECT * FROM "+this.mstrTableName+" WHERE "+sField+" = "+iValue;
			command.CommandText = fac.ReplaceParametersSQL(strSQL);
			command.Connection = mobjConnection;
			using(new SwitchCriticalSection(this.mobjConnection))
			{
			// Here the connection is opened before the try, so an Open failure propagates as the
			// provider's own exception.
			bool blnOpen = this.mobjConnection.State == ConnectionState.Open;
			if (!blnOpen)
			{
				command.Connection.Open();
			}
			try
			{
				IDataReader reader = command.ExecuteReader();
				// Only the first row is loaded, so the result is 1 when a row matched and 0
				// otherwise. With no match the existing fields stay as they were.
				if (reader.Read())
				{
					for (int i = 0; i < reader.FieldCount; ++i)
					{
						this.Add(reader.GetName(i), reader[i]);
					}
					intReturn++;
				}
				reader.Close();
			}
			catch(Exception ex)
			{
				throw new DataObjectException(command,ex);
			}			
			finally
			{
				if(!blnOpen)
					command.Connection.Close();
			}
			}
			return intReturn;
		}

		public object Get(string strName)
		{
			return this[strName];
		}

		/// <summary>
		/// DBNull yields defaultValue, and a non-string value throws InvalidCastException from the
		/// cast.
		/// </summary>
		public string Get(string strName, string defaultValue)
		{
			if(this[strName] != null)
			{
				if(this[strName] != DBNull.Value)
					return (string)this[strName];
				else 
					return defaultValue;
			}
			else
				return "";
		}

		/// <summary>
		/// Convert.ToInt64 rounds to even, so a decimal 2.5 becomes 2. A value outside the long
		/// range throws OverflowException.
		/// </summary>
		public long Get(string strName, long defaultValue)
		{
			if(this[strName] != null)
			{
				if(this[strName] != DBNull.Value)
					return Convert.ToInt64(this[strName]);
				else
					return defaultValue;
			}
			else
				return  defaultValue;
		}

        public double Get(string strName, double defaultValue)
        {
            if(this[strName] != null)
            {
                if(this[strName] != DBNull.Value)
                    return Convert.ToDouble(this[strName]);
                else
                    return defaultValue;
            }
            else
                return  defaultValue;
        }

		/// <summary>
		/// Convert.ToBoolean maps numbers by zero, so 1 gives true and 0 gives false. A string must
		/// read "True" or "False".
		/// </summary>
		public Boolean Get(string strName, Boolean defaultValue)
		{
			if(this[strName] != null)
			{
				if(this[strName] != DBNull.Value)
					return Convert.ToBoolean(this[strName]);
				else
					return defaultValue;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// The stored value is cast, so it must already be a byte array.
		/// </summary>
		public byte[] Get(string strName, byte[] defaultValue)
		{	
			if(this[strName] != null)
			{
				if(this[strName] != DBNull.Value)
					return (byte[])this[strName];
				else
					return defaultValue;
			}
			else
				return null;
		}

		/// <summary>
		/// This is a cast, not a conversion, so a value stored as a string throws
		/// InvalidCastException.
		/// </summary>
		public DateTime Get(string strName, DateTime defaultValue)
		{
			if(this[strName] != null)
			{
				if(this[strName] != DBNull.Value)
					return (DateTime)this[strName];
				else
					return defaultValue;
			}
			else
				return  defaultValue;
		}
		/// <summary>
		/// Takes only the hours, minutes and seconds of defaultValue and puts them on a fixed date.
		/// TimeSpan 1.02:30:15 gives a time of 02:30:15 because the day part is dropped.
		/// </summary>
		protected DateTime GetDateTime(string strName, TimeSpan defaultValue)
		{
			if(this[strName] != null && this[strName] != DBNull.Value)
				return (DateTime)this[strName];			
			return new DateTime(1976,1,1,defaultValue.Hours,defaultValue.Minutes,defaultValue.Seconds);
		}
        
		/// <summary>
		/// This is a cast, so the stored value must already be a TimeSpan.
		/// </summary>
		protected TimeSpan Get(string strName, TimeSpan defaultValue)
		{
			if(this[strName] != null)
			{
				if(this[strName] != DBNull.Value)
				{					
					return (TimeSpan)this[strName];
				}
				else
					return defaultValue;
			}
			else
				return  defaultValue;
		}

		/// <summary>
		/// Limpa o buffer
		/// </summary>
		protected void Clear()
		{
			// Removes every field, keys included, and leaves the IsChanged flag as it was.
			this.mobjFieldsHash.Clear();						
		}


		/// <summary>
		/// Fills a table of the DataSet with the result of the query
		/// </summary>
		protected void InternalFill( DataSet dataSet , String strTable, string strSQL , params object[] objParams)
		{
			bool blnOpen= false;
			Factory fac = FactoryManager.Instance.DefaultFactory;
			// Fill needs the factory's adapter to derive from DbDataAdapter; any other
			// IDbDataAdapter fails the cast inside the try and surfaces as DataObjectException.
			// Rows go to the DataSet table named strTable, which Fill creates when it is missing.
			IDbDataAdapter adapter = fac.CreateDataAdapter();    	
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					
					adapter.SelectCommand = fac.CreateCommand();
					adapter.SelectCommand.CommandText = fac.ReplaceParametersSQL(strSQL);
					adapter.SelectCommand.Connection = this.mobjConnection;					
					this.LoadParameters(this.BuildParameters(objParams),adapter.SelectCommand,fac);
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
					((System.Data.Common.DbDataAdapter)adapter).Fill(dataSet,strTable);
				}
				catch(Exception ex)
				{
					throw new DataObjectException(adapter.SelectCommand,ex);
				}
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}
			}
		}
		#endregion
		
		#region Metodos Privados
	
		/// <summary>
		/// Acts only inside a web request and only when no default factory exists, reading the
		/// connection string from the AppStrConnection app setting. Elsewhere an override or
		/// earlier setup must install the factory before any DataObject is built.
		/// </summary>
		protected virtual void InstallFactory()
		{			
			if(HttpContext.Current != null)
			{
				if(FactoryManager.Instance.DefaultFactory == null)
				{
					string strConnection = System.Configuration.ConfigurationManager.AppSettings ["AppStrConnection"];
					FactoryManager.Instance.InstallFactory(strConnection);
				}															
			}
		}

		/// <summary>
		/// Load a list of values as parameters of a command.
		/// </summary>
		/// <param name="objParametersList">ParameterList contendo os parametros.</param>
		/// <param name="command">Command para atribuição dos parametros.</param>
		/// <param name="fac">Tipo de Factory a ser utilizada.</param>
		private void LoadParameters(ArrayList objParametersList, IDbCommand command , Factory fac)
		{
			// Names follow list position, "0" for the first value, so the list order must match
			// the order of ? in the SQL text.
			int intCount =0;
			foreach(object objValue in objParametersList)
			{
				AddParameter((intCount++).ToString(),objValue,command,fac);
			}
		}
        
		/// <summary>
		/// Appends one new object per row to objList and returns that same list; rows already in
		/// the list stay.
		/// </summary>
		protected IList SelectInternal(IList objList,string strSQL, params object[] objParams)
		{
			
			Factory fac = FactoryManager.Instance.DefaultFactory;
			IDbDataAdapter adapter = fac.CreateDataAdapter();
			adapter.SelectCommand = fac.CreateCommand();
			adapter.SelectCommand.CommandText = fac.ReplaceParametersSQL(strSQL);
			adapter.SelectCommand.Connection = mobjConnection;				
			
			this.LoadParameters(this.BuildParameters(objParams),adapter.SelectCommand,fac);
             			
			bool blnOpen = false;
			DataObject row = null;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
            
					IDataReader reader = adapter.SelectCommand.ExecuteReader();
					while(reader.Read())
					{
						row = CreateNew();
						for (int i = 0; i < reader.FieldCount; ++i)
						{
							// Setting through the indexer marks each new row as changed.
							row[reader.GetName(i)] = reader[i];                    					                    
						}
						objList.Add(row);
					}
					reader.Close();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(adapter.SelectCommand,ex);
				}
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}
				return objList;
			}
		}
        
		/// <summary>
		/// Copies the first row's columns into this object and returns it. With no rows nothing
		/// changes, and fields absent from the result keep their earlier values because the table
		/// is not cleared.
		/// </summary>
		protected DataObject SelectInternal(string strSQL, params object[] objParams)
		{
			
			Factory fac = FactoryManager.Instance.DefaultFactory;
			IDbDataAdapter adapter = fac.CreateDataAdapter();
			adapter.SelectCommand = fac.CreateCommand();
			adapter.SelectCommand.CommandText = fac.ReplaceParametersSQL(strSQL);
			
			adapter.SelectCommand.Connection = this.mobjConnection;				
			
			this.LoadParameters(this.BuildParameters(objParams),adapter.SelectCommand,fac);
             
			bool blnOpen = false;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{                    
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{                        
						this.mobjConnection.Open();                        
					}
					IDataReader reader = adapter.SelectCommand.ExecuteReader();
					if(reader.Read())
					{
						for (int i = 0; i < reader.FieldCount; ++i)
						{
							this[reader.GetName(i)] = reader[i];                    					                    
						}
					}
					reader.Close();
                
				}
				catch(Exception ex)
				{
					throw new DataObjectException(adapter.SelectCommand,ex);
				}
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}
				return this;
			}
		}

		/// <summary>
		/// Turns the params array into the list LoadParameters takes. A null array, as from passing
		/// null explicitly, gives an empty list.
		/// </summary>
		private ArrayList BuildParameters(object[] objParams)
		{
			ArrayList objList = new ArrayList();
			if(objParams!=null)
			{
				for(int i =0;i<objParams.Length;i++)
					objList.Add(objParams[i]);
			}
			return objList;
		}
		/// <summary>
		/// Adiciona o parametro ao comando.
		/// </summary>
		/// <param name="strName">Name of the parameter.</param>
		/// <param name="objValue">Value of the parameter.</param>
		/// <param name="command"> IDataCommand para adicionar o parametro</param>
		/// <param name="fac">Tipo de Factory para coercao da variavel</param>
		private void AddParameter(string strName, object objValue, IDbCommand command , Factory fac)
		{		
			 // Dispatches on the value's full type name, so a null value throws
			 // NullReferenceException. A type not listed, such as byte or Guid, reaches the
			 // default branch and throws InvalidOperationException, while DBNull adds nothing.
			 switch(objValue.GetType().FullName)
			{
			   	// The string's length is passed as the parameter size, so an empty string gets
			   	// size 0.
			   	case "System.String"  : command.Parameters.Add(fac.CreateDataParameter(strName,((string)objValue).Length,false,(string)objValue,ParameterDirection.Input,DataRowVersion.Current));
										break;
				case "System.DateTime": command.Parameters.Add(fac.CreateDataParameter(strName,true,(DateTime)objValue,ParameterDirection.Input,DataRowVersion.Current));
										break;
				case "System.TimeSpan": command.Parameters.Add(fac.CreateDataParameter(strName,true,(TimeSpan)objValue,ParameterDirection.Input,DataRowVersion.Current));
										break;										
				// Double and Decimal take the factory's numeric parameter, typed Decimal and holding
				// the whole value, so 1234567.89 is sent as 1234567.89 and not rounded to a Single.
				case "System.Double"  :
				// The Convert.ToSingle value only selects the factory overload; DbType and Value
				// are overwritten on the next two lines.
				case "System.Decimal" : IDbDataParameter objNumber = fac.CreateDataParameter(strName,true,Convert.ToSingle(objValue),ParameterDirection.Input,DataRowVersion.Current);
										objNumber.DbType = DbType.Decimal;
										objNumber.Value = Convert.ToDecimal(objValue);
										command.Parameters.Add(objNumber);
										break;
				case "System.Single"  : command.Parameters.Add(fac.CreateDataParameter(strName,true,(Single)objValue,ParameterDirection.Input,DataRowVersion.Current));
										break;
				case "System.Int16"	  :
				case "System.UInt32"  : 
				case "System.UInt64"  :				
				case "System.Int32"   :
				// The listed integer types are widened to Int64, so Int16 7 becomes 7L. A UInt64
				// above Int64.MaxValue throws OverflowException from Convert.ToInt64.
				case "System.Int64"   : command.Parameters.Add(fac.CreateDataParameter(strName,true,(Int64)Convert.ToInt64(objValue),ParameterDirection.Input,DataRowVersion.Current));
										break;
				case "System.Boolean" : command.Parameters.Add(fac.CreateDataParameter(strName,true,Convert.ToBoolean(objValue),ParameterDirection.Input,DataRowVersion.Current));
										break;
				case "System.Byte[]"  : command.Parameters.Add(fac.CreateDataParameter(strName,true,(Byte[])objValue,ParameterDirection.Input,DataRowVersion.Current));
										break;
				case "System.DBNull"  : break;
				default			      : throw new InvalidOperationException("Tipo de variavel não identificado na consulta !!!!");
			}
		}
		private bool IsReadOnlyField(string strField)
		{
			// A linear, case-insensitive scan of ReadOnlyFields, done anew on every call.
			foreach(string strReadOnlyField in ReadOnlyFields)
			{
				if(strReadOnlyField.ToLower() == strField.ToLower())
					return true;
			}
			return false;
		}
        
		#endregion

		#region Metodos publicos        
		public virtual bool IsChanged()
		{
			return mblnChanged;
		}
		

		#region Primitives
		/// <summary>
		/// Always reads the generated keys back after inserting, so the object ends up holding the
		/// key values of the matching row when one is found.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public virtual DataObject Insert()
		{			
			return this.InternalInsert(true);
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public virtual DataObject Update()
		{						
			Factory fac = FactoryManager.Instance.DefaultFactory;
			IDbCommand command = fac.CreateCommand();
			bool blnOpen = false;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					command.Connection = mobjConnection;
					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("UPDATE "+this.mstrTableName+" SET ");
					// nome_field=value, nome_field2=value2
				
					ArrayList lstWhereParameters = new ArrayList();
                
					int intCount = 0;                
					// SET lists every non-read-only field, keys included unless they are marked
					// read-only, and null or DBNull is written as a literal null with no
					// parameter. SET values enter the list first and key values after, matching
					// the order of ?. Example: name="Ann" and id=5, with id read-only and the key,
					// give "UPDATE t SET name=? WHERE id=?" bound to "Ann", 5.
					foreach(string strField in this.mobjFieldsHash.Keys)
					{
						if(!IsReadOnlyField(strField))
						{    
							if(intCount != 0)
								strSQL.Append(",");                            
                        
							if(this[strField] == null)
								strSQL.Append(strField+"=null");
							else
							{
								if(this[strField] == DBNull.Value)
									strSQL.Append(strField+"=null");							
								else
								{
									strSQL.Append(strField+"=?");
									lstWhereParameters.Add(this[strField]);
								}
							}
							intCount ++;
						}						
					}				                

					intCount = 0;                
					// With no primary key fields the statement has no WHERE and updates every row.
					// Each key must hold a non-null value for AddParameter.
					foreach(string strKey in this.PrimaryKeyFields)
					{
						if(intCount != 0)
							strSQL.Append(" AND ");
						else
							strSQL.Append(" WHERE ");
						strSQL.Append(strKey+"=?");
						lstWhereParameters.Add(this[strKey]);
						intCount ++;
					}
								

					this.LoadParameters(lstWhereParameters,command,fac);
					command.CommandText = fac.ReplaceParametersSQL(strSQL.ToString());
				   
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}                    
					command.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(command,ex);
				}			
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}
				return this;
			}
		}


		[DataObjectMethod(DataObjectMethodType.Delete)]
		public virtual void Delete()
		{	
			bool blnOpen = false;

			IDbCommand command = null;
			using(new SwitchCriticalSection(this.mobjConnection))
			{ 
				try
				{
					Factory fac = FactoryManager.Instance.DefaultFactory;
					command = fac.CreateCommand();
					command.Connection = mobjConnection;   

					
					ArrayList lstWhereParameters = new ArrayList();

					StringBuilder strSQL = new StringBuilder();
					strSQL.Append("DELETE FROM  "+this.mstrTableName);
					//campo=? 
				
					int intCount = 0;                
					// Builds the same WHERE as InternalDelete, but parameters are named by
					// position through LoadParameters. With no primary key fields, every row of
					// the table is deleted.
					foreach(string strKey in this.PrimaryKeyFields)
					{
						if(intCount != 0)
							strSQL.Append(" AND ");
						else
							strSQL.Append(" WHERE ");

						strSQL.Append(strKey+"=?");
						lstWhereParameters.Add(this[strKey]);
						intCount ++;
					}

					this.LoadParameters(lstWhereParameters,command,fac);

					command.CommandText = fac.ReplaceParametersSQL(strSQL.ToString());
				   
					blnOpen = this.mobjConnection.State == ConnectionState.Open;
					if(!blnOpen)
					{
						this.mobjConnection.Open();
					}
					command.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					throw new DataObjectException(command,ex);
				}			
				finally
				{
					if(!blnOpen)
						this.mobjConnection.Close();
				}                
			}
		}
		#endregion
		#endregion
	}
}
