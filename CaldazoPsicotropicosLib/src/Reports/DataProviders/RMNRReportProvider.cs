/*
 * Builds the rows of the RMNR report from the VW_RMNR view for one month and year. GetData parses
 * six string parameters and runs one of two grouped queries, chosen by whether the list type is 5.
 * It then turns the numeric measure codes into unit names and appends unit suffixes to the
 * quantity fields. The grouped queries sum PROD_LENGTH, SUB_LENGTH and CHEMISTRY_LENGTH and take
 * the maximum prescription length and sell date per group. GetEmply is a separate static query
 * over the same view with the three-way list filter, and it returns ungrouped, unformatted rows.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using Bridevan.Biblioteca.DatabaseLib.DataObject;
  using Caldazo.Psicotropicos.Lib.DataObjects;

  public class RMNRReportProvider : IReportDataProvider
  {
    public RMNRReportProvider()
    {
    }

    /// <summary>
    /// Obtém as linhas do relatório
    /// </summary>
    /// <param name="parameters">Parâmetros 1-Mês, 2-Ano, 3-Tipo de lista</param>
    /// <returns>Lista de linhas</returns>
    public List<DataObjectRow> GetData(params string[] parameters)
    {
      // Params obtidos do PSModelController
      String strMonth = "";
      String strYear = "";
      int intListType = 0;
      int intFirstList = 0;
      int intSecondList = 0;
      int intProductType = 0;

      // Positions 0 to 5 are month, year, list type, first list, second list and product type, so
      // the array needs six entries. Empty entries leave month and year as empty strings and the
      // numbers at 0.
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
        intListType = Convert.ToInt32(parameters[2]);
      }

      if (parameters[3] != "")
      {
        intFirstList = Convert.ToInt32(parameters[3]);
      }

      if (parameters[4] != "")
      {
        intSecondList = Convert.ToInt32(parameters[4]);
      }

      if (parameters[5] != "")
      {
        intProductType = Convert.ToInt32(parameters[5]);
      }

      StringBuilder strSb = new StringBuilder();
      List<DataObjectRow> listObjDataObjectRow = new List<DataObjectRow>();

      // List type 5 is queried on its own; any other value also matches the two extra list numbers
      // from positions 3 and 4.
      if (intListType != 5)
      {
        strSb.Append(" SELECT");
        strSb.Append(" CODE_DCB,");
        strSb.Append(" CHEMISTRY_NAME,");
        strSb.Append(" MEDICINE_NAME,");
        strSb.Append(" NUMBER,");
        strSb.Append(" PRESCRIPTION_DATE,");
        strSb.Append(" DOCTOR_NAME,");
        strSb.Append(" DOCTOR_NUMBER,");
        strSb.Append(" LIST,");
        strSb.Append(" MEASURE_TYPE,");
        strSb.Append(" PRODUCT_TYPE,");
        strSb.Append(" PROD_LENGTH_CHEMISTRY,");
        // Rows that share every non-aggregated column are merged: lengths are summed, while the
        // prescription length and the sell date take their maximum.
        strSb.Append(" SUM(PROD_LENGTH) as prod_length,");
        strSb.Append(" SUM(SUB_LENGTH) as SUB_LENGTH,");
        strSb.Append(" SUM(CHEMISTRY_LENGTH) as CHEMISTRY_LENGTH,");
        strSb.Append(" MAX(PROD_PRESCRIPTION_LENGTH) as PROD_PRESCRIPTION_LENGTH,");
        strSb.Append(" MAX(SELL_DATE) as SELL_DATE,");
        strSb.Append(" MEASURE_TYPE_MANUFACTURE_GROUP");
        strSb.Append(" FROM VW_RMNR WHERE EXTRACT(MONTH FROM (sell_date)) = ? AND EXTRACT(YEAR FROM (sell_date)) = ? AND product_type=? AND (list = ? OR list = ? OR list = ?)");
        strSb.Append(" GROUP BY");
        strSb.Append(" CODE_DCB,");
        strSb.Append(" CHEMISTRY_NAME,");
        strSb.Append(" MEDICINE_NAME,");
        strSb.Append(" NUMBER,");
        strSb.Append(" PRESCRIPTION_DATE,");
        strSb.Append(" DOCTOR_NAME,");
        strSb.Append(" DOCTOR_NUMBER,");
        strSb.Append(" LIST,");
        strSb.Append(" MEASURE_TYPE,");
        strSb.Append(" PRODUCT_TYPE,");
        strSb.Append(" PROD_LENGTH_CHEMISTRY,");
        strSb.Append(" MEASURE_TYPE_MANUFACTURE_GROUP");
        strSb.Append("  ORDER BY MEDICINE_NAME, PRESCRIPTION_DATE");

        String strSQL = strSb.ToString();

        // Arguments follow the placeholder order: month, year, product type, then list type, first
        // list and second list. The cast expects Select to return a List<DataObjectRow>.
        listObjDataObjectRow = (List<DataObjectRow>)DataObjectRow.Select(strSQL, strMonth, strYear, intProductType, intListType, intFirstList, intSecondList);
      }

      else if (intListType == 5)
      {
        // Same columns, grouping and ordering as the other branch, with the list filter narrowed
        // to the single list type.
        strSb.Append(" SELECT");
        strSb.Append(" CODE_DCB,");
        strSb.Append(" CHEMISTRY_NAME,");
        strSb.Append(" MEDICINE_NAME,");
        strSb.Append(" NUMBER,");
        strSb.Append(" PRESCRIPTION_DATE,");
        strSb.Append(" DOCTOR_NAME,");
        strSb.Append(" DOCTOR_NUMBER,");
        strSb.Append(" LIST,");
        strSb.Append(" MEASURE_TYPE,");
        strSb.Append(" PRODUCT_TYPE,");
        strSb.Append(" PROD_LENGTH_CHEMISTRY,");
        strSb.Append(" SUM(PROD_LENGTH) as PROD_LENGTH,");
        strSb.Append(" SUM(SUB_LENGTH) as SUB_LENGTH,");
        strSb.Append(" SUM(CHEMISTRY_LENGTH) as CHEMISTRY_LENGTH,");
        strSb.Append(" MAX(PROD_PRESCRIPTION_LENGTH) as PROD_PRESCRIPTION_LENGTH,");
        strSb.Append(" MAX(SELL_DATE) as SELL_DATE,");
        strSb.Append(" MEASURE_TYPE_MANUFACTURE_GROUP");
        strSb.Append(" FROM VW_RMNR WHERE EXTRACT(MONTH FROM (sell_date)) = ? AND EXTRACT(YEAR FROM (sell_date)) = ? AND product_type=? AND list = ?");
        strSb.Append(" GROUP BY");
        strSb.Append(" CODE_DCB,");
        strSb.Append(" CHEMISTRY_NAME,");
        strSb.Append(" MEDICINE_NAME,");
        strSb.Append(" NUMBER,");
        strSb.Append(" PRESCRIPTION_DATE,");
        strSb.Append(" DOCTOR_NAME,");
        strSb.Append(" DOCTOR_NUMBER,");
        strSb.Append(" LIST,");
        strSb.Append(" MEASURE_TYPE,");
        strSb.Append(" PRODUCT_TYPE,");
        strSb.Append(" PROD_LENGTH_CHEMISTRY,");
        strSb.Append(" MEASURE_TYPE_MANUFACTURE_GROUP");
        strSb.Append("  ORDER BY MEDICINE_NAME, PRESCRIPTION_DATE");

        string strSQL = strSb.ToString();

        // Only four values are bound here, matching the four placeholders.
        listObjDataObjectRow = (List<DataObjectRow>)DataObjectRow.Select(strSQL, strMonth, strYear, intProductType, intListType);
      }

      // Rows are changed in place and collected into a new list in the same order; every row is
      // kept, whether it was formatted or not.
      List<DataObjectRow> lo_listoDataObjectRow = new List<DataObjectRow>();
      foreach (DataObjectRow lobjDataObjectRow in listObjDataObjectRow)
      {
        // A null measure_type skips both the unit mapping and the 'n3' formatting of
        // chemistry_length.
        if (lobjDataObjectRow["measure_type"] != DBNull.Value)
        {
          lobjDataObjectRow["chemistry_length"] = Convert.ToDouble(lobjDataObjectRow["chemistry_length"]).ToString("n3");


          // Codes 1 to 4 become unit names and add a suffix to prod_prescription_length and
          // sub_length; for example, code 3 turns measure_type into 'Comprimido' and appends '
          // CPR' to the sub_length text. Other codes leave the row unchanged.
          switch (Convert.ToInt16(lobjDataObjectRow["measure_type"]))
          {
            case 1:
              lobjDataObjectRow["measure_type"] = "Miligrama";
              lobjDataObjectRow["prod_prescription_length"] = lobjDataObjectRow["prod_prescription_length"] + " MG";
              lobjDataObjectRow["sub_length"] = lobjDataObjectRow["sub_length"] + " MG";
              break;
            case 2:
              lobjDataObjectRow["measure_type"] = "Cápsula";
              lobjDataObjectRow["prod_prescription_length"] = lobjDataObjectRow["prod_prescription_length"] + " CPS";
              lobjDataObjectRow["sub_length"] = lobjDataObjectRow["sub_length"] + " CPS";
              break;
            case 3:
              lobjDataObjectRow["measure_type"] = "Comprimido";
              lobjDataObjectRow["sub_length"] = lobjDataObjectRow["sub_length"] + " CPR";
              lobjDataObjectRow["prod_prescription_length"] = lobjDataObjectRow["prod_prescription_length"] + " CPR";
              break;
            case 4:
              lobjDataObjectRow["measure_type"] = "Mililitro";
              lobjDataObjectRow["sub_length"] = lobjDataObjectRow["sub_length"] + " ML";
              lobjDataObjectRow["prod_prescription_length"] = lobjDataObjectRow["prod_prescription_length"] + " ML";
              break;
          }
        }

        if (lobjDataObjectRow["measure_type_manufacture_group"] != DBNull.Value)
        {
          // This code table differs from the measure_type one: here 2 is Mililitro and 3 is
          // Unidade(U). Codes outside 1 to 3 keep their stored values.
          switch (Convert.ToInt16(lobjDataObjectRow["measure_type_manufacture_group"]))
          {
            case 1:
              lobjDataObjectRow["measure_type_manufacture_group"] = "Miligrama";
              lobjDataObjectRow["prod_length"] = lobjDataObjectRow["prod_length"] + " MG";
              lobjDataObjectRow["prod_length_chemistry"] = lobjDataObjectRow["prod_length_chemistry"] + " MG";
              break;
            case 2:
              lobjDataObjectRow["measure_type_manufacture_group"] = "Mililitro";
              lobjDataObjectRow["prod_length"] = lobjDataObjectRow["prod_length"] + " ML";
              lobjDataObjectRow["prod_length_chemistry"] = lobjDataObjectRow["prod_length_chemistry"] + " ML";
              break;
            case 3:
              lobjDataObjectRow["measure_type_manufacture_group"] = "Unidade(U)";
              lobjDataObjectRow["prod_length"] = lobjDataObjectRow["prod_length"] + " UND";
              lobjDataObjectRow["prod_length_chemistry"] = lobjDataObjectRow["prod_length_chemistry"] + " UND";
              break;
          }
        }
        lo_listoDataObjectRow.Add(lobjDataObjectRow);
      }
      return lo_listoDataObjectRow;
    }

    /// <summary>
    /// Obtém o mês e o ano das próximas listas
    /// </summary>
    /// <param name="parameters">Parâmetros 1-Mês, 2-Ano, 3-Tipo de lista</param>
    public static List<DataObjectRow> GetEmply(params string[] parameters)
    {
      // Params obtidos do PSModelController
      String strMonth = "";
      String strYear = "";
      int intListType = 0;
      int firtList = 0;
      int intSecondList = 0;

      // Reads five positions: month, year, list type and the two extra list numbers. Product type
      // is not filtered here.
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
        intListType = Convert.ToInt32(parameters[2]);
      }
      if (parameters[3] != "")
      {
        firtList = Convert.ToInt32(parameters[3]);
      }
      if (parameters[4] != "")
      {
        intSecondList = Convert.ToInt32(parameters[4]);
      }
      StringBuilder strSb = new StringBuilder();
      strSb.Append("SELECT * FROM VW_RMNR WHERE EXTRACT(MONTH FROM (sell_date)) = ? AND EXTRACT(YEAR FROM (sell_date)) = ? AND (list = ? OR list = ? OR list = ?) ORDER BY medicine_name, sell_date");

      String strSQL = strSb.ToString();

      // Binds month, year and the three list values. Rows come back ordered by medicine name, then
      // sell date, with no grouping or unit formatting.
      return (List<DataObjectRow>)DataObjectRow.Select(strSQL, strMonth, strYear, intListType, firtList, intSecondList);
    }
  }
}
