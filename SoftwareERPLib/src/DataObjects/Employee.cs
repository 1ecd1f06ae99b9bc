/*
 * Maps rows of the Employee table to an Employee object, with one property per column read and
 * written through the DataObject indexer. Static helpers list, fetch, search, update and log in
 * employees for data-bound controls. Each select helper builds a fresh Employee or a DataSet per
 * call, so calls share no state. String getters use Convert.ToString, which reads NULL as an empty
 * string, and setters store values unchanged. CheckLogin looks up a single employee row by e-mail
 * and password.
 */
#region

using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

#endregion

namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public  class Employee : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
    {
        #region Construtor

        /// <summary>
        /// Unlike Customer, this class has no constructor that loads by id; SelectByID fills that
        /// role.
        /// </summary>
        public Employee() : base("Employee")
        {
        }

        #endregion

        #region Propriedades
        
        public Int64 ID
        {
            get {return System.Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        
        public Int64 DocumentType
        {
            // DocumentType is Int64 here. Convert.ToInt64 throws InvalidCastException if the
            // column is NULL.
            get { return System.Convert.ToInt64(this["document_type"]); }
            set { this["document_type"] = value; }
        }

        public String Name
        {
            // Convert.ToString maps DBNull to "", so every string property here reads NULL as
            // empty. Unlike Customer, the setters keep the case and nulls they are given.
            get {return System.Convert.ToString(this["name"]); }
            set { this["name"] = value; }
        }


        public String ContactName
        {
            get {return System.Convert.ToString(this["contact_name"]); }
            set { this["contact_name"] = value; }
        }

        public String Country
        {
            get {return System.Convert.ToString(this["country"]); }
            set { this["country"] = value; }
        }


        public string Document
        {
            get {return System.Convert.ToString(this["document"]); }
            set { this["document"] = value; }
        }

      
        public String Address
        {
            get {return System.Convert.ToString(this["address"]); }
            set { this["address"] = value; }
        }
        
        
        public string AdditionalAddress
        {
            get {return System.Convert.ToString(this["additional_address"]); }
            set { this["additional_address"] = value; }
        }
        
        
       
        public String City
        {
            get {return System.Convert.ToString(this["city"]); }
            set { this["city"] = value; }
        }
        
        public String State
        {
            get {return System.Convert.ToString(this["state"]); }
            set { this["state"] = value; }
        }
        
        public string ZipCode
        {
            get {return System.Convert.ToString(this["zip_code"]); }
            set { this["zip_code"] = value; }
        }
        
        public string Telephone
        {
            get {return System.Convert.ToString(this["telephone"]); }
            set { this["telephone"] = value; }
        }
        
        public String Password
        {
            get {return System.Convert.ToString(this["password"]); }
            set { this["password"] = value; }
        }
        
        public String Email
        {
            get {return System.Convert.ToString(this["email"]); }
            set { this["email"] = value; }
        }

        public String Theme
        {
            get { return System.Convert.ToString(this["theme"]); }
            set { this["theme"] = value; }
        }


        #endregion

    
        #region Sobrescrita
        /// <summary>
        /// Overrides the DataObject member so it hands back a new, empty Employee.
        /// </summary>
        override public Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Employee();
        }

        

        override protected string[] ReadOnlyFields
        {
            get
            {
                string[] oKeys = new string[] { "ID" };
                return oKeys;
            }
        }

        override protected string[] PrimaryKeyFields
        {
            get
            {
                string[] oKeys = new string[] { "ID" };
                return oKeys;
            }
        }
        #endregion

        #region Metodos da datasource

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            // The parameterless overload returns the plain table without the extra first row.
            return SelectAll(false);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll(bool blnWithAll)
        {
            string strSql;

            strSql = "select * from Employee";

            DataSet ds = DataObjectRow.DataSource(strSql);
            if (blnWithAll)
            {
                DataRow oRow;
                // The placeholder row exists only in the returned DataSet and is never written to
                // the database. Its other columns keep the NewRow defaults. If the query result
                // has no id or name column, these assignments throw ArgumentException.
                oRow = ds.Tables[0].NewRow();
                oRow["id"] = -1;
                oRow["name"] = "Todas";
                // InsertAt with index 0 puts the placeholder (id -1, name "Todas") ahead of every
                // employee row from the query.
                ds.Tables[0].Rows.InsertAt(oRow, 0);
            }

            return ds;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Employee> SelectByID(Int64 lngID)
        {
            string strSql;

            strSql = "select * from Employee where id=?";

            Employee oTmp = new Employee();
            // The id is bound to the "?" placeholder. The direct cast throws InvalidCastException,
            // rather than giving null, if SelectInternal returns another type.
            return (List<Employee>)oTmp.SelectInternal(new List<Employee>(), strSql, new object[] { lngID });
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Employee> SelectByObject(object objEmployee)
        {
            string strSql;

            strSql = "select * from Employee where id=?";

            Employee oTmp = new Employee();
            // Convert.ToInt64 turns a null argument into 0 and throws FormatException on a
            // non-numeric string.
            return (List<Employee>)oTmp.SelectInternal(new List<Employee>(), strSql, new object[] { Convert.ToInt64(objEmployee)});
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            // Only these five columns are searched, so id and document never match. The result
            // carries name, id, city and state.
            string[] oFields = new string[]{
                            "e.name",
                            "e.city",
                            "e.telephone",
                            "e.email",
                            "e.state"
                            };

            string strSql;
            // This uses the two-argument SuperLike, unlike Customer, which also passes the two
            // logic values.
            strSql = "select e.name,e.id,e.city,e.state from employee e where " + SQLFormat.SuperLike(oFields, strFindExpression);
            strSql += " order by name ";

            return Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql);
        }

        #endregion

        #region Metodos de atualizacao do objeto

        /// <summary>
        /// Update and Insert return nothing here, unlike their Customer counterparts, so callers
        /// keep using the object they passed in.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(Employee objEmployee)
        {
            
            objEmployee.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(Employee objEmployee)
        {
           
           objEmployee.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Employee objEmployee)
        {
            objEmployee.Delete();
        }
        #endregion

        #region Metodos de uso do Objeto

        public static DataObjectRow CheckLogin(string strEmail, string strPassword)
        {
           

            // Both values are bound to the placeholders in order, e-mail first and then password,
            // matching the argument order given to SelectSingle.
            string strSql = "select * from employee where email=? and password=?";


            DataObjectRow oResult = null;

            // Any exception from SelectSingle is passed on to the caller. Otherwise oResult holds
            // whatever SelectSingle returned.
            try
            {
                oResult = DataObjectRow.SelectSingle(strSql.ToString(), strEmail, strPassword);
                
            }
            catch (Exception err)
            {
                throw err;
            }

            return oResult;
           
        }

        #endregion
    }
}
