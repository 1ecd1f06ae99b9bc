/*
 * Maps one row of the vendor table to a typed object by passing column names to the indexer of its
 * DataObject base. It also offers static select, insert, update and delete methods shaped for
 * data-bound controls. A read either loads one Vendor through the id constructor, fills a
 * List<Vendor> through SelectInternal, or returns a raw DataSet through DataObjectRow.DataSource.
 * Writes go through the inherited Insert, Update and Delete, while the overrides near the end
 * supply a factory for new instances and name ID as both read-only and primary key. CheckLogin
 * finds a vendor by email and returns a DataObjectRow rather than a Vendor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
    [System.ComponentModel.DataObjectAttribute(true)]
    public class Vendor : DataObject
    {
        /// <summary>
        /// Passes "VENDOR" to the base; the id constructor reaches this through this(), and each
        /// static select starts from new Vendor().
        /// </summary>
        public Vendor() : base("VENDOR") { }

        /// <summary>
        /// Loads the row whose id equals lngVendorID, binding the value to the ? placeholder rather
        /// than splicing it into the SQL text.
        /// </summary>
        public Vendor(long lngVendorID) : this() 
        { 
            //Recupera o registro a partir do banco.
            this.SelectInternal("SELECT * FROM vendor WHERE id=?", new object[] { lngVendorID });
        }

        public Int64 ID
        {
            // Convert.ToInt64 returns 0 when the indexer yields null but throws when it yields
            // DBNull.Value, so reading ID with no value set depends on what the base returns for a
            // missing column.
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public Int64 DocumentType
        {
            get { return Convert.ToInt64(base["document_type"]); }
            set { base["document_type"] = value; }
        }

        public string Name
        {
            // Convert.ToString turns both null and DBNull.Value into an empty string, so a missing
            // column reads as "" in this and the other string properties.
            get { return Convert.ToString(base["name"]); }
            set { base["name"] = value; }
        }

        public string ContactName
        {
            get { return Convert.ToString(base["contact_name"]); }
            set { base["contact_name"] = value; }        
        }

        public string Country
        {
            get { return Convert.ToString(base["country"]); }
            set { base["country"] = value; }
        }

        public string Document
        {
            get { return Convert.ToString(base["document"]); }
            set { base["document"] = value; }
        }
                
        public string Address
        {
            get { return Convert.ToString(base["address"]); }
            set { base["address"] = value; }
        }

        public string AdditionalAddress
        {
            get { return Convert.ToString(base["additional_address"]); }
            set { base["additional_address"] = value; }
        }

        public string City
        {
            get { return Convert.ToString(base["city"]); }
            set { base["city"] = value; }
        }

        public string State
        {
            get { return Convert.ToString(base["state"]); }
            set { base["state"] = value; }
        }

        public string ZipCode
        {
            get { return Convert.ToString(base["zip_code"]); }
            set { base["zip_code"] = value; }
        }

        public string Telephone
        {
            get { return Convert.ToString(base["telephone"]); }
            set { base["telephone"] = value; }
        }

        public string Password
        {
            get { return Convert.ToString(base["password"]); }
            set { base["password"] = value; }
        }

        public string Email
        {
            get { return Convert.ToString(base["email"]); }
            set { base["email"] = value; }
        }

        public string Comments
        {
            get { return Convert.ToString(base["Comments"]); }
            set { base["Comments"] = value; }
        }

        /// <summary>
        /// Recupera o quão foi pago diretamente para vendedores.
        /// </summary>
        public decimal KickbackDirectly
        {
            // A DBNull.Value column reads as 0 instead of throwing, so a vendor with no recorded
            // amount reports 0 here.
            get { return ((base["Kickback_Directly"] == DBNull.Value) ? 0 : Convert.ToDecimal(base["Kickback_Directly"])); }
            // Setting always stores a decimal, so this property cannot write the column back to
            // DBNull.Value.
            set { base["Kickback_Directly"] = value; }
        }

        /// <summary>
        /// Recupera o quão foi pago indiretamente (sub-vendedores) para vendedores.
        /// </summary>
        public decimal KickbackIndirect
        {
            get { return ((base["Kickback_Indirect"] == DBNull.Value) ? 0 : Convert.ToDecimal(base["Kickback_Indirect"])); }
            set { base["Kickback_Indirect"] = value; }
        }

        #region DataObject

        /// <summary>
        /// Returns a blank Vendor, so base code that asks for a new instance gets the concrete
        /// type.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new Vendor();
        }

        protected override string[] ReadOnlyFields
        {
            // A new array is built on each access, so a caller that changes the returned array
            // does not change what later calls return.
            get { return new string[] { "ID" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            // ID is the single key column, matching the id filter used by the id constructor,
            // SelectByID and SelectByObject.
            get { return new string[] { "ID" }; }
        }
        #endregion

        #region Metodos estaticos

        /// <summary>
        /// Selecionar todos os parceiros.
        /// </summary>
        /// <returns>Retorna um DataSet.</returns>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            // Returns every column of every vendor row, unfiltered and unsorted, as a DataSet for
            // direct binding.
            return DataObjectRow.DataSource("select * from vendor");
        }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Vendor> SelectByID(long lngID)
        {
            // The id is bound as a parameter, and because the result is cast with as, it is null
            // if SelectInternal returns anything other than a List<Vendor>.
            return new Vendor().SelectInternal(
                new List<Vendor>(),
                "select * from vendor where id=?",
                new object[] { lngID }) as List<Vendor>;
        }

        /// <summary>
        /// Selecionar um determinado parceiro.
        /// </summary>
        /// <param name="objVendor">Deve ser passado o campo id.</param>
        /// <returns>Retorna uma lista de parceiros.</returns>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Vendor> SelectByObject(object objVendor)
        {
            // Convert.ToInt64 lets the string "42" or the int 42 both select id 42, turns null
            // into 0, and throws FormatException for a non-numeric string before any query runs.
            return new Vendor().SelectInternal(
                new List<Vendor>(),
                "select * from vendor where id=?",
                new object[] {  Convert.ToInt64(objVendor) }) as List<Vendor>;
        }

        /// <summary>
        /// Buscar por parceiros usando suas propriedades.
        /// </summary>
        /// <param name="strFindExpression">Expressão de busca.</param>
        /// <returns>Retorna um DataSet.</returns>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            // The search covers five columns, but the query returns only name, id, city and state,
            // so a row matched on telephone or email comes back without those fields.
            string[] strFields ={
                "v.name",
                "v.city",
                "v.telephone",
                "v.email",
                "v.state"
            };

            //Contruir a query de busca.
            string sql = "select v.name,v.id,v.city,v.state from vendor v where " + SQLFormat.SuperLike(strFields, strFindExpression, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR);
            // The whole WHERE text comes from SQLFormat.SuperLike, which combines strFields with
            // strFindExpression using the given AND and OR settings; the sort by name is appended
            // after it.
            sql += " order by name ";

            return DataObjectRow.DataSource(sql);
        }

        /// <summary>
        /// These static wrappers let a data-bound control pass a filled Vendor to the Update,
        /// Insert and Delete inherited by the instance.
        /// </summary>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Update)]
        public static void Update(Vendor objVendor) { objVendor.Update(); }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Insert)]
        public static void Insert(Vendor objVendor) { objVendor.Insert(); }

        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Delete)]
        public static void Delete(Vendor objVendor)
        {
            objVendor.Delete();
        }

        /// <summary>
        /// Verifica a existencia de parceiros usando o campo email como parâmetro.
        /// </summary>
        /// <param name="strEmail"></param>
        /// <param name="strPassword"></param>
        public static DataObjectRow CheckLogin(string strEmail, string strPassword)
        {
            // The condition on the email column is built by SQLFormat.Like with both flags false,
            // and strEmail is then also handed to SelectSingle as its parameter.
            string strWhere = SQLFormat.Like("email", strEmail, false, false);

            StringBuilder sbdSQL = new StringBuilder("SELECT * FROM vendor");
            sbdSQL.Append(" WHERE " + strWhere);

            DataObjectRow objRow = null;
            try
            {
                objRow = DataObjectRow.SelectSingle(sbdSQL.ToString(), strEmail);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // The caller receives whatever SelectSingle returned.
            return objRow;
        }

        #endregion

    }
}
