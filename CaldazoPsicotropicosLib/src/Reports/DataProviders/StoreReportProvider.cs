/*
 * Lists the lots of one product type whose quantity is non-zero, with product type, product name
 * and manufacturer name, ordered by product name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class StoreReportProvider : IReportDataProvider
    {
        #region Construtores
        public StoreReportProvider()
        {
        }
        #endregion
        #region IReportDataProvider Members

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            StringBuilder objSQL = new StringBuilder();

            // Only parameters[1] is read, parsed as a product type with Convert.ToInt16;
            // parameters[0] is never used.
            int intProductType = Convert.ToInt16(parameters[1]);

            objSQL.Append(" SELECT ");
            objSQL.Append(" mg.*");
            objSQL.Append(" ,p.name as product_name");
            objSQL.Append(" ,m.name as manufacture_name");
            objSQL.Append(" ,p.product_type");
            objSQL.Append(" FROM manufacture_group mg");
            // These are LEFT JOINs, but the WHERE on p.product_type drops lots with no matching
            // product. A lot whose product has no manufacturer is still kept, with a null
            // manufacture_name.
            objSQL.Append(" LEFT JOIN product p ON (mg.product_id = p.id)");
            objSQL.Append(" LEFT JOIN manufacture m ON (p.manufacture_id = m.id)");
            objSQL.Append(" WHERE p.product_type = ").Append(intProductType);
            objSQL.Append(" AND mg.prod_length <> 0");
            objSQL.Append(" ORDER BY p.name");
            return DataObjectRow.Select(objSQL.ToString());
        }
        #endregion
    }
}
