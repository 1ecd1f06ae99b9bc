/*
 * Builds a stock-movement history with running balances for a report. It reads the opening
 * quantity from the current inventory, loads the movements from ViewMedicine.SelectToDetailsAbove,
 * and walks them from the last row to the first, filling PREVIOUS_LENGTH, CURRENT_LENGTH and an
 * E/S/I type letter. Rows are rebuilt into a cloned, initially empty table, so synthetic
 * 'INVENTÁRIO INICIAL' rows can be inserted beside the real ones. When a manufacture group is
 * given, the balance restarts from that group's inventory amount each time the group id changes;
 * otherwise one opening row is added at the end. ConvertToDataObjectRow then flattens the table
 * into DataObjectRow items.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using Caldazo.Psicotropicos.Lib.DataObjects;
  using Bridevan.Biblioteca.DatabaseLib.DataObject;

  public class HistoricReportProvider : IReportDataProvider
  {
    public HistoricReportProvider()
    {
    }

    public List<DataObjectRow> GetData(params string[] parameters)
    {
      // Parâmetros obtidos do PSModelController
      Int64 int64Id = 0;
      // Only positions 3 (product id) and 4 (manufacture group id) are read, so the array needs at
      // least five entries; an empty id stays 0.
      if (parameters[3] != "")
      {
        int64Id = Convert.ToInt64(parameters[3]);
      }

      Int64 intManufactureGroupId = 0;
      if (parameters[4] != "")
      {
        intManufactureGroupId = Convert.ToInt64(parameters[4]);
      }
      else
      {
        // An empty group becomes -1, which the rest of the method treats as 'no group': there is
        // one opening row at the end and no per-group reset.
        intManufactureGroupId = -1;
      }

      // Both start as the inventory amount. The first keeps the opening quantity for the
      // 'INVENTÁRIO INICIAL' row, and the second is the running balance carried from row to row.
      Double dblInitialOperationTotalProductLength = 0;
      Double varPreviousOperationTotalProductLength = 0;

      //Inventário atual
      Inventory objInventory = Inventory.SelectInventoryDetails();
      DateTime dateInventory = DateTime.MinValue;
      //Caso existe inventário
      if (objInventory.Id != 0)
      {
        // An Id of 0 means there is no inventory. The balances then start at 0, and the date stays
        // DateTime.MinValue, which is still passed to the movement query.
        RelInventoryManufactureGroup objRelInventoryManufactureGroup = RelInventoryManufactureGroup.SelectToDetailsProduct(objInventory.Id, int64Id, intManufactureGroupId);
        if (objRelInventoryManufactureGroup.ProductLength != 0)
        {
          dblInitialOperationTotalProductLength = Convert.ToDouble(objRelInventoryManufactureGroup.ProductLength);
          varPreviousOperationTotalProductLength = Convert.ToDouble(objRelInventoryManufactureGroup.ProductLength);
        }

        dateInventory = Convert.ToDateTime(objInventory.InventoryDate);
      }
      DataSet dstReport = ViewMedicine.SelectToDetailsAbove(int64Id, dateInventory, intManufactureGroupId);
      dstReport.Tables[0].Columns.Add("PREVIOUS_LENGTH");
      dstReport.Tables[0].Columns.Add("CURRENT_LENGTH");
      dstReport.Tables[0].Columns.Add("OPERATION_TYPE_CHAR");

      // Clone copies the schema, including the three added columns, but no rows, so both tables
      // share one column order.
      DataSet dstFilteredReport = dstReport.Clone();

      int intRowTotal;

      Int64 intMedicineId = 0;
      //Percorre toda a grade para manipular os dados
      for (intRowTotal = dstReport.Tables[0].Rows.Count - 1; intRowTotal >= 0; intRowTotal--)
      {
        // Rows are processed from last to first, so the balance builds up from the bottom of the
        // query result upward; inserting every output row at index 0 puts the result back in the
        // query's order.
        DataRow dtrReport = dstReport.Tables[0].Rows[intRowTotal];

        //Adiciona o saldo inicial para o medicamento
        if (intManufactureGroupId != -1 && intMedicineId != Convert.ToInt64(dtrReport["MANUFACTURE_GROUP_ID"]))
        {
          // intMedicineId holds the previous row's group id and starts at 0, so the first row
          // processed always resets the balance unless its group id is 0; the reset only happens
          // when a group was passed.
          dblInitialOperationTotalProductLength = 0;
          varPreviousOperationTotalProductLength = 0;

          if (objInventory.Id != 0)
          {
            // Each group gets its own opening amount from the same inventory, and a zero
            // ProductLength leaves the balance at 0.
            RelInventoryManufactureGroup objRelInventoryManufactureGroup = RelInventoryManufactureGroup.SelectToDetailsProduct(objInventory.Id, int64Id, Convert.ToInt64(dtrReport["MANUFACTURE_GROUP_ID"]));
            if (objRelInventoryManufactureGroup.ProductLength != 0)
            {
              dblInitialOperationTotalProductLength = Convert.ToDouble(objRelInventoryManufactureGroup.ProductLength);
              varPreviousOperationTotalProductLength = Convert.ToDouble(objRelInventoryManufactureGroup.ProductLength);
            }
          }
        }

        dtrReport["PREVIOUS_LENGTH"] = varPreviousOperationTotalProductLength;

        // Type 1 adds to the balance and is marked 'E'; every other type subtracts, is marked 'S'
        // and has PRODUCT_LENGTH negated. Example: from an opening of 100, a type 1 row of 20
        // gives previous 100 and current 120, and a following type 2 row of 5 gives previous 120,
        // current 115 and product length -5.
        if (Convert.ToDouble(dtrReport["OPERATION_TYPE"]) == 1)
        {
          dtrReport["OPERATION_TYPE_CHAR"] = "E";
          dtrReport["CURRENT_LENGTH"] = varPreviousOperationTotalProductLength + Convert.ToDouble(dtrReport["PRODUCT_LENGTH"]);
        }
        else
        {
          dtrReport["OPERATION_TYPE_CHAR"] = "S";
          dtrReport["CURRENT_LENGTH"] = varPreviousOperationTotalProductLength - Convert.ToDouble(dtrReport["PRODUCT_LENGTH"]);
          dtrReport["PRODUCT_LENGTH"] = Convert.ToDouble(dtrReport["PRODUCT_LENGTH"]) * -1; // Multiplica por -1 pois é SAÍDA
        }

        // This row's current balance becomes the next row's previous balance.
        varPreviousOperationTotalProductLength = Convert.ToDouble(dtrReport["CURRENT_LENGTH"]);

        // Formata a data para a saída
        dtrReport["OPERATION_DATE"] = ((DateTime)dtrReport["OPERATION_DATE"]).ToString("dd/MM/yy");

        // Same test as above, still against the old intMedicineId, so it fires on the same rows.
        // The opening row goes in first and the movement row is then inserted above it, which
        // leaves each group's opening row just after that group's rows in the output.
        if (intManufactureGroupId != -1 && intMedicineId != Convert.ToInt64(dtrReport["MANUFACTURE_GROUP_ID"]))
        {
          DataRow dtrNew = dstFilteredReport.Tables[0].NewRow();
          dtrNew["OPERATION_DATE"] = dateInventory.ToString("dd/MM/yy");
          dtrNew["OPERATION"] = "INVENTÁRIO INICIAL";
          dtrNew["DOCUMENT_NUMBER"] = "-----";
          dtrNew["PRODUCT_NAME"] = "-----";
          dtrNew["MANUFACTURE_GROUP_NUMBER"] = dtrReport["MANUFACTURE_GROUP_NUMBER"];
          dtrNew["PREVIOUS_LENGTH"] = "0";
          dtrNew["PRODUCT_LENGTH"] = dblInitialOperationTotalProductLength;
          dtrNew["CURRENT_LENGTH"] = dblInitialOperationTotalProductLength;
          dtrNew["OPERATION_TYPE_CHAR"] = "I";

          dtrNew[0] = 1; //MEDICINE_ID
          dtrNew["OPERATION_TYPE"] = "5"; //Simula inventário
          dtrNew[1] = 1; //MEASURE_USED
          dtrNew[9] = dateInventory;// STOCK_DATE
          dtrNew[10] = 1; // ORDER_BY
          dstFilteredReport.Tables[0].Rows.InsertAt(dtrNew, 0);
        }

        // Copies the first 17 columns by position, and any further columns are not copied; since
        // the clone shares the source's column order, each index refers to the same column in both
        // tables.
        DataRow dtrNewRow = dstFilteredReport.Tables[0].NewRow();
        dtrNewRow[0] = dtrReport[0]; //MEDICINE_ID
        dtrNewRow[1] = dtrReport[1]; //MEASURE_USED
        dtrNewRow[2] = dtrReport[2]; //DOCUMENT_NUMBER
        dtrNewRow[3] = dtrReport[3]; //MEASURE_TYPE
        dtrNewRow[4] = dtrReport[4]; //PRODUCT_NAME
        dtrNewRow[5] = dtrReport[5]; //PRODUCT_LENGTH
        dtrNewRow[6] = dtrReport[6]; //OPERATION
        dtrNewRow[7] = dtrReport[7]; //OPERATION_DATE
        dtrNewRow[8] = dtrReport[8]; //OPERATION_TYPE
        dtrNewRow[9] = dtrReport[9]; //STOCK_DATE
        dtrNewRow[10] = dtrReport[10]; //ORDER_BY
        dtrNewRow[11] = dtrReport[11]; //MANUFACTURE_GROUP_NUMBER
        dtrNewRow[12] = dtrReport[12]; //MANUFACTURE_GROUP_LENGTH
        dtrNewRow[13] = dtrReport[13]; //MANUFACTURE_GROUP_ID
        dtrNewRow[14] = dtrReport[14];//PREVIOUS_LENGTH
        dtrNewRow[15] = dtrReport[15]; //CURRENT_LENGTH
        dtrNewRow[16] = dtrReport[16]; //OPERATION_TYPE_CHAR
        dstFilteredReport.Tables[0].Rows.InsertAt(dtrNewRow, 0);

        // Remembered for the group-change test on the next, earlier row.
        intMedicineId = Convert.ToInt64(dtrReport["MANUFACTURE_GROUP_ID"]);
      }

      // Without a group, a single opening row is built from the first inventory lookup.
      if (intManufactureGroupId == -1)
      {
        //Insere o inventário inicial
        intRowTotal = dstReport.Tables[0].Rows.Count;
        DataRow dtrNewRow = dstFilteredReport.Tables[0].NewRow();
        dtrNewRow["OPERATION_DATE"] = dateInventory.ToString("dd/MM/yy");
        dtrNewRow["OPERATION"] = "INVENTÁRIO INICIAL";
        dtrNewRow["DOCUMENT_NUMBER"] = "-----";
        dtrNewRow["PRODUCT_NAME"] = "-----";
        dtrNewRow["MANUFACTURE_GROUP_NUMBER"] = "-----";
        dtrNewRow["PREVIOUS_LENGTH"] = "0";
        dtrNewRow["PRODUCT_LENGTH"] = dblInitialOperationTotalProductLength;
        dtrNewRow["CURRENT_LENGTH"] = dblInitialOperationTotalProductLength;
        dtrNewRow["OPERATION_TYPE_CHAR"] = "I";

        dtrNewRow[0] = 1; //MEDICINE_ID
        dtrNewRow["OPERATION_TYPE"] = "5"; //Simula inventário
        dtrNewRow[1] = 1; //MEASURE_USED
        dtrNewRow[9] = dateInventory;// STOCK_DATE
        dtrNewRow[10] = 1; // ORDER_BY
        // intRowTotal now holds the source row count, which equals the filtered table's row count,
        // so the opening row is appended at the end.
        dstFilteredReport.Tables[0].Rows.InsertAt(dtrNewRow, intRowTotal);
      }

      return ConvertToDataObjectRow(dstFilteredReport.Tables[0]);
    }

    /// <summary>
    /// Copies every column of every row into a DataObjectRow keyed by column name, keeping row
    /// order; an empty table gives an empty list.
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
  }
}
