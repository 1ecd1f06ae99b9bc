/*
 * Builds per-medicine stock rows for a report over a date range. GetData parses four string
 * parameters and runs one parameterised query. For each medicine joined to its chemical substance
 * and manufacturer, the query yields an opening balance, entries, exits and losses, all derived
 * from lot (MANUFACTURE_GROUP) movement tables, with every subquery sum wrapped in UDF_FLOOR. The
 * rows are then filtered so only those with a non-zero figure remain, and each kept row gets a
 * computed closing balance. The thirteen positional arguments passed to DataObjectRow.Select must
 * stay in the same order as the question marks in the SQL text.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class BMPOCompleteReportProvider : IReportDataProvider
    {
        #region Construtores

        public BMPOCompleteReportProvider()
        {
        }
        #endregion

        #region IReportDataProvider Members

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            // An empty string leaves each default in place: start DateTime.MinValue, end
            // DateTime.MaxValue, list type 0 and "all products" false. At least four parameters
            // are required, or indexing throws IndexOutOfRangeException. A null element passes the
            // != "" test and is converted, and the Convert methods turn null into MinValue, 0 or
            // false.
            DateTime dtStartDate = DateTime.MinValue;
            DateTime dtFinalDate = DateTime.MaxValue;
            int intListType = 0;
            bool bolAllProducts = false;

            if (parameters[0] != "")
            {
                dtStartDate = Convert.ToDateTime(parameters[0]);
            }
            if (parameters[1] != "")
            {
                dtFinalDate = Convert.ToDateTime(parameters[1]);
            }
            if (parameters[2] != "")
            {
                intListType = Convert.ToInt32(parameters[2]);
            }
            if (parameters[3] != "")
            {
                bolAllProducts = Convert.ToBoolean(parameters[3]);
            }
            // The opening balance is the sum of prod_length over the product's lots, minus
            // purchase quantities dated on or after the start, plus sale, loss and transfer
            // quantities dated on or after the start. Those four movement sums have no upper date
            // bound. Entries are purchases within [start, end]. Exits are sales plus transfers
            // within [start, end], and losses are LOST quantities within [start, end]. Medicines
            // (product_type 0) inner-join chemical products (product_type 1) on CODE_DCB, and the
            // last placeholder filters on that chemical's list.
            string strSQL = "SELECT\r\n"
                + "                prod.id as produto ,\r\n"
                + "                (\r\n"
                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                (\r\n"
                + "                select sum(mg2.prod_length)\r\n"
                + "                from  MANUFACTURE_GROUP mg2 where mg2.product_id=prod.id\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                -\r\n"
                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                (\r\n"
                + "                select sum(rpmg2.PROD_LENGTH)\r\n"
                + "                  from (( REL_PURCHASE_MANUFACTURE_GROUP rpmg2\r\n"
                + "                     INNER JOIN PURCHASE p2 ON(p2.ID = rpmg2.PURCHASE_ID))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg2 ON(mg2.ID = rpmg2.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg2.product_id=prod.id  and p2.PURCHASE_DATE >= ?\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                +\r\n"
                + "                 UDF_FLOOR\r\n"
                + "                 (\r\n"
                + "                 (\r\n"
                + "                select sum(rpmg4.PROD_LENGTH)\r\n"
                + "                  from (( REL_SELL_MANUFACTURE_GROUP rpmg4\r\n"
                + "                     INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg4 ON(mg4.ID = rpmg4.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg4.product_id=prod.id  and s4.sell_DATE >= ?\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                +\r\n"
                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                (\r\n"
                + "                select sum(rpmg5.PROD_LENGTH)\r\n"
                + "                  from (( REL_LOST_MANUFACTURE_GROUP rpmg5\r\n"
                + "                     INNER JOIN LOST s5 ON(s5.ID = rpmg5.lost_id))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg5 ON(mg5.ID = rpmg5.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg5.product_id=prod.id  and s5.lost_DATE >= ?\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                +\r\n"
                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                (\r\n"
                + "                select sum(rpmg6.PROD_LENGTH)\r\n"
                + "                  from (( REL_TRANSFER_MANUFACTURE_GROUP rpmg6\r\n"
                + "                     INNER JOIN TRANSFER s6 ON(s6.ID = rpmg6.transfer_id))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg6 ON(mg6.ID = rpmg6.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg6.product_id=prod.id  and s6.transfer_DATE >= ?\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                 as estoque_inicial,\r\n"
                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                (\r\n"
                + "                select sum(rpmg2.PROD_LENGTH)\r\n"
                + "                  from (( REL_PURCHASE_MANUFACTURE_GROUP rpmg2\r\n"
                + "                     INNER JOIN PURCHASE p2 ON(p2.ID = rpmg2.PURCHASE_ID))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg2 ON(mg2.ID = rpmg2.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg2.product_id=prod.id  and p2.PURCHASE_DATE >= ?  and p2.PURCHASE_DATE <= ?\r\n\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                  AS ENTRADAS,\r\n"
                + "                (\r\n"

                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                  (\r\n"
                + "                select sum(rpmg3.PROD_LENGTH)\r\n"
                + "                  from (( REL_SELL_MANUFACTURE_GROUP rpmg3\r\n"
                + "                     INNER JOIN SELL s2 ON(s2.ID = rpmg3.sell_id))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg3 ON(mg3.ID = rpmg3.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg3.product_id=prod.id  and s2.sell_DATE >= ?  and s2.sell_DATE <= ?\r\n\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                +\r\n"
                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                  (\r\n"
                + "                select sum(rpmg7.PROD_LENGTH)\r\n"
                + "                  from (( REL_TRANSFER_MANUFACTURE_GROUP rpmg7\r\n"
                + "                     INNER JOIN TRANSFER s7 ON(s7.ID = rpmg7.transfer_id))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg7 ON(mg7.ID = rpmg7.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg7.product_id=prod.id  and s7.transfer_DATE >= ?  and s7.transfer_DATE <= ?\r\n\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                )\r\n\r\n"
                + "                  as saidas,\r\n\r\n"

                + "                UDF_FLOOR\r\n"
                + "                (\r\n"
                + "                (\r\n"
                + "                select sum(rpmg8.PROD_LENGTH)\r\n"
                + "                  from (( REL_LOST_MANUFACTURE_GROUP rpmg8\r\n"
                + "                     INNER JOIN LOST s8 ON(s8.ID = rpmg8.lost_id))\r\n"
                + "                     INNER JOIN MANUFACTURE_GROUP mg8 ON(mg8.ID = rpmg8.MANUFACTURE_GROUP_ID))\r\n"
                + "                      WHERE  mg8.product_id=prod.id  and s8.lost_DATE >= ?  and s8.lost_DATE <= ?\r\n\r\n\r\n"
                + "                )\r\n"
                + "                )\r\n"
                + "                as perdas,\r\n"
                + "                prod_dcb.name as chemistry_name,\r\n"
                + "                prod_dcb.code_dcb as code_dcb,\r\n"
                + "                prod.name as medicine_name,\r\n"
                + "                manuf.name as manufacture_name\r\n\r\n"
                + "                FROM  PRODUCT prod inner join product prod_dcb on (prod.CODE_DCB=prod_dcb.code_dcb )\r\n"
                + "                                   inner join manufacture manuf on (prod.manufacture_id = manuf.id)\r\n"
                + "                where prod.product_type=0 and prod_dcb.product_type=1 and prod_dcb.list=? order by medicine_name";

            List<DataObjectRow> lstChemistry = null;
            List<DataObjectRow> lstToReturn;

            if (!bolAllProducts)
            {
                if (intListType == 1 || intListType == 2 || intListType == 3 || intListType == 5)
                {
                    // Arguments follow the placeholders: four starts for the opening-balance
                    // movements, then start/end pairs for purchases, sales, transfers and losses,
                    // then the list type for prod_dcb.list.
                    lstChemistry = DataObjectRow.Select(strSQL, dtStartDate, dtStartDate, dtStartDate,
                        dtStartDate, dtStartDate, dtFinalDate, dtStartDate, dtFinalDate, dtStartDate, dtFinalDate,
                        dtStartDate, dtFinalDate, intListType);
                }
                else
                {
                    // Any list type other than 1, 2, 3 or 5 is replaced by 99 before querying, so
                    // 4 or 0 becomes 99 when not all products are asked for.
                    intListType = 99;
                    lstChemistry = DataObjectRow.Select(strSQL, dtStartDate, dtStartDate, dtStartDate,
                        dtStartDate, dtStartDate, dtFinalDate, dtStartDate, dtFinalDate, dtStartDate, dtFinalDate,
                        dtStartDate, dtFinalDate, intListType);
                }
            }
            else
            {
                // The all-products flag only skips the remapping above. The list type is still
                // passed unchanged to prod_dcb.list, so 4 stays 4 here.
                lstChemistry = DataObjectRow.Select(strSQL, dtStartDate, dtStartDate, dtStartDate,
                    dtStartDate, dtStartDate, dtFinalDate, dtStartDate, dtFinalDate, dtStartDate, dtFinalDate,
                    dtStartDate, dtFinalDate, intListType);
            }
            lstToReturn = new List<DataObjectRow>();
            // Rows come back ordered by medicine_name, and the filter keeps that order. Inner
            // joins drop medicines with no matching chemical product or manufacturer. A medicine
            // appears once for each type-1 product sharing its CODE_DCB.
            foreach (DataObjectRow dr in lstChemistry)
            {
                //So exibir quando tiver em estoque ou se entrou/saiu algum no perido indicado.
                if (Convert.ToDouble(dr["entradas"]) != 0 ||
                    Convert.ToDouble(dr["estoque_inicial"]) != 0 ||
                    Convert.ToDouble(dr["saidas"]) != 0 ||
                    Convert.ToDouble(dr["perdas"]) != 0)
                {
                    // estoque_final is not a query column; it is set on the row here. Example:
                    // opening 10, entries 5, exits 3 and losses 1 give 10 + 5 - 3 - 1 = 11.
                    dr["estoque_final"] = Convert.ToDouble(dr["estoque_inicial"]) +
                        Convert.ToDouble(dr["entradas"]) -
                        Convert.ToDouble(dr["saidas"]) -
                        Convert.ToDouble(dr["perdas"]);
                    lstToReturn.Add(dr);
                }

            }
            return lstToReturn;
        }
        #endregion

    }
}
