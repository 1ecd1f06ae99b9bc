/*
 * Maps a pharmacy stored as two rows: a DRUGSTORE row keyed by company_id, and the company row
 * with that id, which holds the name, CNPJ, licence, address and contact fields. Its drugstore
 * queries join the two tables, so one object exposes both sets of columns through properties. The
 * Insert, Update and Delete overrides keep the pair in step. Insert creates the company first and
 * copies its id into company_id, Update saves the company before the drugstore row, and Delete
 * removes the drugstore row before the company. The static methods marked with DataObjectMethod
 * wrap these for data binding and add listing, paged grid queries and page counting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.Services;
using System.ComponentModel;
using System.Data.SqlClient;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Summary description for Drugstore
    /// </summary>
    [DataObject()]
    public class Drugstore: PsicoDataObject
    {
        /// <summary>
        /// Binds the object to the DRUGSTORE table without loading anything. The static helpers and
        /// CreateNew use this as an empty instance to run queries on.
        /// </summary>
        public Drugstore() : base("DRUGSTORE") { }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="lngID"></param>
        public Drugstore(long lngID)
            : this()
        {
            // lngID is the company id, and it is formatted straight into the SQL text. For
            // example, 42 gives "... WHERE d.company_id=42", and the join fills this object with
            // both the drugstore and company columns.
            string query = string.Format("SELECT d.*,c.* FROM drugstore d inner join company c on (c.id=d.company_id) WHERE d.company_id={0}", lngID);
            base.SelectInternal(query);
        }

        #region Campos de tabela

        /// <summary>
        /// Obtém o código da farmácia
        /// </summary>
        public Int64 Id
        {
            // COMPANY_ID is both this row's primary key and the id of the joined company row, so
            // Id identifies the pair.
            get { return Convert.ToInt64(this["COMPANY_ID"]); }
            set { this["COMPANY_ID"] = value; }
        }

        /// <summary>
        /// Obtém o nome da farmácia
        /// </summary>
        public string Name
        {
            get
            {
                // A DBNull column comes back as an empty string, so callers never see DBNull. Any
                // other value is cast directly to string, so the column must hold a string. CNPJ,
                // Region, Address, City, Fone and Fax follow the same pattern.
                if (this["NAME"] == DBNull.Value)
                {
                    return "";
                }
                return (string) this["NAME"];
            }
            set { this["NAME"] = value; }
        }

        /// <summary>
        /// Obtém o CNPJ da farmácia
        /// </summary>
        public string CNPJ
        {
            get {
                if (this["CNPJ"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["CNPJ"];
            }
            set { this["CNPJ"] = value; }
        }

        /// <summary>
        /// Obtém ou define a licença sanitária da empresa
        /// </summary>
        public string Licence
        {
            get 
            {
                // Unlike the other text properties, Licence uses ToString instead of a cast, so a
                // non-string column value still converts.
                if (this["licence"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return this["licence"].ToString();
            }
            set { this["licence"] = value; }
        }

        /// <summary>
        /// Obtém a UF da farmácia
        /// </summary>
        public string Region
        {
            get 
            {
                if (this["Region"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["Region"]; 
            }
            set { this["Region"] = value; }
        }

        /// <summary>
        /// Obtém o endereço da farmácia
        /// </summary>
        public string Address
        {
            get {
                if (this["Address"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["Address"];
            }
            set { this["Address"] = value; }
        }

        /// <summary>
        /// Obtém a cidade da farmácia
        /// </summary>
        public string City
        {
            get {
                if (this["City"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["City"];
            }
            set { this["City"] = value; }
        }

        /// <summary>
        /// Obtém o Telefone da farmácia
        /// </summary>
        public string Fone
        {
            get {
                if (this["Fone"] == DBNull.Value)
                {
                    return "";
                }
                return (string)this["Fone"];
            }
            set { this["Fone"] = value; }
        }

        /// <summary>
        /// Obtém o Fax da farmácia
        /// </summary>
        public string Fax
        {
            get {
                if (this["Fax"] == DBNull.Value)
                {
                    return "";
                }
                return (string) this["Fax"];
            }
            set { this["Fax"] = value; }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Obtém todas as farmácias
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Drugstore> SelectAll()
        {
            Drugstore drugstore = new Drugstore();
            // The throwaway instance only runs the joined query and fills a new list of Drugstore
            // objects.
            return drugstore.SelectInternal(new List<Drugstore>(), "select d.*,c.* from DRUGSTORE d INNER JOIN company c on (c.id=d.company_id)") as List<Drugstore>;
        }

        /// <summary>
        /// Obtém as farmácias de acordo com filtro passado, filtro este que busca pelo nome da farmácia.
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            StringBuilder strbQuery = new StringBuilder();
            string[] strFilterFields = new string[] { "c.Name" };
            // Limit(length) and OffSet(offset) are placed right after SELECT, before the column
            // list, to select one page of the result.
            strbQuery.Append("SELECT ").Append(SQLFormat.Limit(length)).Append(SQLFormat.OffSet(offset))
            .Append(" d.*, c.* FROM drugstore d INNER JOIN company c on (c.id = d.company_id) ");
            // SQLFormat.SuperLike builds the WHERE condition from strFind applied to c.Name.
            strbQuery.Append(" WHERE ").Append(SQLFormat.SuperLike(strFilterFields, strFind, SQLFormat.EnumSQLLogic.LOGIC_AND, SQLFormat.EnumSQLLogic.LOGIC_OR));
            // A fixed order by company name keeps each page's contents the same from one request
            // to the next.
            strbQuery.Append(" ORDER BY c.name");
            string query = strbQuery.ToString();

            return DataObjectRow.DataSource(query);
        }

        /// <summary>
        /// Obtém todo o número de páginas de acordo com o número de registros passados por parâmetro
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <returns></returns>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            Drugstore drugstore = new Drugstore();
            StringBuilder strbQuery = new StringBuilder();
            string[] strFilterFields = new string[] { "c.Name" };
            // The join and the SuperLike filter are the same as in SelectToGridView, so the count
            // covers exactly the rows the grid pages through.
            strbQuery.Append("SELECT COUNT(id) FROM drugstore d INNER JOIN company c on (c.id = d.company_id) ");
            strbQuery.Append(" WHERE ").Append(SQLFormat.SuperLike(strFilterFields, filter, SQLFormat.EnumSQLLogic.LOGIC_AND, SQLFormat.EnumSQLLogic.LOGIC_OR));
            string query = strbQuery.ToString();
            int recsCount = Convert.ToInt32(drugstore.InternalExecuteNonQuery(query));
            // DataObjectUtils.CalculatePagesCount turns the record count and rowsPerPage into the
            // number of pages.
            int pagesCount = (int) DataObjectUtils.CalculatePagesCount(recsCount, rowsPerPage);

            return pagesCount;
        }
        /// <summary>
        /// Insere uma nova farmácia, junto com a empresa correspondente.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Drugstore Insert(Drugstore d)
        {
            // Calls the instance Insert override, so the company row is created before the
            // drugstore row.
            return (Drugstore)d.Insert();
        }

        /// <summary>
        /// Atualiza alguma com os dados em questão
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Drugstore Update(Drugstore d)
        {
            // Loads the stored company by d.Id and overwrites its fields with those on d. It saves
            // the company, then calls the instance Update.
            Company c = new Company(d.Id);
            c.CNPJ = d.CNPJ;
            c.Name = d.Name;
            c.Licence = d.Licence;
            c.Region = d.Region;
            c.Address = d.Address;
            c.City = d.City;
            c.Fone = d.Fone;
            c.Fax = d.Fax;
            c.Update();
            return (Drugstore)d.Update();
        }

        /// <summary>
        /// Exclui a farmácia
        /// </summary>
        /// <param name="d"></param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Drugstore d)
        {
            // The Company is read by id before the drugstore row is removed. d.Delete dispatches
            // to the Delete override below.
            Company c = new Company(d.Id);
            d.Delete();
            c.Delete();
        }

        /// <summary>
        /// Returns true when at least one TOP_MESSAGE row has SENDER_COMPANY_ID equal to id. The id
        /// is passed as the ? parameter, and only the number of returned rows is used.
        /// </summary>
        public static bool HaveTopMessage(long id)
        {
            Drugstore drugstore = new Drugstore();
            List<DataObject> list = new List<DataObject>();
            List<DataObject> lstOutput = drugstore.SelectInternal(list, "SELECT ID FROM TOP_MESSAGE WHERE SENDER_COMPANY_ID = ?", id) as List<DataObject>;
               
            return lstOutput.Count > 0;
        }

        /// <summary>
        /// Obtém a farmácia dado um datarow
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string query = "SELECT c.*,d.* FROM  drugstore d INNER JOIN company c on c.id=d.company_id WHERE c.id=?";
            // Reloads the row using the "id" column of the row passed in, which after the join is
            // the company id.
            DataSet objDataSet = DataObjectRow.DataSource(query, objOldDataRow["id"]);
            // Only the first matching row is returned. If nothing matches, Rows[0] throws
            // IndexOutOfRangeException.
            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Exclui a farmácia
        /// </summary>
        public override void Delete()
        {
            // The drugstore row is deleted first, and then its company is deleted.
            base.Delete();
            try
            {
                Company company = new Company(this.Id);
                company.Delete();
            }
            catch (Exception ex)
            {
                // If deleting the company throws, the drugstore row is re-inserted from this
                // object's values, and then the exception is rethrown.
                base.Insert();
                throw ex;
            }
        }

        /// <summary>
        /// Insere uma nova farmácia, junto com a empresa correspondente.
        /// </summary>
        /// <returns></returns>
        public override DataObject Insert()
        {
            try
            {
                // The company row is written first, with CompanyType set to 1 and the other fields
                // copied from this object.
                Company c = new Company();
                c.CNPJ = CNPJ;
                c.Name = Name;
                c.CompanyType = 1;
                c.Licence = Licence;
                c.Region = Region;
                c.Address = Address;
                c.City = City;
                c.Fone = Fone;
                c.Fax = Fax;
                c.Insert();
                // Copying the new company's Id into COMPANY_ID links the drugstore row to it, and
                // this must happen before base.Insert writes that row.
                this.Id = c.Id;
                return base.Insert();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Atualiza alguma com os dados em questão
        /// </summary>
        /// <returns></returns>
        public override DataObject Update()
        {
            try
            {
                // Loads the current company by Id and overwrites its fields with this object's
                // values, setting CompanyType to 1. The company is saved before the drugstore row.
                Company c = new Company(Id);
                c.CNPJ = CNPJ;
                c.Name = Name;
                c.CompanyType = 1;
                c.Licence = Licence;
                c.Region = Region;
                c.Address = Address;
                c.City = City;
                c.Fone = Fone;
                c.Fax = Fax;
                c.Update();
                return base.Update();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Métodos para auxilio a nxDataObject

        /// <summary>
        /// Runs the same join as the id constructor, but with a ? parameter, and returns the
        /// matches as a list instead of filling this object.
        /// </summary>
        public static List<Drugstore> SelectById(long id)
        {
            string strSQL = "SELECT C.*, D.* FROM DRUGSTORE D INNER JOIN COMPANY C ON C.ID=D.COMPANY_ID WHERE C.ID = ?";
            return (new Drugstore()).SelectInternal(new List<Drugstore>(), strSQL, id) as List<Drugstore>;
        }

        public static DataObjectRow Select(long lngPurchaseMAnufactureGroupID)
        {
            StringBuilder strbQuery = new StringBuilder();
            // The lngPurchaseMAnufactureGroupID value is compared with e.id. The employee is
            // joined to its drugstore's company through rel_drugstore_employee. The aliases
            // employee_name and uf keep the employee's name and region separate from the company's
            // name and region.
            strbQuery.Append(
                "SELECT e.id, e.name as employee_name, e.crf, e.region, "+
                "c.name,c.cnpj, c.licence, c.region as uf, c.address, "+
                "c.fone, c.fax, c.city "+
                "FROM employee e INNER JOIN rel_drugstore_employee rde ON(rde.employee_id = e.id) "+
                "INNER JOIN company c ON(rde.drugstore_company_id = c.id) WHERE e.id = "+lngPurchaseMAnufactureGroupID.ToString()
                );
            DataObjectRow data = null;
            try
            {
                data = DataObjectRow.SelectSingle(strbQuery.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Returns null instead of a row whose id column is null.
            if (data["id"] == null)
            {
                return null;
            }
            return data;
        }
        /// <summary>
        /// Busca a implementação dos dados desta classe.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // Produces an empty Drugstore bound to the DRUGSTORE table.
            return (new Drugstore());
        }

        /// <summary>
        /// Este objeto de alteração é obtido apartir de um outro objeto
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                // Lists the columns that come from the company side of the join, the same ones
                // Insert and Update copy onto a Company, plus the company id.
                return new string[] { 
                    "id",
                    "cnpj",
                    "name",
                    "company_type",
                    "licence",
                    "region",
                    "address",
                    "city",
                    "fone",
                    "fax"
                };
            }
        }

        /// <summary>
        /// Chave primária da tabela
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            // company_id is the key, and it holds the same value as Id and the company row's id.
            get { return new string[] { "company_id"}; }
        }
        #endregion
    }
}
