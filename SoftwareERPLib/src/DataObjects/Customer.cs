/*
 * Maps rows of the CUSTOMER table to a Customer object. It also offers static select, search,
 * insert, update and delete helpers, marked with DataObject attributes so data-bound controls can
 * call them. Each property reads and writes one named column through the DataObject indexer, so
 * getters return whatever the last select loaded into that instance. The id constructor loads one
 * row with a parameterized query. The static helpers each build a fresh Customer or return a
 * DataSet made straight from SQL, so calls share no state. Text getters read NULL as an empty
 * string, and several text setters store upper case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public class Customer : DataObject
    {
        private const string _SqlTableName = "CUSTOMER";

        public Customer()
            : base(_SqlTableName)
        { }

        public Customer(long lngCustomerID)
            : this()
        {
            // The id is bound to the "?" placeholder rather than formatted into the SQL text.
            SelectInternal("SELECT * FROM customer WHERE id=?", lngCustomerID);
        }

        // --CUSTOMER
        //   ID INT8 NOT NULL PRIMARY KEY,
        //   DOCUMENT_TYPE INT4 NOT NULL,
        //   NAME VARCHAR(150) NOT NULL,
        //   CONTACT_NAME VARCHAR(150),
        //   COUNTRY INT4,
        //   DOCUMENT VARCHAR(20) NOT NULL,
        //   ADDRESS VARCHAR(150),
        //   ADDITIONAL_ADDRESS VARCHAR(150),
        //   CITY VARCHAR(100),
        //   STATE CHAR(2),
        //   ZIP_CODE CHAR(10),
        //   TELEPHONE VARCHAR(20),
        //   PASSWORD VARCHAR(20),
        //   EMAIL VARCHAR(100),
        //   VENDOR_ID INT8


        public long ID
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public int DocumentType
        {
            // Convert.ToInt32 throws InvalidCastException on DBNull, but the schema above declares
            // this column NOT NULL, so a row loaded from the table has a value here.
            get { return Convert.ToInt32(this["document_type"]); }
            set { this["document_type"] = value; }
        }

        public String Name
        {
            // Convert.ToString turns DBNull into an empty string, so a NULL column reads as "".
            // Every string getter in this class works the same way.
            get { return Convert.ToString(this["name"]); }
            // Null is stored as null. Any other name is upper-cased with the current culture, so
            // "maria" is stored as "MARIA". ContactName, Address and City do the same.
            set { this["name"] = value == null ? null : value.ToUpper(); }
        }

        public String ContactName
        {
            get { return Convert.ToString(this["contact_name"]); }
            set { this["contact_name"] = value == null ? null : value.ToUpper(); }
        }

        public String Country
        {
            get { return Convert.ToString(this["country"]); }
            set { this["country"] = value; }
        }

        public String Document
        {
            get { return Convert.ToString(this["document"]); }
            set { this["document"] = value; }
        }

        public String Address
        {
            get { return Convert.ToString(this["address"]); }
            set { this["address"] = value == null ? null : value.ToUpper(); }
        }

        /// <summary>
        /// Unlike Address, this setter keeps the case it is given.
        /// </summary>
        public String AdditionalAddress
        {
            get { return Convert.ToString(this["additional_address"]); }
            set { this["additional_address"] = value; }
        }

        public String City
        {
            get { return Convert.ToString(this["city"]); }
            set { this["city"] = value == null ? null : value.ToUpper(); }
        }

        public String State
        {
            get { return Convert.ToString(this["state"]); }
            set { this["state"] = value; }
        }

        public String ZipCode
        {
            get { return Convert.ToString(this["zip_code"]); }
            set { this["zip_code"] = value; }
        }

        public String Telephone
        {
            get { return Convert.ToString(this["telephone"]); }
            set { this["telephone"] = value; }
        }

        public String Password
        {
            get { return Convert.ToString(this["password"]); }
            set { this["password"] = value; }
        }

        public String Email
        {
            get { return Convert.ToString(this["email"]); }
            set { this["email"] = value; }
        }

        public long VendorID
        {
            get 
            {
                // A NULL vendor reads as 0, so callers cannot tell a missing vendor from a stored
                // 0. The setter always stores the number and never NULL.
                if (this["vendor_id"] == System.DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt64(this["vendor_id"]); 
                }
            }
            set { this["vendor_id"] = value; }
        }

        /// <summary>
        /// Overrides the DataObject member so it hands back a new, empty Customer.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new Customer();
        }
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "ID" }; }
        }
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "ID" }; }
        }


        #region Métodos p\ criação de dataset's
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            // Returns every column of every customer with no paging or filter.
            DataSet objDataSet = DataObjectRow.DataSource("select * from customer");
            return objDataSet;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Customer> SelectByID(long lngID)
        {
            string strSql = "select * from customer where id=?";
            return new Customer().SelectInternal(new List<Customer>(), strSql, lngID) as List<Customer>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Customer> SelectByObject(object objCustomer)
        {
            string strSql = "select * from customer where id=?";
            // Convert.ToInt64 accepts a boxed int, a boxed long or a numeric string. A null
            // argument becomes 0, and a non-numeric string throws FormatException.
            return new Customer().SelectInternal(new List<Customer>(), strSql, Convert.ToInt64(objCustomer)) as List<Customer>;
        }

        /// <summary>
        /// SelectByFind, busca os clientes que correspondem à expressão informada
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            // The search reaches id, document and telephone, but the query returns only name, id,
            // city, state and email. A customer can therefore match on a value the grid does not
            // show.
            string[] strFields = new string[] { "c.id", "c.name", "c.document", "c.city", "c.telephone", "c.email", "c.state" };
            string strSql = "select c.name,c.id,c.city,c.state,c.email from customer c where " +
                SQLFormat.SuperLike(strFields, strFindExpression, SQLFormat.EnumSQLLogic.And, SQLFormat.EnumSQLLogic.Or) ;
            
            strSql += " order by name ";


            return DataObjectRow.DataSource(strSql);
        }

        /// <summary>
        /// SelectByFind, busca os clientes do vendedor que correspondem à expressão informada
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression,long VendorID)
        {
            string[] strFields = new string[] { "c.id", "c.name", "c.document", "c.city", "c.telephone", "c.email", "c.state" };
            string strSql = "select c.name,c.id,c.city,c.state,c.email from customer c where " +
                SQLFormat.SuperLike(strFields, strFindExpression, SQLFormat.EnumSQLLogic.And, SQLFormat.EnumSQLLogic.Or);

            // The vendor id is bound as a parameter, which narrows the same search to one vendor's
            // customers.
            strSql += " AND c.vendor_id = ?";

            strSql += " order by name ";

            return DataObjectRow.DataSource(strSql,VendorID);
        }
        #endregion

        #region Métodos de atualização
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Customer Update(Customer objCustomer)
        {
            // The "as" cast gives null instead of throwing if Update returns an object that is not
            // a Customer.
            return objCustomer.Update() as Customer;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Customer Insert(Customer objCustomer)
        {
            // Unlike Update above, this returns the instance it was given and ignores Insert's
            // return value.
            objCustomer.Insert();
            return objCustomer;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Customer objCustomer)
        {
            objCustomer.Delete();
        }

        /// <summary>
        /// Verifica junto a tabela de e-mail se o E-mail é válido
        /// </summary>
        /// <param name="strEmail"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static Customer SelectByEmail(string strEmail)
        {
            Customer objCustomer = new Customer();
            // The e-mail reaches the SQL through SQLFormat.Like rather than through a "?"
            // parameter. The object is returned without any check of its own on whether a row was
            // loaded, so callers must inspect what it holds.
            objCustomer.SelectInternal("SELECT * FROM customer WHERE " + SQLFormat.Like("email", strEmail, false,false));
            return objCustomer;
        }

        #endregion
    }
}
