/*
 * Feeds a monthly losses report. GetData turns the string parameters into month, year, product
 * type and operation type, and Select builds a parameterised query against one of two views. Each
 * returned row is then formatted for display and copied into a DataObjectRow.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using System.Text;
  using Bridevan.Biblioteca.DatabaseLib.DataObject;

  public class LostReportProvider : IReportDataProvider
  {
    public LostReportProvider()
    {
    }

    /// <summary>
    /// Expects month, year, product type and operation type. The operation type is bound to
    /// operation_type and the product type picks the view.
    /// </summary>
    public List<DataObjectRow> GetData(params string[] parameters)
    {
      // Params obtidos do PSModelController
      String strMonth = "";
      String strYear = "";
      int intProductType = 0;
      int intOperationType = 0;

      // Empty parameters keep their defaults: an empty string for month or year, and 0 for both
      // types, where product type 0 selects the medicine view.
      if (parameters[0] != "")
      {
        strMonth = parameters[0].ToString();
      }
      if (parameters[1] != "")
      {
        strYear = parameters[1].ToString();
      }
      if (parameters[2] != "")
      {
        intProductType = Convert.ToInt32(parameters[2]);
      }
      if (parameters[3] != "")
      {
        intOperationType = Convert.ToInt32(parameters[3]);
      }

      // The argument order differs from the parameter array: operation type comes before product
      // type here.
      DataSet lSet = Select(strMonth, strYear, intOperationType, intProductType);

      for (int i = lSet.Tables[0].Rows.Count - 1; i >= 0; i--)
      {
        DataRow row = lSet.Tables[0].Rows[i];
        // The 'n3' format gives three decimals with group separators in the current culture; for
        // example, 1234.5 becomes '1,234.500' under an English culture.
        row["product_length"] = Convert.ToDouble(row["product_length"]).ToString("n3");

        // Codes 1 to 7 are replaced with their loss-type labels, and any other code keeps its
        // stored value. Each continue just moves on to the next row.
        switch (Convert.ToInt16(row["OPERATION"]))
        {
          case 1:
            row["OPERATION"] = "Furto / Roubo";
            continue;
          case 2:
            row["OPERATION"] = "Avaria";
            continue;
          case 3:
            row["OPERATION"] = "Vencimento";
            continue;
          case 4:
            row["OPERATION"] = "Apreensão / Recolhimento pela Visa";
            continue;
          case 5:
            row["OPERATION"] = "Perda no processo";
            continue;
          case 6:
            row["OPERATION"] = "Coleta para controle de qualidade";
            continue;
          case 7:
            row["OPERATION"] = "Perda de exclusão da portaria 344";
            continue;
        }
      }
      return this.ConvertToDataObjectRow(lSet.Tables[0]);
    }

    /// <summary>
    /// Copies each row into a DataObjectRow keyed by column name, in table order.
    /// </summary>
    public List<DataObjectRow> ConvertToDataObjectRow(DataTable objDataTable)
    {
      List<DataObjectRow> loListDataObjectRow = new List<DataObjectRow>();

      foreach (DataRow loDataRow in objDataTable.Rows)
      {
        DataObjectRow loDataObjectRow = new DataObjectRow();

        foreach (DataColumn objColumn in objDataTable.Columns)
        {
          loDataObjectRow[objColumn.ColumnName] = loDataRow[objColumn.ColumnName];
        }

        loListDataObjectRow.Add(loDataObjectRow);
      }

      return loListDataObjectRow;
    }

    /// <summary>
    /// Product type 0 reads VW_RMP_MEDICINE and any other value reads VW_RMP_CHEMISTRY. Both
    /// queries use the same filter and ordering, newest operation date first.
    /// </summary>
    public static DataSet Select(String strMonth, String strYear, int intOperationType, int intProductType)
    {
      StringBuilder strSb = new StringBuilder();

      if (intProductType == 0)
      {
        strSb.Append(" SELECT ");
        strSb.Append(" * FROM VW_RMP_MEDICINE");
        strSb.Append(" WHERE ");
        strSb.Append(" EXTRACT(MONTH FROM (operation_date)) = ? AND EXTRACT(YEAR FROM (operation_date)) = ?");
        strSb.Append(" AND operation_type = ?");
        strSb.Append(" ORDER BY operation_date DESC, id DESC, product_name");
      }
      else
      {
        strSb.Append(" SELECT ");
        strSb.Append(" * FROM VW_RMP_CHEMISTRY");
        strSb.Append(" WHERE ");
        strSb.Append(" EXTRACT(MONTH FROM (operation_date)) = ? AND EXTRACT(YEAR FROM (operation_date)) = ?");
        strSb.Append(" AND operation_type = ?");
        strSb.Append(" ORDER BY operation_date DESC, id DESC, product_name");
      }

      string strSQL = strSb.ToString();

      // Values fill the ? placeholders in order: month, year, then operation type. Product type
      // only picks the view and is not bound.
      return DataObjectRow.DataSource(strSQL, strMonth, strYear, intOperationType);
    }
  }
}
