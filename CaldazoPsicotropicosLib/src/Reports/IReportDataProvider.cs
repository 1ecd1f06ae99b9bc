/*
 * Report data source: GetData takes any number of string parameters and returns DataObjectRow
 * rows.
 */
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports
{
    /// <summary>
    /// Summary description for IReportDataProvider.
    /// </summary>
    public interface IReportDataProvider
    {
        List<DataObjectRow> GetData(params string[] parameters);
    }
}
