#pragma warning disable 1591
using System;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Wraps up access to the EMPLOYEE table.
    /// </summary>
    [DataObject]
    public class Employee : PsicoDataObject
    {
        /// <summary>
        /// Constructs a new <see cref="Employee"/>.
        /// </summary>
        public Employee() : base("EMPLOYEE")
	    {
        }

        public Employee(Int64 lngId) : this()
        {
            String strSql = "SELECT * FROM EMPLOYEE WHERE ID = ?";
            this.SelectInternal(strSql,lngId);
        }
        
		/// <summary>
        /// Gets/sets the value of the ID field.<br>
        /// <i>DataType:</i> Int64<br>
        /// <i>DB Type:</i> Int64<br>
        /// </summary>
        public Int64 Id
        {
		    get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the NAME field.<br>
        /// <i>DataType:</i> String<br>
        /// <i>DB Type:</i> String<br>
        /// </summary>
        public String Name
        {
		    get 
		    { 
		        // NAME, CPF and REGISTER read null as the empty string; a non-string column value
		        // would make the cast throw.
		        if (this["NAME"] == DBNull.Value)
		        {
		            return "";
		        }
		        else
		        {
		            return (String)this["NAME"];
		        }
		    }
            set { this["NAME"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the CPF field.<br>
        /// <i>DataType:</i> String<br>
        /// <i>DB Type:</i> String<br>
        /// </summary>
        public String CPF
        {
		    get 
		    {  
		        if (this["CPF"] == DBNull.Value)
		        {
		            return "";
		        }
		        else
		        {
		            return (String)this["CPF"];
		        }
		    }
            set { this["CPF"] = value; }
        }
      	/// <summary>
        /// Gets/sets the value of the REGISTER field.<br>
        /// <i>DataType:</i> String<br>
        /// <i>DB Type:</i> String<br>
        /// </summary>
        public String Register
        {
		    get 
		    {
		        if (this["REGISTER"] == DBNull.Value)
		        {
		            return "";
		        }
		        else
		        {
		            return (String)this["REGISTER"];
		        } 
		    }
            set { this["REGISTER"] = value; }
        }
        
      	public string CRF
      	{
      	    // A null CRF reads as the empty string.
      	    get { return this["crf"]==DBNull.Value ? String.Empty : this["crf"].ToString(); }
      	    set { this["crf"]=value;}
      	}
      	
		public string Region
		{
			get{return this["REGION"]==DBNull.Value ? String.Empty : this["REGION"].ToString();}
			set{this["REGION"]=value;}
		}

        /// <summary>
        /// Verifica a existência de registros que referenciem este objeto na tabela TOP_MESSAGE.
        /// </summary>
        public bool HaveTopMessageRelation()
        {
            List<Employee> p = new List<Employee>();
            String strSql = "SELECT ID FROM TOP_MESSAGE WHERE EMPLOYEE_ID = ?";
            List<Employee> lstProducts = null;

            // Uses the Employee list only as a container; just the row count matters.
            lstProducts = this.SelectInternal(p, strSql, Id) as List<Employee>;

            // True when any TOP_MESSAGE row references this employee, which is worth checking
            // before a delete.
            return lstProducts.Count > 0;
        }

        /// <summary>
        /// Verifica a existência de registros que referenciem este objeto na tabela REL_DRUGSTORE_EMPLOYEE.
        /// </summary>
        public bool HaveDrugstoreRelation()
        {
            List<Employee> p = new List<Employee>();
            String strSql = "SELECT ID FROM REL_DRUGSTORE_EMPLOYEE WHERE EMPLOYEE_ID = ?";
            List<Employee> lstProducts = null;

            lstProducts = this.SelectInternal(p, strSql, Id) as List<Employee>;

            // True when any drugstore link references this employee.
            return lstProducts.Count > 0;
        }

		/// <summary>
		/// Gets a list of all of the EMPLOYEE objects in the database.
		/// </summary>
		/// <returns>Returns the list of all of the EMPLOYEE objects in the database.</returns>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Employee> SelectAll ()
		{
			return new Employee().SelectInternal( new List<Employee>(),"select * from EMPLOYEE") as List<Employee>;
		}

        //Selecina o Objeto Employee pelo cpf
        public static List<Employee> SelectByCpf(string cpf)
        {
            Employee p = new Employee();
            List<Employee> results = new List<Employee>();
            String strSql = "SELECT * FROM EMPLOYEE WHERE CPF = ?";
            
            // Returns a list, empty when no employee has this CPF, and can hold several if CPF
            // values repeat.
            return p.SelectInternal(results, strSql, cpf) as List<Employee>;
        }

		//SELECT PARA GRID
		[DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length,string strFind)
        {   
        	StringBuilder strSql      = new StringBuilder();    
        	string[] fields           = { "Name" };
        	
        	strSql.Append("SELECT ");
			strSql.Append(SQLFormat.Limit(length));
			strSql.Append(SQLFormat.OffSet(offset));        	
        	strSql.Append(" * FROM employee ");
        	strSql.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,strFind,SQLFormat.EnumSQLLogic.LIKE,SQLFormat.EnumSQLLogic.OR));
			strSql.Append(" ORDER BY name");

            return  DataObjectRow.DataSource(strSql.ToString());           
        }    

		//RETORNA QUANTIDADE DE PAGINAS
        public static int GetPagesCount(int rowsPerPage,string filter)
        {
        	Employee em               = new Employee();
        	StringBuilder strSql      = new StringBuilder();    
        	string[] fields           = { "Name" };
        	
        	//WITHOUT LIMIT
        	strSql.Append("SELECT COUNT(id) FROM employee ");
        	strSql.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,filter,SQLFormat.EnumSQLLogic.LIKE,SQLFormat.EnumSQLLogic.OR));
        	String sqlCount           = strSql.ToString();
            int rowsCount             = Convert.ToInt32(em.InternalExecuteScalar(sqlCount));
            // The page count derives from the same name filter that SelectToGridView uses, so the
            // two must match.
            uint pagesCount           = (uint)DataObjectUtils.CalculatePagesCount(rowsCount,rowsPerPage);          
          		 	
        	return (int)pagesCount;
        }

        //INSERT
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Employee Insert(Employee e)
        {
            return (Employee)e.Insert();
        }

        //UPDATE
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Employee Update(Employee e)
        {
            return (Employee)e.Update();
        }

        //DELETE
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Employee e)
        {
            e.Delete();
        }


        public override DataObject CreateNew()
        {
            return new Employee();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }


        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }
		
		
		//RETORNA UMA LINHA
		public static DataRow SelectRow(DataRow objOldDataRow)
        {           
        	String strSql = "SELECT * FROM EMPLOYEE WHERE ID = ?";
        	DataSet objDataSet = DataObjectRow.DataSource(strSql, objOldDataRow["id"]);  
			// Throws when the id is gone, since Rows[0] is read without a count check.
			return objDataSet.Tables[0].Rows[0];       
        }
    }
}
#pragma warning restore 1591
