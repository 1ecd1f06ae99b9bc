/*
 * Supplies report rows through IReportDataProvider by running one fixed query for employee rows
 * whose id is 0.
 */
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class CoverReportProvider: IReportDataProvider
    {
        public CoverReportProvider()
        {
        }

        #region IReportDataProvider Members

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            return DataObjectRow.Select("select * from employee where id = 0");
        }

        #endregion
    }
}
