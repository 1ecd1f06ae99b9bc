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

        /// <summary>
        /// parameters[0] is the id of the employee the cover names; no row comes back for an id
        /// that does not exist.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            return DataObjectRow.Select("select * from employee where id = ?", System.Convert.ToInt64(parameters[0]));
        }

        #endregion
    }
}
