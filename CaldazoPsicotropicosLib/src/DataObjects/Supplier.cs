/*
 * Maps a supplier, whose row in the Supplier table is keyed by company_id and joined to a company
 * row that holds its name, CNPJ and contact columns. Every read goes through an inner join, so a
 * supplier without a company row is never returned. Writes touch both tables in a set order:
 * Insert creates the company first and copies its generated Id into company_id, Update saves the
 * company's Name and CNPJ before the supplier row, and Delete removes the supplier row before the
 * company.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Objeto de dominio do fornecedor
    /// </summary>
    [DataObject]
    public class Supplier : PsicoDataObject
    {

        /// <summary>
        /// Construtor
        /// </summary>
        public Supplier()
            : base("Supplier")
        {
        }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="lngID"></param>
        public Supplier(long lngID)
            : this()
        {
            // Loads by company_id rather than by an id of its own, and the join fills Name, CNPJ,
            // City, Fone and Fax from the company row into the same record.
            string query =
                string.Format("SELECT d.*,c.* FROM Supplier d inner join company c on (c.id=d.company_id) WHERE d.company_id={0}", lngID);
            base.SelectInternal(query);
        }

        #region Propriedades

        /// <summary>
        /// Id do fornecedor
        /// </summary>
        public long Id
        {
            // Id is the company_id column, which is also the only primary key field, so a
            // supplier's Id equals the Id of its Company.
            get { return Convert.ToInt64(this["COMPANY_ID"]); }
            set { this["COMPANY_ID"] = value; }
        }

        /// <summary>
        /// Nome do fornecedor
        /// </summary>
        public string Name
        {
            get
            {
                // A DBNull column reads back as an empty string, so callers can trim or compare it
                // without a null check; CNPJ, City, Fone and Fax follow the same rule.
                if (this["NAME"] == DBNull.Value)
                    return "";
                return (string)this["NAME"];
            }
            set { this["NAME"] = value; }
        }

        /// <summary>
        /// Cnpj do fornecedor
        /// </summary>
        public string CNPJ
        {
            get
            {
                if (this["CNPJ"] == DBNull.Value)
                    return "";
                return (string)this["CNPJ"];
            }
            set { this["CNPJ"] = value; }
        }

        /// <summary>
        /// Cidade
        /// </summary>
        public string City
        {
            get
            {
                if (this["City"] == DBNull.Value)
                    return "";
                return (string)this["City"];
            }
            set { this["City"] = value; }
        }

        /// <summary>
        /// Fone
        /// </summary>
        public string Fone
        {
            get
            {
                if (this["Fone"] == DBNull.Value)
                    return "";
                return (string)this["Fone"];
            }
            set { this["Fone"] = value; }
        }

        /// <summary>
        /// Fax
        /// </summary>
        public string Fax
        {
            get
            {
                if (this["Fax"] == DBNull.Value)
                    return "";
                return (string)this["Fax"];
            }
            set { this["Fax"] = value; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Obtém os fornecedores
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Supplier> SelectAll()
        {
            return new Supplier().SelectInternal(new List<Supplier>(), "select d.*,c.* from Supplier d INNER JOIN company c on (c.id=d.company_id)") as List<Supplier>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Supplier> SelectByCnpj(string cnpj)
        {
            Supplier supp = new Supplier();

            // The CNPJ is sent as a ? parameter rather than pasted into the SQL text; an empty
            // list means no supplier has that CNPJ.
            return supp.SelectInternal(new List<Supplier>(),
                @"SELECT SUPPLIER.*,COMPANY.* FROM SUPPLIER 
                INNER JOIN COMPANY ON (COMPANY.ID = SUPPLIER.COMPANY_ID)
                WHERE COMPANY.CNPJ = ? ORDER BY ID", cnpj) as List<Supplier>;
        }

        public static bool HasCnpj(string cnpj)
        {
            // A CNPJ that belongs to a company with no supplier row gives false, because the inner
            // join drops that company.
            return Supplier.SelectByCnpj(cnpj).Count > 0;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static Supplier SelectById(long id)
        {
            Supplier supp = new Supplier();

            // The id is matched against COMPANY.ID, which is the same value as the supplier's
            // company_id; with no match the method returns null, otherwise the first row.
            List<Supplier> suppList =
                supp.SelectInternal(new List<Supplier>(),
                @"SELECT SUPPLIER.*,COMPANY.* FROM SUPPLIER 
                INNER JOIN COMPANY ON (COMPANY.ID = SUPPLIER.COMPANY_ID)
                WHERE COMPANY.ID = ?", id) as List<Supplier>;

            if (suppList.Count == 0)
                return null;
            else
                return suppList[0];
        }

        /// <summary>
        /// Obtém o número de paginas de um gridview com determinado filtro
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            Supplier supp = new Supplier();
            StringBuilder sb = new StringBuilder();
            // Only the company name is searched, with the same field and logic arguments as
            // SelectToGridView, so the page count fits the rows that the grid query can return.
            string[] strFields = { "c.Name" };

            sb.Append(" SELECT COUNT(id) FROM Supplier d INNER JOIN company c on (c.id = d.company_id) ");
            sb.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, filter, SQLFormat.EnumSQLLogic.AndLogic
               , SQLFormat.EnumSQLLogic.OrLogic));

            string strQuery = sb.ToString();

            int ntotalreg = Convert.ToInt32(supp.InternalExecuteScalar(strQuery));
            int npages = (int)DataObjectUtils.CalculatePagesCount(ntotalreg, rowsPerPage);

            return npages;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            StringBuilder sb = new StringBuilder();
            string[] strFields = { "c.Name" };

            sb.Append(" SELECT ");
            // The paging text from SQLFormat sits between SELECT and the column list.
            sb.Append(SQLFormat.Limit(length));
            sb.Append(SQLFormat.OffSet(offset));
            sb.Append(" d.*,c.* FROM Supplier d INNER JOIN company c on (c.id = d.company_id) ");
            sb.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, strFind, SQLFormat.EnumSQLLogic.AndLogic
               , SQLFormat.EnumSQLLogic.OrLogic));
            sb.Append(" ORDER BY c.name");
            
            return DataObjectRow.DataSource(sb.ToString());
        }

        /// <summary>
        /// Insere um fornecedor
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Supplier Insert(Supplier s)
        {
            return (Supplier)s.Insert();
        }

        /// <summary>
        /// Atualiza o fornecedor
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Supplier Update(Supplier s)
        {
            // The company is loaded by the supplier's Id and given the edited CNPJ and Name, and
            // it is saved before s.Update writes the supplier.
            Company c = new Company(s.Id);

            c.CNPJ = s.CNPJ;
            c.Name = s.Name;

            c.Update();

            return (Supplier)s.Update();
        }

        /// <summary>
        /// Deleta o fornecedor
        /// </summary>
        /// <param name="s"></param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Supplier s)
        {
            //Obtém a empresa
            Company c = new Company(s.Id);
            // Deleta a empresa
            s.Delete();
            // c was loaded before s.Delete ran, and the overridden Delete also removes the company
            // after the supplier row.
            c.Delete();
        }




        #endregion

        public override DataObject Insert()
        {
            try
            {
                // The company must exist first, because its Insert produces the Id that becomes
                // this supplier's company_id key, which base.Insert then writes; CompanyType is
                // always 2 for companies created here.
                Company c = new Company();
                c.CNPJ = this.CNPJ;
                c.Name = this.Name;
                c.CompanyType = 2;

                c.Insert();
                this.Id = c.Id;

                return base.Insert();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        public override void Delete()
        {
            // The supplier row goes first. If removing the company then throws, base.Insert writes
            // the supplier row back before the error is rethrown, so the supplier is left in
            // place.
            base.Delete();
            try
            {
                Company c = new Company(this.Id);
                c.Delete();
            }
            catch (Exception err)
            {
                base.Insert();
                throw err;
            }
        }

        public static bool HaveTopMessage(long id)
        {
            Supplier supp = new Supplier();

            // TOP_MESSAGE rows are read as plain DataObject items only to be counted; the result
            // is true when any message refers to this supplier id.
            List<DataObject> suppList =
                supp.SelectInternal(new List<DataObject>(),
                @"SELECT ID FROM TOP_MESSAGE WHERE Supplier_ID = ?", id) as List<DataObject>;

            return (suppList.Count > 0);
        }

        /// <summary>
        /// Obtém novamente o registro a partir da base de dados.
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            // Reads a grid row again from the database by its id, with the same supplier and
            // company join, and returns the first row of the result.
            string strQuery =
                string.Format("SELECT * FROM Supplier d INNER JOIN company c on (c.id=d.company_id) WHERE id={0}"
                    , objOldDataRow["id"]);
            DataSet ds = DataObjectRow.DataSource(strQuery);
            return ds.Tables[0].Rows[0];
        }

        ///<summary>Atualiza um registro na tabela SUPPLIER.</summary>
        ///<returns>Ela retorna o próprio objeto.</returns>
        public override DataObject Update()
        {
            try
            {
                // This follows the same order as Insert: the linked company gets Name, CNPJ and
                // CompanyType 2 and is updated before base.Update writes the supplier row.
                Company c = new Company(this.Id);
                c.CNPJ = this.CNPJ;
                c.Name = this.Name;
                c.CompanyType = 2;

                c.Update();

                return base.Update();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        public override DataObject CreateNew()
        {
            return new Supplier();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                // The columns that come from the joined company row, plus id, are read-only on
                // this object; Name and CNPJ reach the database through Company in Insert and
                // Update.
                string[] x = {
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
                return x;
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                // The key is company_id, so each supplier row is identified by its company's id.
                string[] x ={ "company_id" };
                return x;
            }
        }       
    }
}
