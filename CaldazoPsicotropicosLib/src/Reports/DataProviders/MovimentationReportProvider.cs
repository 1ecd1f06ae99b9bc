/*
 * Builds the movement report rows for either medicines or chemicals within a date range and for
 * one operation type. GetData reads four positional string parameters, fills defaults for blank
 * ones, picks the view from the type, and runs a parameterized select ordered newest first. For
 * chemical rows it then rewrites each row in place, formatting the quantity as text with three
 * decimals and replacing known measure codes with their names.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    /// <summary>
    /// Summary description for MovimentationReportProvider.
    /// </summary>
    public class MovimentationReportProvider : IReportDataProvider
    {
        public MovimentationReportProvider()
        {
        }


        public List<DataObjectRow> GetData(params string[] parameters)
        {
            /***************************
             * 0 - Date Start
             * 1 - Date End
             * 2 - Type = 0 medicine, Type = 1 Chemistry
             * 3 - Operation
             ***************************/

            DateTime start = DateTime.MinValue;
            // A blank start or end leaves the range open on that side by using DateTime.MinValue
            // or MaxValue; a blank operation filters on operation type 0.
            DateTime end = DateTime.MaxValue;
            int operation = 0;

            if (parameters[0] != "")
            {
                start = Convert.ToDateTime((string)parameters[0]);
            }

            if (parameters[1] != "")
            {
                end = Convert.ToDateTime((string)parameters[1]);
            }

            if (parameters[3] != "")
            {
                operation = Convert.ToInt32((string)parameters[3]);
            }

            //clausule
            StringBuilder strClausule = new StringBuilder();
            // The type parameter has no blank default, so an empty or non-numeric value makes
            // Convert.ToInt32 throw.
            int type = Convert.ToInt32((string)parameters[2]);
            if (type == 0)
            {
                strClausule.Append(" SELECT ");
                strClausule.Append(" * FROM VW_MEDICINE");
                strClausule.Append(" WHERE ");
                strClausule.Append(" ( operation_date >= ? ) AND ( operation_date <= ? )");
                strClausule.Append(" AND operation_type = ?");
                strClausule.Append(" ORDER BY operation_date DESC, id DESC, product_name");
            }
            else if (type == 1)
            {
                strClausule.Append(" SELECT ");
                strClausule.Append(" * FROM VW_CHEMISTRY");
                strClausule.Append(" WHERE ");
                strClausule.Append("( operation_date >= ? ) AND ( operation_date <= ? )");
                strClausule.Append(" AND operation_type = ?");
                strClausule.Append(" ORDER BY operation_date DESC, id DESC, product_name");
            }

            // executa a query
            string selectClausule = strClausule.ToString();
            List<DataObjectRow> result;
            // The arguments fill the three ? placeholders in order: start, end, operation.
            result = DataObjectRow.Select(selectClausule, start, end, operation);

            // adjust data
            if (type == 1)
            {
                List<DataObjectRow> newList = new List<DataObjectRow>();
                foreach (DataObjectRow row in result)
                {
                    // trimm decimal
                    row["product_length"] = (Convert.ToDouble(row["product_length"])).ToString("n3");
                    string value;

                    // Codes 1, 2 and 3 are replaced by unit names; any other code stays in the row
                    // unchanged.
                    switch (Convert.ToInt16(row["measure_type"]))
                    {
                        case 1:
                            value = "Miligrama";
                            row["measure_type"] = value;
                            break;
                        case 2:
                            value = "Mililitro";
                            row["measure_type"] = value;
                            break;
                        case 3:
                            value = "Unidade (U)";
                            row["measure_type"] = value;
                            break;
                    }
                    newList.Add(row);
                }
                return newList;
            }
            return result;
        }
    }
}
