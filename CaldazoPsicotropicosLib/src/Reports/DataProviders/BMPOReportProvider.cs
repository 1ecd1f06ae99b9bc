/*
 * Returns rows of view vw_bmpo whose purchase_date falls in a range, ordered by medicine_name,
 * choosing the list filter from the string parameters.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class BMPOReportProvider : IReportDataProvider
    {
        public BMPOReportProvider()
        {
        }

        /// <summary>
        /// parameters[0] to [3] are start date, end date, list number and a boolean flag. An empty
        /// string keeps the default (MinValue, MaxValue, 0, false), and fewer than four elements
        /// throws IndexOutOfRangeException.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            DateTime initPurchaseDate = DateTime.MinValue;
            DateTime endPurchaseDate = DateTime.MaxValue;
            int medicamentList = 0;
            bool indRetinoicA = false;

            if (parameters[0] != "")
                initPurchaseDate = Convert.ToDateTime(parameters[0]);
            if (parameters[1] != "")
                endPurchaseDate = Convert.ToDateTime(parameters[1]);
            if (parameters[2] != "")
                medicamentList = Convert.ToInt32(parameters[2]);
            if (parameters[3] != "")
                indRetinoicA = Convert.ToBoolean(parameters[3]);
            
            // With the flag false, only lists 1, 2, 3 and 5 filter by the given number; any other
            // value, for example 4 or an empty one read as 0, selects list '99'. With the flag
            // true, the given number is used as it is.
            if (indRetinoicA == false)
            {
                if (medicamentList == 1 || medicamentList == 2 || medicamentList == 3 || medicamentList == 5)
                {
                    string sql = "SELECT * FROM vw_bmpo WHERE purchase_date >= ? AND purchase_date <= ? AND list = ? ORDER BY medicine_name";
                    return DataObjectRow.Select(sql, initPurchaseDate, endPurchaseDate, medicamentList);
                }
                else
                {
                    string sql = "SELECT * FROM vw_bmpo WHERE purchase_date >= ? AND purchase_date <= ? AND list = '99' ORDER BY medicine_name";
                    return DataObjectRow.Select(sql, initPurchaseDate, endPurchaseDate);
                }
            }
            else
            {
                string sql = "SELECT * FROM vw_bmpo WHERE purchase_date >= ? AND purchase_date <= ? AND list = ? ORDER BY medicine_name";
                return DataObjectRow.Select(sql, initPurchaseDate, endPurchaseDate, medicamentList);
            }
        }
    }
}
