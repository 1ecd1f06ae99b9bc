/*
 * Maps a ticket_sale row, with its number, operation type, date and origin and destiny company
 * ids, onto the PsicoDataObject base, and adds static queries over the table. GetPagesCount and
 * SelectToGridView share the same five search fields, the same two LEFT JOINs to company and the
 * same SQLFormat.SuperLike filter, so the page count agrees with the rows the grid is paged
 * through. Other helpers read single rows as DataRow or DataObjectRow, count rows, page or filter
 * lists of TicketSale, and find tickets by company or by number and origin company. Insert, Update
 * and Delete are static wrappers over the instance methods.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Text;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// <p>Classe de entidade referente à tabela <i>TICKET_SALE</i>.</p>
    /// <p>Tabela usada para controle de NOTA FISCAL</p>
    /// </summary>
    [DataObject]
    public class TicketSale : PsicoDataObject
    {

        //*** CONSTRUTORES ***/
        public TicketSale() : base("TICKET_SALE")
        {

        }

        /// <summary>
        /// Chains to the default constructor, then loads the row whose id is formatted into the SQL
        /// text.
        /// </summary>
        public TicketSale(long lngID) : this()
        { 
            string strFilter = String.Format("SELECT * FROM TICKET_SALE WHERE ID={0}", lngID);
            base.SelectInternal(strFilter);
        }

        //*** Propriedades ***/

        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public Int64 Number
        {
            get { return Convert.ToInt64(this["NUMBER"]); }
            set { this["NUMBER"] = value; }
        }

        public Int64 OperationType
        {
            get { return Convert.ToInt64(this["OPERATION_TYPE"]); }
            set { this["OPERATION_TYPE"] = value; }
        }

        public DateTime TicketDate
        {
            get { return Convert.ToDateTime(this["TICKET_DATE"]); }
            set { this["TICKET_DATE"] = value; }
        }

        public Int64 OriginCompanyID
        {
            // DBNull reads as 0, so 0 stands for no origin company; the setter stores whatever it
            // is given, so assigning 0 writes 0, not NULL.
            get 
            {
                if (this["ORIGIN_COMPANY_ID"] == DBNull.Value)
                    return 0;

                return Convert.ToInt64(this["ORIGIN_COMPANY_ID"]); 
            }
            set { this["ORIGIN_COMPANY_ID"] = value; }
        }

        public Int64 DestinyCompanyID
        {
            // Same rule as OriginCompanyID: a NULL destiny company id reads as 0.
            get 
            {
                if (this["DESTINY_COMPANY_ID"] == DBNull.Value)
                    return 0;

                return Convert.ToInt64(this["DESTINY_COMPANY_ID"]); 
            }
            set { this["DESTINY_COMPANY_ID"] = value; }
        }
        /// <summary>
        /// Counts the tickets the grid filter matches and turns that total into a page count with
        /// DataObjectUtils.CalculatePagesCount for rowsPerPage rows per page.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            TicketSale psicoDataObject = new TicketSale();

            StringBuilder sbSql = new StringBuilder();

            string[] searchFields = new string[] 
            { 
                "ts.Number",
                "origin_company.name",
                "destiny_company.name",
                "origin_company.cnpj",
                "destiny_company.cnpj"
            };

            sbSql.Append(" SELECT COUNT(ts.id) FROM ");
            sbSql.Append(" ticket_sale ts");
            // The LEFT JOINs keep tickets whose company ids match no company row, so those are
            // counted too; the joins are there so the filter can test company name and cnpj.
            sbSql.Append("         LEFT JOIN company origin_company ON (ts.origin_company_id = origin_company.id)");
            sbSql.Append("         LEFT JOIN company destiny_company  ON (ts.destiny_company_id = destiny_company.id)");
            sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(searchFields, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            string sqlQuery = sbSql.ToString();
            int totalRecords = Convert.ToInt32(psicoDataObject.InternalExecuteScalar(sqlQuery));
            int totalPages = (int)DataObjectUtils.CalculatePagesCount(totalRecords, rowsPerPage);
            return totalPages;
        }

        /// <summary>
        /// Returns one grid page, with SQLFormat.Limit(length) and SQLFormat.OffSet(offset) placed
        /// right after SELECT, holding each ticket's columns plus the name and cnpj of both
        /// companies under the aliases name_origin, cnpj_origin, name_destiny and cnpj_destiny.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            StringBuilder sbSql = new StringBuilder();

            string[] searchFields = new string[] 
            { 
                "ts.Number",
                "origin_company.name",
                "destiny_company.name",
                "origin_company.cnpj",
                "destiny_company.cnpj"
            };

            sbSql.Append(" SELECT ");
            sbSql.Append(SQLFormat.Limit(length));
            sbSql.Append(SQLFormat.OffSet(offset));
            // For a ticket with no matching company the LEFT JOIN leaves the aliased name and cnpj
            // columns null.
            sbSql.Append(" ts.*,");
            sbSql.Append(" origin_company.name as name_origin,");
            sbSql.Append(" origin_company.cnpj as cnpj_origin,");
            sbSql.Append(" destiny_company.name as name_destiny,");
            sbSql.Append(" destiny_company.cnpj as cnpj_destiny");
            sbSql.Append(" FROM ");
            sbSql.Append(" ticket_sale ts");
            sbSql.Append("         LEFT JOIN company origin_company ON (ts.origin_company_id = origin_company.id)");
            sbSql.Append("         LEFT JOIN company destiny_company  ON (ts.destiny_company_id = destiny_company.id)");
            sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(searchFields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            return DataObjectRow.DataSource((sbSql.ToString()));
        }

        /// <summary>
        /// Rereads the current database row for the id held in an existing DataRow; Rows[0] throws
        /// IndexOutOfRangeException when no ticket has that id.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSql = string.Format("SELECT * FROM ticket_sale WHERE id={0}", objOldDataRow["id"]);
            DataSet objDs = DataObjectRow.DataSource(strSql);
            return objDs.Tables[0].Rows[0];
        }

        /// <summary>
        /// Same lookup as the overload above but from the id itself; no matching row also ends in
        /// IndexOutOfRangeException.
        /// </summary>
        public static DataRow SelectRow(long lngTicketSaleId)
        {
            string strSql = string.Format("SELECT * FROM ticket_sale WHERE id={0}", lngTicketSaleId);
            DataSet objDs = DataObjectRow.DataSource(strSql);
            return objDs.Tables[0].Rows[0];
        }

        /// <summary>
        /// Counts every ticket, with no filter and no joins.
        /// </summary>
        public static int GetCount()
        {
            TicketSale objTicketSale = new TicketSale();
            object objCount = objTicketSale.InternalExecuteScalar("SELECT COUNT(ID) FROM TICKET_SALE");
            return Convert.ToInt32(objCount);
        }

        /// <summary>
        /// Counts tickets whose single column strField matches strFindExpression through
        /// SQLFormat.SuperLike; with no joins, only TICKET_SALE's own columns can be tested.
        /// </summary>
        public static int GetCount(string strField, string strFindExpression)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT COUNT(ID) FROM TICKET_SALE WHERE ");
            strSql.Append(SQLFormat.SuperLike(strField, strFindExpression));

            TicketSale objTicketSale = new TicketSale();
            object objCount = objTicketSale.InternalExecuteScalar(strSql.ToString());
            return Convert.ToInt32(objCount);
        }

        /// <summary>
        /// Loads one page of TicketSale objects from the whole table, with the limit and offset
        /// clauses placed after SELECT as in SelectToGridView.
        /// </summary>
        public static List<TicketSale> SelectLimited(int offset, int limit)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" ").Append(SQLFormat.Limit(limit));
            strSql.Append(SQLFormat.OffSet(offset));
            strSql.Append(" * FROM TICKET_SALE ");
            return new TicketSale().SelectInternal(new List<TicketSale>(), strSql.ToString()) as List<TicketSale>;
        }

        /// <summary>
        /// Combines the single-field filter of GetCount(string, string) with the paging of
        /// SelectLimited, so the two can be paired to page a filtered list.
        /// </summary>
        public static List<TicketSale> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" ").Append(SQLFormat.Limit(limit));
            strSql.Append(SQLFormat.OffSet(offset));
            strSql.Append("* FROM TICKET_SALE WHERE ");
            strSql.Append(SQLFormat.SuperLike(strField, strFindExpression));
            return new TicketSale().SelectInternal(new List<TicketSale>(), strSql.ToString()) as List<TicketSale>;
        }

        /// <summary>
        /// Lists the tickets of one operation type; the integer is appended to the SQL text.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TicketSale> SelectAll(int intType)
        {
            return new TicketSale().SelectInternal(new List<TicketSale>(), "select * from TICKET_SALE where OPERATION_TYPE =" + intType.ToString()) as List<TicketSale>;
        }

        /// <summary>
        /// Requires both the id and the operation type to match for a ticket to be listed.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TicketSale> SelectAll(int intID, int intType)
        {
            return new TicketSale().SelectInternal(new List<TicketSale>(), "select * from TICKET_SALE where id =" + intID.ToString() + " and OPERATION_TYPE =" + intType.ToString()) as List<TicketSale>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static TicketSale Insert(TicketSale s)
        {
            return s.Insert() as TicketSale;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static TicketSale Update(TicketSale s)
        {
            return s.Update() as TicketSale;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(TicketSale s)
        {
            s.Delete();
        }
        public override DataObject CreateNew()
        {
            return new TicketSale();
        }

        /// <summary>
        /// id is declared to the base class as both read-only and the primary key.
        /// </summary>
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

        /// <summary>
        /// Lists tickets whose origin company is the given one, binding the id to the placeholder;
        /// SelectByDestinyCompanyId below does the same for the destiny side.
        /// </summary>
        public static List<TicketSale> SelectByOriginCompanyId(long companyId)
        {
            TicketSale objTicketSale = new TicketSale();
            List<TicketSale> lstTicketSale = new List<TicketSale>();
            string strSql = "SELECT * FROM TICKET_SALE WHERE ORIGIN_COMPANY_ID = ?";
            return objTicketSale.SelectInternal(lstTicketSale, strSql, companyId) as List<TicketSale>;
        }

        public static List<TicketSale> SelectByDestinyCompanyId(long companyId)
        {
            TicketSale objTicketSale = new TicketSale();
            List<TicketSale> lstTicketSale = new List<TicketSale>();
            string strSql = "SELECT * FROM TICKET_SALE WHERE DESTINY_COMPANY_ID = ?";
            return objTicketSale.SelectInternal(lstTicketSale, strSql, companyId) as List<TicketSale>;
        }

        /// <summary>
        /// Reads one ticket as a DataObjectRow with the cnpj_name, cnpj and name of both companies
        /// from vw_supplier_drugstore, joined once as origin and once as destiny; the LEFT JOINs
        /// keep the ticket when a company id has no view row.
        /// </summary>
        public static DataObjectRow Select(long lngTicketSaleId)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT ");
            sbSql.Append(" ts.*,");
            sbSql.Append(" view_origin.cnpj_name as cnpj_name_origin,");
            sbSql.Append(" view_origin.cnpj as cnpj_origin,");
            sbSql.Append(" view_destiny.cnpj_name as cnpj_name_destiny,");
            sbSql.Append(" view_destiny.cnpj as cnpj_destiny,");
            sbSql.Append(" view_destiny.name as name_destiny,");
            sbSql.Append(" view_origin.name as name_origin");
            sbSql.Append(" FROM ");
            sbSql.Append(" ticket_sale ts");
            sbSql.Append("         LEFT JOIN vw_supplier_drugstore view_origin ON (ts.origin_company_id = view_origin.id)");
            sbSql.Append("         LEFT JOIN vw_supplier_drugstore view_destiny ON (ts.destiny_company_id = view_destiny.id) where ts.id = ").Append(lngTicketSaleId);

            DataObjectRow dor = null;
            // Any exception from SelectSingle is thrown on to the caller.
            try
            {
                dor = DataObjectRow.SelectSingle(sbSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dor;
        }

        /// <summary>
        /// Finds a ticket by its number together with its origin company id; an Id above 0 after
        /// SelectInternal is taken as a loaded row, and otherwise null is returned.
        /// </summary>
        public static TicketSale GetFromNumberOriginCompanyID(long lngTicketSaleNumber, long lngOriginCompanyID)
        {
            TicketSale objTicketSale = new TicketSale();
            objTicketSale.SelectInternal("SELECT * FROM ticket_sale WHERE number=? AND origin_company_id=?", lngTicketSaleNumber, lngOriginCompanyID);
            if (objTicketSale.Id > 0)
            {
                return objTicketSale;
            }
            return null;
        }



    }

}
