/*
 * Two report providers read list-filtered product data and turn numeric columns into display text.
 * BSPOReportProvider returns rows of VW_BSPO in a purchase date range. BSPOCompleteReportProvider
 * computes, for each product and measure type in VW_PRODUCT_MEASURE_TYPE, the opening stock,
 * entries, exits and losses over the range, and then the closing stock. Both drop rows with
 * nothing to show, format quantities with "n3" and replace measure_type codes 1, 2 and 3 with
 * labels. Parameters arrive as strings, in the order start date, end date, list number, each empty
 * for its default.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class BSPOReportProvider : IReportDataProvider
    {
        public BSPOReportProvider()
        {
        }

        /// <summary>
        /// An empty parameter keeps MinValue, MaxValue or 0; fewer than three elements throws
        /// IndexOutOfRangeException.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            DateTime initPurchaseDate = DateTime.MinValue;
            DateTime endPurchaseDate = DateTime.MaxValue;
            int medicamentList = 0;

            if (parameters[0] != "")
                initPurchaseDate = Convert.ToDateTime(parameters[0]);
            if (parameters[1] != "")
                endPurchaseDate = Convert.ToDateTime(parameters[1]);
            if (parameters[2] != "")
                medicamentList = Convert.ToInt32(parameters[2]);

            string sql = "SELECT * FROM VW_BSPO WHERE purchase_date >= ? AND purchase_date <= ? AND list = ? ORDER BY chemistry_name";
            // When parameters[2] is empty, list = ? is compared with 0.
            List<DataObjectRow> dorList = DataObjectRow.Select(sql, initPurchaseDate,endPurchaseDate, medicamentList);

            List<DataObjectRow> returnList = new List<DataObjectRow>();
            foreach (DataObjectRow dor in dorList)
            {
                // Rows whose prod_length is 0 are dropped. The rest get prod_length as text with
                // three decimals in the current culture, so 1234.5 becomes "1,234.500" under an
                // English culture.
                if (Convert.ToDouble(dor["prod_length"]) != 0)
                {
                    dor["prod_length"] = Convert.ToDouble(dor["prod_length"]).ToString("n3");
                    // Codes other than 1, 2 and 3 keep their original value.
                    switch (Convert.ToInt16(dor["measure_type"]))
                    {
                        case 1:
                            dor["measure_type"] = "Miligrama";
                            break;
                        case 2:
                            dor["measure_type"] = "Mililitro";
                            break;
                        case 3:
                            dor["measure_type"] = "Unidade (U)";
                            break;
                    }
                    returnList.Add(dor);
                }
            }

            return returnList;
        }
    }

    public class BSPOCompleteReportProvider : IReportDataProvider
    {
        public BSPOCompleteReportProvider()
        {
        }

        /// <summary>
        /// Uses the same parameter layout and defaults as BSPOReportProvider.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            DateTime initPurchaseDate = DateTime.MinValue;
            DateTime endPurchaseDate = DateTime.MaxValue;
            int medicamentList = 0;

            if (parameters[0] != "")
                initPurchaseDate = Convert.ToDateTime(parameters[0]);
            if (parameters[1] != "")
                endPurchaseDate = Convert.ToDateTime(parameters[1]);
            if (parameters[2] != "")
                medicamentList = Convert.ToInt32(parameters[2]);

            // estoque_inicial starts from the sum of prod_length over all groups of the product
            // and measure type. It subtracts purchases dated on or after the start date and adds
            // back sales (prod_length times sub_length), losses and transfers from that date.
            // entradas sums purchases, saidas sums sales plus transfers, and perdas sums losses
            // between the two dates. Each sum is wrapped in UDF_ABS, and each subquery is
            // correlated to prod.id and prod.measure_type.
            string sql = @"SELECT
                prod.id as produto ,
                (
                UDF_ABS
                (
                (
                select sum(mg2.prod_length)
                from  MANUFACTURE_GROUP mg2  INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc2 ON(mg2.ID = mgc2.MANUFACTURE_GROUP_ID)
                     WHERE mgc2.measure_type=prod.measure_type and mg2.product_id=prod.id
                )
                )
                -
                UDF_ABS
                (
                (
                select sum(rpmg2.PROD_LENGTH)
                  from ((( REL_PURCHASE_MANUFACTURE_GROUP rpmg2
                     INNER JOIN PURCHASE p2 ON(p2.ID = rpmg2.PURCHASE_ID))
                     INNER JOIN MANUFACTURE_GROUP mg2 ON(mg2.ID = rpmg2.MANUFACTURE_GROUP_ID))
                     INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc2 ON(mg2.ID = mgc2.MANUFACTURE_GROUP_ID))
                     WHERE mgc2.measure_type=prod.measure_type and  mg2.product_id=prod.id  and p2.PURCHASE_DATE >= ?
                )
                )
                +
                 UDF_ABS
                 (
                 (
                select sum(rpmg4.PROD_LENGTH * rpmg4.SUB_LENGTH)
                  from ((( REL_SELL_MANUFACTURE_GROUP rpmg4
                     INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))
                     INNER JOIN MANUFACTURE_GROUP mg4 ON(mg4.ID = rpmg4.MANUFACTURE_GROUP_ID))
                     INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc4 ON(mg4.ID = mgc4.MANUFACTURE_GROUP_ID))
                     WHERE mgc4.measure_type=prod.measure_type and   mg4.product_id=prod.id  and s4.sell_DATE >= ?

                )
                )
                +
                UDF_ABS
                (
                (
                select sum(rpmg5.PROD_LENGTH)
                  from ((( REL_LOST_MANUFACTURE_GROUP rpmg5
                     INNER JOIN LOST s5 ON(s5.ID = rpmg5.lost_id))
                     INNER JOIN MANUFACTURE_GROUP mg5 ON(mg5.ID = rpmg5.MANUFACTURE_GROUP_ID))
                     INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc5 ON(mg5.ID = mgc5.MANUFACTURE_GROUP_ID))
                     WHERE mgc5.measure_type=prod.measure_type and  mg5.product_id=prod.id  and s5.lost_DATE >= ?

                )
                )
                +
                UDF_ABS
                (
                (
                select sum(rpmg6.PROD_LENGTH)
                  from ((( REL_TRANSFER_MANUFACTURE_GROUP rpmg6
                     INNER JOIN TRANSFER s6 ON(s6.ID = rpmg6.transfer_id))
                     INNER JOIN MANUFACTURE_GROUP mg6 ON(mg6.ID = rpmg6.MANUFACTURE_GROUP_ID))
                     INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc6 ON(mg6.ID = mgc6.MANUFACTURE_GROUP_ID))
                     WHERE mgc6.measure_type=prod.measure_type and   mg6.product_id=prod.id  and s6.transfer_DATE >= ?

                )
                )
                )
                 as estoque_inicial,
                UDF_ABS
                (
                (
                select sum(rpmg2.PROD_LENGTH)
                  from ((( REL_PURCHASE_MANUFACTURE_GROUP rpmg2
                     INNER JOIN PURCHASE p2 ON(p2.ID = rpmg2.PURCHASE_ID))
                     INNER JOIN MANUFACTURE_GROUP mg2 ON(mg2.ID = rpmg2.MANUFACTURE_GROUP_ID))
                      INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc2 ON(mg2.ID = mgc2.MANUFACTURE_GROUP_ID))
                     WHERE mgc2.measure_type=prod.measure_type and  mg2.product_id=prod.id  and p2.PURCHASE_DATE >= ?  and p2.PURCHASE_DATE <= ?


                )
                )
                  AS ENTRADAS,
                (
                UDF_ABS
                (
                  (
                select sum(rpmg3.PROD_LENGTH * rpmg3.SUB_LENGTH)
                  from ((( REL_SELL_MANUFACTURE_GROUP rpmg3
                     INNER JOIN SELL s2 ON(s2.ID = rpmg3.sell_id))
                     INNER JOIN MANUFACTURE_GROUP mg3 ON(mg3.ID = rpmg3.MANUFACTURE_GROUP_ID))
                      INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc3 ON(mg3.ID = mgc3.MANUFACTURE_GROUP_ID))
                     WHERE mgc3.measure_type=prod.measure_type and   mg3.product_id=prod.id  and s2.sell_DATE >= ?  and s2.sell_DATE <= ?


                )
                )
                +
                UDF_ABS
                (
                  (
                select sum(rpmg7.PROD_LENGTH)
                  from ((( REL_TRANSFER_MANUFACTURE_GROUP rpmg7
                     INNER JOIN TRANSFER s7 ON(s7.ID = rpmg7.transfer_id))
                     INNER JOIN MANUFACTURE_GROUP mg7 ON(mg7.ID = rpmg7.MANUFACTURE_GROUP_ID))
                     INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc7 ON(mg7.ID = mgc7.MANUFACTURE_GROUP_ID))
                     WHERE mgc7.measure_type=prod.measure_type and  mg7.product_id=prod.id  and s7.transfer_DATE >= ?  and s7.transfer_DATE <= ?


                )
                )
                )

                  as saidas,

                UDF_ABS
                (
                (
                select sum(rpmg8.PROD_LENGTH)
                  from ((( REL_LOST_MANUFACTURE_GROUP rpmg8
                     INNER JOIN LOST s8 ON(s8.ID = rpmg8.lost_id))
                     INNER JOIN MANUFACTURE_GROUP mg8 ON(mg8.ID = rpmg8.MANUFACTURE_GROUP_ID))
                     INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc8 ON(mg8.ID = mgc8.MANUFACTURE_GROUP_ID))
                     WHERE mgc8.measure_type=prod.measure_type and  mg8.product_id=prod.id  and s8.lost_DATE >= ?  and s8.lost_DATE <= ?


                )
                )
                as perdas,
                prod.name as chemistry_name,
                prod.code_dcb as code_dcb,
                prod.measure_type

                FROM  VW_PRODUCT_MEASURE_TYPE prod
                where  prod.list=?";
            // The ? markers are positional, so the values follow their order in the SQL: four
            // start dates for estoque_inicial, then start and end pairs for entradas, sales,
            // transfers and losses, and the list last, 13 in all. Any reordering of the SQL needs
            // the same reordering here.
            List<DataObjectRow> dorList = DataObjectRow.Select(sql,
                                                                initPurchaseDate,
                                                                initPurchaseDate,
                                                                initPurchaseDate,
                                                                initPurchaseDate,
                                                                initPurchaseDate,
                                                                endPurchaseDate,
                                                                initPurchaseDate,
                                                                endPurchaseDate,
                                                                initPurchaseDate,
                                                                endPurchaseDate,
                                                                initPurchaseDate,
                                                                endPurchaseDate,
                                                                medicamentList);

            List<DataObjectRow> returnList = new List<DataObjectRow>();
            foreach (DataObjectRow dor in dorList)
            {
                // A row is kept when any of the four totals is non-zero, so products with no
                // opening stock and no movement are left out.
                if (Convert.ToDouble(dor["entradas"]) != 0 ||
                    Convert.ToDouble(dor["estoque_inicial"]) != 0 ||
                    Convert.ToDouble(dor["saidas"]) != 0 ||
                    Convert.ToDouble(dor["perdas"]) != 0)
                {
                    // estoque_final is computed while the four columns still hold numbers, and
                    // they are overwritten with formatted text only afterwards, because converting
                    // that text back would depend on the culture's separators. Example: inicial
                    // 10, entradas 5, saidas 3, perdas 1 gives 11, shown as "11.000" under an
                    // English culture.
                    dor["estoque_final"] = (Convert.ToDouble(dor["estoque_inicial"]) +
                        Convert.ToDouble(dor["entradas"]) -
                        Convert.ToDouble(dor["saidas"]) -
                        Convert.ToDouble(dor["perdas"])).ToString("n3");
                    dor["entradas"] = Convert.ToDouble(dor["entradas"]).ToString("n3");
                    dor["saidas"] = Convert.ToDouble(dor["saidas"]).ToString("n3");
                    dor["perdas"] = Convert.ToDouble(dor["perdas"]).ToString("n3");
                    dor["estoque_inicial"] = Convert.ToDouble(dor["estoque_inicial"]).ToString("n3");
                    // Uses the same label mapping as BSPOReportProvider; other codes keep their
                    // value.
                    switch (Convert.ToInt16(dor["measure_type"]))
                    {
                        case 1:
                            dor["measure_type"] = "Miligrama";
                            break;
                        case 2:
                            dor["measure_type"] = "Mililitro";
                            break;
                        case 3:
                            dor["measure_type"] = "Unidade (U)";
                            break;
                    }
                    returnList.Add(dor);
                }

            }

            return returnList;
        }
    }
}
