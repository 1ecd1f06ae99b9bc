/*
 * Reads the VW_CHEMISTRY view as objects that describe stock movements, each row with an operation
 * type, date, product, manufacture group and quantity. Properties only read columns, the key
 * arrays are empty, and the class defines no setters or insert, update or delete methods. Static
 * methods serve grid pages with a text filter and an inclusive date range, the matching page
 * count, lookups by top message or by interval, single rows keyed by id plus operation type, and
 * one product's history split before and after a date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewChemistry : PsicoDataObject
    {
        /// <summary>
        /// Movement kinds of OPERATION_TYPE (the codes of <see cref="OperationTypes"/>).
        /// </summary>
        public enum OperationType { Purchase = OperationTypes.OP_PURCHASE, Sell = OperationTypes.OP_SELL, Transfer = OperationTypes.OP_TRANSFER, Lost = OperationTypes.OP_LOST }

        /// <summary>
        /// Binds the instance to the VW_CHEMISTRY view without loading a row.
        /// </summary>
        public ViewChemistry()
            : base("VW_CHEMISTRY")
        {
        }


        /// <summary>
        /// ID do registro, que pode ser vários IDs, depende do tipo de movimento, se entrada, saída ou inventário.
        /// </summary>        
        public long ID
        {
            // ID alone does not identify a row in the view; SelectRow pairs it with
            // operation_type.
            get { return Convert.ToInt64(base["ID"]); }            
        }

        /// <summary>
        /// ID da mensagem toplevel, utilizado para agrupar dados no relatório.
        /// </summary>
        public long TopMessageID
        {
            get { return Convert.ToInt64(base["top_message_id"]); }            
        }

        public string Operation_Type
        {
            // Convert.ToString turns DBNull into an empty string, so the text getters need no null
            // check, while the numeric and date getters throw on DBNull.
            get { return Convert.ToString(base["OPERATION_TYPE"]); }            
        }

        public DateTime Operation_Date
        {
            get { return Convert.ToDateTime(base["OPERATION_DATE"]); }            
        }

        public long Product_Id
        {
            get { return Convert.ToInt64(base["PRODUCT_ID"]); }
        }

        public string Operation
        {
            get { return Convert.ToString(base["OPERATION"]); }
        }

        public long DocumentNumber
        {
            // Read as a long, so a value in the view that is not numeric makes this getter throw.
            get { return Convert.ToInt64(base["DOCUMENT_NUMBER"]); }
        }

        public string ProductName
        {
            get { return Convert.ToString(base["PRODUCT_NAME"]); }
        }

        public string ManufactureGroupNumber
        {
            get { return Convert.ToString(base["MANUFACTURE_GROUP_NUMBER"]); }
        }
        
        public decimal ProductLength
        {
            get { return Convert.ToDecimal(base["PRODUCT_LENGTH"]); }
        }

        public long ManufactureGroupID
        {
            get { return Convert.ToInt64(base["MANUFACTURE_GROUP_ID"]); }
        }


        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectToGridView(string strFind, DateTime startDate, DateTime endDate)
        {
            StringBuilder strSQL = new StringBuilder();

            // The same four search columns appear in both SelectToGridView overloads and in
            // GetPagesCount; keep them equal so counts match the rows shown.
            string[] cols = { "top_message_id", "OPERATION", "PRODUCT_NAME", "DOCUMENT_NUMBER" };

            strSQL.Append(" SELECT ");
            strSQL.Append(" * FROM VW_CHEMISTRY ");
            // The date range is joined to the search condition with AND; both bounds are
            // inclusive.
            strSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(cols, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
            strSQL.Append("( OPERATION_DATE >= ? ) AND ( OPERATION_DATE <= ? )");
            strSQL.Append(" ORDER BY OPERATION_DATE DESC");            
            
            string SQL = strSQL.ToString();

            // startDate and endDate bind to the two ? placeholders in that order.
            return DataObjectRow.DataSource(SQL, startDate, endDate);            
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectToGridView(int offset, int length, string strFind, DateTime startDate, DateTime endDate)
        {
            StringBuilder strSQL = new StringBuilder();

            string[] cols = { "top_message_id", "OPERATION", "PRODUCT_NAME", "DOCUMENT_NUMBER" };

            strSQL.Append(" SELECT ");
            // Same query as the overload above, plus limit and offset fragments placed right after
            // SELECT.
            strSQL.Append(SQLFormat.Limit(length));
            strSQL.Append(SQLFormat.OffSet(offset));
            strSQL.Append(" * FROM VW_CHEMISTRY ");
            strSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(cols, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
            strSQL.Append("( OPERATION_DATE >= ? ) AND ( OPERATION_DATE <= ? )");
            // ID DESC breaks ties among rows with the same date, so rows keep a fixed order across
            // pages.
            strSQL.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

            string SQL = strSQL.ToString();

            return DataObjectRow.DataSource(SQL, startDate, endDate);
        }




        public static int GetPagesCount(int rowsPerPage, string filter, DateTime startTime, DateTime endTime)
        {
            ViewChemistry oViewChemistry = new ViewChemistry();

            StringBuilder strSQL = new StringBuilder();

            string[] cols = { "top_message_id", "OPERATION", "PRODUCT_NAME", "DOCUMENT_NUMBER" };

            strSQL.Append(" SELECT COUNT(ID) FROM VW_CHEMISTRY ");            
            strSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(cols, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
            strSQL.Append("( OPERATION_DATE >= ? ) AND ( OPERATION_DATE <= ? )");

            string sqlString = strSQL.ToString();
            // startTime and endTime bind in placeholder order; the count uses the same filter as
            // the grid pages, without paging.
            int rowCount = Convert.ToInt32(oViewChemistry.InternalExecuteScalar(sqlString, startTime, endTime));

            int pageCount = (int)DataObjectUtils.CalculatePagesCount(rowCount, rowsPerPage);

            return pageCount;
        }


        public static List<ViewChemistry> SelectAll()
        {
            // Returns every row of the view, unfiltered and in no set order.
            return new ViewChemistry().SelectInternal(new List<ViewChemistry>(), "SELECT * FROM VW_CHEMISTRY") as List<ViewChemistry>;
        }


        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewChemistry> SelectByMessageId(long messageId)
        {
            ViewChemistry vwChemistry = new ViewChemistry();
            List<ViewChemistry> listVwChemistry = new List<ViewChemistry>();

            string strSQL = "SELECT * FROM VW_CHEMISTRY WHERE top_message_id = ?";

            // messageId binds to the single placeholder, so the list holds all movements grouped
            // under one top message.
            return vwChemistry.SelectInternal(listVwChemistry, strSQL, messageId) as List<ViewChemistry>;
        }


        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewChemistry> SelectByInterval(DateTime startDate, DateTime endDate)
        {
            ViewChemistry vwChemistry = new ViewChemistry();
            List<ViewChemistry> listVwChemistry = new List<ViewChemistry>();

            // Both ends are inclusive; rows come ascending by date and then by operation type, the
            // reverse of the grid queries' descending order.
            string strSQL = "SELECT * FROM VW_CHEMISTRY WHERE ((OPERATION_DATE >= ?) AND (OPERATION_DATE <= ?)) ORDER BY OPERATION_DATE, OPERATION_TYPE";

            return vwChemistry.SelectInternal(listVwChemistry, strSQL, startDate, endDate) as List<ViewChemistry>;
        }

        
        /// <summary>
        /// Cria uma nova instância vazia.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            return new ViewChemistry();
        }


        protected override string[] ReadOnlyFields
        {
            get
            {
                // Empty arrays: no field is marked read-only and no primary key is declared for
                // the view.
                return new string[0];
            }
        }


        protected override string[] PrimaryKeyFields
        {
            get
            {                
                return new string[0];
            }
        }


        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            // The source row must have id and operation_type columns; Rows[0] throws when nothing
            // matches.
            string strSQL = "SELECT * FROM VW_CHEMISTRY WHERE ID = ? AND operation_type = ?";

            DataSet objDataSet = DataObjectRow.DataSource(strSQL, objOldDataRow["id"], objOldDataRow["operation_type"]);

            return objDataSet.Tables[0].Rows[0];
        }

        
        public static DataRow SelectRow(long id, string opType)
        {
            string strSQL = "SELECT * FROM VW_CHEMISTRY WHERE ID = ? AND operation_type = ?";

            // id and opType bind to the two placeholders in that order; Rows[0] throws when
            // nothing matches.
            DataSet objDataSet = DataObjectRow.DataSource(strSQL, id, opType);

            return objDataSet.Tables[0].Rows[0];
        }
        
        
        /// <summary>
        /// Recupera registros com data anteriores a pesquisa, utilizado
        /// para calcular os resultados do mês.
        /// </summary>
        /// <param name="lngProductId"></param>
        /// <param name="startDate"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectToDetailsAbove(long lngProductId, DateTime startDate)
        {
            StringBuilder strSQL = new StringBuilder();

            strSQL.Append(" SELECT ");
            strSQL.Append(" * FROM VW_CHEMISTRY ");            
            // Only rows strictly after startDate; together with SelectToDetailsBelow, which uses
            // <=, each row of the product falls in exactly one of the two results. Example: a row
            // dated exactly startDate goes to Below.
            strSQL.Append(" WHERE OPERATION_DATE > ? AND PRODUCT_ID = " + lngProductId.ToString());            
            strSQL.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");
            
            string SQL = strSQL.ToString();

            return DataObjectRow.DataSource(SQL, startDate);
        }


        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectToDetailsBelow(long lngProductId, DateTime startDate)
        {
            StringBuilder strSQL = new StringBuilder();

            strSQL.Append(" SELECT ");
            strSQL.Append(" * FROM VW_CHEMISTRY ");
            // The complement of SelectToDetailsAbove: rows on or before startDate, newest first.
            strSQL.Append(" WHERE OPERATION_DATE <= ? AND PRODUCT_ID = " + lngProductId.ToString());
            strSQL.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

            string SQL = strSQL.ToString();

            return DataObjectRow.DataSource(SQL, startDate);
        }
    }
}
