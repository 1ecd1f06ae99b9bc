using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    /// <summary>
    /// Provem os dados que serão utilizados em um relatório. Esses dados depois serão
    /// usados para substituir tags existentes no relatório.
    /// </summary>
    public interface IReportDataProvider
    {
        /// <summary>
        /// Retorna os dados que serão utilizados em um relatório. Esses dados depois serão
        /// usados para substituir tags existentes no relatório.
        /// </summary>
        List<DataObjectRow> GetData(params string[] parameters);
    }
}
