/*
 * Reads rows of the VW_REGISTER_PRODUCT view, which carries a product name, a product type and
 * quantity figures. Every property is a read-only conversion of a column of the current row; no
 * setter exists, and the key and read-only field lists are empty. SelectToGridView returns
 * DataSets for grid binding, filtered by a NAME search and an exact product type, with an optional
 * paged form. GetPagesCount counts rows matching the same NAME search to size a pager, but it has
 * no PRODUCT_TYPE condition. SelectAll returns typed objects, and SelectRow re-reads a single row
 * by name.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Utils;
using System.Data;
using System.Text;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewRegisterProduct : PsicoDataObject
    {
        #region Construtores
        public ViewRegisterProduct() : base("VW_REGISTER_PRODUCT") 
        {
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return Convert.ToString(this["NAME"]); }
        }

        public int Product_Type
        {
            // Convert.ToInt16 runs before widening to int, so a stored type outside -32768..32767
            // throws OverflowException.
            get { return Convert.ToInt16(this["PRODUCT_TYPE"]); }
        }

        public decimal Purchase_Length
        {
            // Quantity columns are read through Convert.ToDecimal, so integer or floating values
            // from the view all come back as decimal.
            get { return Convert.ToDecimal(this["PURCHASE_LENGTH"]); }
        }

        public decimal Sell_Length
        {
            get { return Convert.ToDecimal(this["SELL_LENGTH"]); }
        }

        public decimal Sell_Sub_Length
        {
            get { return Convert.ToDecimal(this["SELL_SUB_LENGTH"]); }
        }

        public decimal Chemistry_Sell_Length
        {
            get { return Convert.ToDecimal(this["CHEMISTRY_SELL_LENGTH"]); }
        }

        public decimal Transfer_Length
        {
            get { return Convert.ToDecimal(this["TRANSFER_LENGTH"]); }
        }

        public decimal Lost_Length
        {
            get { return Convert.ToDecimal(this["LOST_LENGTH"]); }
        }

        public decimal Total
        {
            get { return Convert.ToDecimal(this["TOTAL"]); }
        }

        public decimal Total_Chemistry
        {
            get { return Convert.ToDecimal(this["TOTAL_CHEMISTRY"]); }
        }

        public decimal Product_Length
        {
            get { return Convert.ToDecimal(this["PRODUCT_LENGTH"]); }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Builds " SELECT * FROM VW_REGISTER_PRODUCT WHERE &lt;name condition&gt; AND PRODUCT_TYPE
        /// = n". SuperLike receives the one-column array, the search text and two logic values, and
        /// its output must stand alone as a condition because " AND" is appended right after it.
        /// The type is appended as a plain number.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind, int intType)
        {
            StringBuilder objSQL = new StringBuilder();
            string[] strColumns = new string[] { "NAME" };
            objSQL.Append(" SELECT ");
            objSQL.Append(" * FROM VW_REGISTER_PRODUCT ");
            objSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strColumns, strFind, SQLFormat.EnumSQLLogic.WHERE,
                SQLFormat.EnumSQLLogic.AND)).Append(" AND");
            objSQL.Append(" PRODUCT_TYPE = ").Append(intType);
            string strSQL = objSQL.ToString();
            return DataObjectRow.DataSource(strSQL);
        }

        /// <summary>
        /// Paged form of the query above: length is passed to Limit and offset to OffSet, so offset
        /// 20 with length 10 passes 10 to Limit and 20 to OffSet. Both clauses sit before the
        /// column list. There is no ORDER BY, so the database decides row order across pages.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int intType, int length, string strFind)
        {
            StringBuilder objSQL = new StringBuilder();
            string[] strColumns = new string[] { "NAME" };
            objSQL.Append(" SELECT ");
            objSQL.Append(SQLFormat.Limit(length));
            objSQL.Append(SQLFormat.OffSet(offset));
            objSQL.Append(" * FROM VW_REGISTER_PRODUCT ");
            objSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strColumns, strFind, SQLFormat.EnumSQLLogic.WHERE,
                SQLFormat.EnumSQLLogic.AND)).Append(" AND");
            objSQL.Append(" PRODUCT_TYPE = ").Append(intType);
            string strSQL = objSQL.ToString();
            return DataObjectRow.DataSource(strSQL);
        }

        /// <summary>
        /// Retorna a quantidade de paginas para a manutencao de produtos.
        /// </summary>
        /// <param name="rowsPerPage">Linhas por página</param>
        /// <param name="filter">filtro para a consulta</param>
        /// <returns>Quantidade de paginas</returns>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            ViewRegisterProduct obj = new ViewRegisterProduct();
            StringBuilder sb = new StringBuilder();
            string[] strColumns = new string[] { "NAME" };
            // COUNT(NAME) skips rows whose NAME is NULL, so such rows never add to the page count.
            sb.Append(" SELECT COUNT(NAME) FROM VW_REGISTER_PRODUCT ");
            sb.Append(" WHERE ").Append(SQLFormat.SuperLike(strColumns, filter, SQLFormat.EnumSQLLogic.WHERE,
                SQLFormat.EnumSQLLogic.AND));
            string strSql = sb.ToString();
            int intQuantity = Convert.ToInt32(obj.InternalExecuteScalar(strSql));
            // The match count and rows per page go to DataObjectUtils.CalculatePagesCount, and its
            // result is cast to int.
            int intQtdePages = (int)DataObjectUtils.CalculatePagesCount(intQuantity, rowsPerPage);
            return intQtdePages;
        }

        public static List<ViewRegisterProduct> SelectAll()
        {
            // Reads the whole view unfiltered, into a fresh list that comes back cast to
            // List<ViewRegisterProduct>.
            return new ViewRegisterProduct().SelectInternal(new List<ViewRegisterProduct>(), "SELECT * FROM VW_REGISTER_PRODUCT") as List<ViewRegisterProduct>;
        }
              

        public override DataObject CreateNew()
        {
            return new ViewRegisterProduct();
        }
        #endregion

        #region Impl
        protected override string[] ReadOnlyFields
        {
            // Empty arrays: this view declares no read-only or key columns.
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { }; }
        }

        /// <summary>
        /// Finds the view row whose NAME equals the given row's "name" value, which is bound as a
        /// parameter rather than formatted into the text. Only the first returned row is used, so
        /// with duplicate names the others are ignored. When nothing matches, Rows[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSQL = "SELECT * FROM VW_REGISTER_PRODUCT WHERE NAME = ?";
            DataSet objDsSelected = DataObjectRow.DataSource(strSQL, objOldDataRow["name"]);
            return objDsSelected.Tables[0].Rows[0];
        }

        #endregion
    }
}
