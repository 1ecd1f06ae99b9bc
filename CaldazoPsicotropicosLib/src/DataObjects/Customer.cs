/*
 * Maps rows of the CUSTOMER table to objects and offers static query and write methods for
 * data-bound controls. Instances read and write columns through the base indexer, and the text
 * getters turn database nulls into empty strings. SelectToGridView returns one filtered page
 * ordered by name, and GetPagesCount counts rows with the same filter, so the two must change
 * together. Single-row lookups by id return a DataRow, and CheckCustomer reports whether no row
 * matches all five identifying fields.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Text;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Customer : PsicoDataObject
    {
        /// <summary>
        /// Binds the instance to the CUSTOMER table without loading a row; it serves for new
        /// records and as the helper object in the static queries.
        /// </summary>
        public Customer()
            : base("CUSTOMER") 
		{
		}

        /// <summary>
        /// Chains to the empty constructor, then runs the id query through SelectInternal on this
        /// instance; the id is a long, so the formatted text is always a plain number.
        /// </summary>
        public Customer(long lngID) : this()
        {
            string sql = string.Format("SELECT * FROM customer WHERE id={0}", lngID);
            this.SelectInternal(sql);
        }

        [DataObjectField(true)]
        public long Id
        {
            // Convert.ToInt64 accepts any numeric type the provider returns, but throws if the
            // column holds DBNull.
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        [DataObjectField(false)]
        public string Name
        {
            get
            {
                // A null name comes back as an empty string, so callers never see DBNull; a
                // non-null value must already be a string or the cast throws.
                if ( base["NAME"] == DBNull.Value ) 
                {
                    return "";
                }
                
                return (string)base["NAME"]; }
            set { base["NAME"] = value; }
        }

        [DataObjectField(false)]
        public int DocumentType
        {
            // Unlike the text getters, this is an unboxing cast: it needs a boxed int and has no
            // DBNull branch.
            get { return (int) base["DOCUMENT_TYPE"]; }
            set { base["DOCUMENT_TYPE"] = value; }
        }

        [DataObjectField(false)]
        public string DocumentNumber
        {
            get
            {
                if ( base["DOCUMENT_NUMBER"] == DBNull.Value ) 
                {
                    return ""; 
                }

                return (string)base["DOCUMENT_NUMBER"]; }
            set { base["DOCUMENT_NUMBER"] = value; }
        }

        [DataObjectField(false)]
        public string Dispatcher
        {
            get {
                if ( base["DISPATCHER"] == DBNull.Value )
                    return "";
                
                return (string)base["DISPATCHER"]; 
            }
            set { base["DISPATCHER"] = value; }
        }

        [DataObjectField(false)]
        public string DocumentState
        {
            get {
                if ( base["DOCUMENT_STATE"] == DBNull.Value )
                    return "";
                
                return (string)base["DOCUMENT_STATE"]; 
            }
            set { base["DOCUMENT_STATE"] = value; }
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectToGridView(int offset, int length, string strFind)
        {
            StringBuilder strSQL = new StringBuilder();
            // These search columns must match the ones in GetPagesCount, or the page count will
            // disagree with the rows shown.
            string[] cols = { "Name", "Document_Number" };
            strSQL.Append("SELECT ");
            // The limit and offset fragments go right after SELECT, ahead of the column list.
            strSQL.Append(SQLFormat.Limit(length));
            strSQL.Append(SQLFormat.OffSet(offset));
            strSQL.Append(" * FROM customer ");
            // SuperLike builds the search condition from strFind over the two columns, using the
            // two logic operators it is given.
            strSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(cols, strFind,SQLFormat.EnumSQLLogic.OR,SQLFormat.EnumSQLLogic.AND));
            // Ordering by name keeps rows in a fixed order from one page to the next.
            strSQL.Append(" ORDER BY name");
            
            return DataObjectRow.DataSource(strSQL.ToString());
        }

        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            // A throwaway instance gives access to InternalExecuteScalar; the same filter as
            // SelectToGridView is counted here without paging.
            Customer oCustomer = new Customer();
            StringBuilder strSQL = new StringBuilder();
            string[] cols = { "Name", "Document_Number" };
            strSQL.Append("SELECT COUNT(id) FROM customer ");
            strSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(cols, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            
            string sqlString = strSQL.ToString();
            int rowCount = Convert.ToInt32(oCustomer.InternalExecuteScalar(sqlString));

            // The row count and page size go to CalculatePagesCount, and its result is narrowed to
            // int.
            int pageCount = (int)DataObjectUtils.CalculatePagesCount(rowCount, rowsPerPage);
            return pageCount;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Customer> SelectAll()
        {
            // Only id and name are selected, with no ORDER BY, so the list comes in whatever order
            // the database returns.
            return new Customer().SelectInternal(new List<Customer>(), "select id, name from CUSTOMER") as List<Customer>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Customer Insert(Customer c)
        {
            // Insert runs on the given object; the DataObject it returns is cast back to Customer,
            // and the cast throws if it is another type.
            return (Customer)c.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Customer Update(Customer c)
        {
            return (Customer)c.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Customer c)
        {
            c.Delete();
        }

        
        /// <summary>
        /// Cria uma nova instância vazia.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // Gives the base class an empty Customer whenever it must create an instance of this
            // type.
            return new Customer();
        }


        protected override string[] ReadOnlyFields
        {
            get
            {
                // id is listed as read-only here and as the only primary key column below.
                string[] str = { "id" };
                return str;
            }
        }


        protected override string[] PrimaryKeyFields
        {
            get
            {
                string[] str = { "id" };
                return str;
            }
        }


        /// <summary>
        /// Recupera um registro de cliente a partir de uma linha de outra tabela,
        /// o DataRow da tabela original deve conter um campo chamado id.
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSQL = "SELECT * FROM customer WHERE id=?";
            // The source row must have an id column, or the DataRow indexer throws; its value
            // binds to the ? placeholder. If no customer matches, Rows[0] throws.
            DataSet objDataSet = DataObjectRow.DataSource(strSQL, objOldDataRow["id"]);

            return objDataSet.Tables[0].Rows[0];            
        }


        /// <summary>
        /// Recupera um registro de cliente a partir do id passado.
        /// </summary>
        /// <param name="lngCustomerId"></param>
        /// <returns></returns>
        public static DataRow SelectRow(long lngCustomerId)
        {
            // Same lookup as the overload above, but keyed by a long id that is formatted straight
            // into the statement; Rows[0] throws when no customer has that id.
            string strSQL = string.Format("SELECT * FROM customer WHERE id={0}", lngCustomerId);
            DataSet objDataSet = DataObjectRow.DataSource(strSQL);

            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Verifica se um determinado registro de cliente já existe no banco de dados, caso não exista retorna
        /// true, senão retorna false.
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="intDocumentType"></param>
        /// <param name="strDocumentNumber"></param>
        /// <param name="strDispatcher"></param>
        /// <param name="strDocumentState"></param>
        /// <returns></returns>
        public static bool CheckCustomer(string strName, int intDocumentType, string strDocumentNumber, string strDispatcher, string strDocumentState)
        {
            // A row counts only when all five columns equal their parameters; the array below
            // supplies the values in the same order as the placeholders.
            string strSql = "select count(id) from customer where name = ? and "
                          + " document_type = ? and "
                          + " document_number = ? and "
                          + " dispatcher = ? and "
                          + " document_state = ?";

            Customer objCustomer = new Customer();

            int intResult = Convert.ToInt32(objCustomer.InternalExecuteScalar(strSql, new object[] { strName, intDocumentType, strDocumentNumber, strDispatcher, strDocumentState }));
            // Example: one stored row equal in all five values gives a count of 1 and the method
            // returns false; a count of 0 returns true.
            if (intResult == 0)
                return true;
            else
                return false;

        }
    }
}
