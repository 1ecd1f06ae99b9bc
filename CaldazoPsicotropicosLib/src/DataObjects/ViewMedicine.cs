namespace Caldazo.Psicotropicos.Lib.DataObjects
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Text;

  using Bridevan.Biblioteca.DatabaseLib.DataObject;

  /// <summary>
  /// Classe que manipula dados da view de movimentação de medicamentos.
  /// </summary>
  [DataObject]
  public class ViewMedicine : PsicoDataObject
  {
    /// <summary>
    /// Movement kinds of OPERATION_TYPE (the codes of <see cref="OperationTypes"/>).
    /// </summary>
    public enum OperationType { Purchase = OperationTypes.OP_PURCHASE, Sell = OperationTypes.OP_SELL, Transfer = OperationTypes.OP_TRANSFER, Lost = OperationTypes.OP_LOST }

    /// <summary>
    /// Inicializa uma nova instância da classe <see cref="ViewMedicine" />.
    /// </summary>
    public ViewMedicine()
      : base("VW_MEDICINE")
    {
    }

    /// <summary>
    /// ID do registro.
    /// </summary>
    /// <value>
    /// Id da tabela.
    /// </value>
    public long ID
    {
      get
      {
        return Convert.ToInt64(this["ID"]);
      }
    }

    /// <summary>
    /// Id da mensagem de topo.
    /// </summary>
    /// <value>Id da mensagem de topo.</value>
    public long TopMessageID
    {
      get
      {
        return Convert.ToInt64(this["top_message_id"]);
      }
    }

    /// <summary>
    /// Tipo de Operação: Entrada ou Saída.
    /// </summary>
    /// <value>
    /// Tipo da Operação.
    /// </value>
    public string Operation_Type
    {
      get
      {
        return Convert.ToString(this["OPERATION_TYPE"]);
      }
    }

    /// <summary>
    /// Data de Operação.
    /// </summary>
    /// <value>
    /// Data da Operação.
    /// </value>
    public DateTime Operation_Date
    {
      get
      {
        return Convert.ToDateTime(this["OPERATION_DATE"]);
      }
    }

    /// <summary>
    /// Tipo da Operação.
    /// </summary>
    /// <value>
    /// Tipo da Operação.
    /// </value>
    public string Operation
    {
      get
      {
        return Convert.ToString(this["OPERATION"]);
      }
    }

    /// <summary>
    /// Número do Documento.
    /// </summary>
    /// <value>
    /// Número do Documento.
    /// </value>
    public long DocumentNumber
    {
      get
      {
        return Convert.ToInt64(this["DOCUMENT_NUMBER"]);
      }
    }

    /// <summary>
    /// Nome do Medicamento.
    /// </summary>
    /// <value>
    /// Nome do Medicamento.
    /// </value>
    public string ProductName
    {
      get
      {
        return Convert.ToString(this["PRODUCT_NAME"]);
      }
    }

    /// <summary>
    /// Id do medicamento.
    /// </summary>
    /// <value>
    /// Id do medicamento.
    /// </value>
    public long Product_Id
    {
      get
      {
        return Convert.ToInt64(this["PRODUCT_ID"]);
      }
    }

    /// <summary>
    /// Número do Lote do Medicamento.
    /// </summary>
    /// <value>
    /// Número do Lote do Medicamento.
    /// </value>
    public string ManufactureGroupNumber
    {
      get
      {
        return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]);
      }
    }

    /// <summary>
    /// ID do Lote do Medicamento.
    /// </summary>
    /// <value>
    /// ID do Lote do Medicamento.
    /// </value>
    public long ManufactureGroupID
    {
      get
      {
        return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]);
      }
    }

    /// <summary>
    /// Comprimento do Medicamento: para Ampolas e Frascos.
    /// </summary>
    /// <value>
    /// Comprimento do Medicamento.
    /// </value>
    public decimal ProductLength
    {
      get
      {
        return Convert.ToDecimal(this["PRODUCT_LENGTH"]);
      }
    }

    /// <summary>
    /// Seleciona lista filtrada pelo nome do produto, numero do lote,
    /// documento e data.
    /// </summary>
    /// <param name="strFind">String filtro de busca.</param>
    /// <param name="startDate">Data de Inicio do filtro.</param>
    /// <param name="endDate">Data Final do filtro.</param>
    /// <returns>DataSet.
    /// </returns>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static DataSet SelectToGridView(string strFind, DateTime startDate,
      DateTime endDate)
    {
      // The search text is applied with SuperLike across these columns, and the date range is
      // bound through the two placeholders in order: startDate first, then endDate.
      StringBuilder sqlSB = new StringBuilder();

      // Campos que serão pesquisados.
      string[] fields = { "OPERATION", "PRODUCT_NAME",
                            "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };

      // Monta a SQL.
      sqlSB.Append(" SELECT ");
      sqlSB.Append(" * FROM VW_MEDICINE ");
      sqlSB.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
        strFind, SQLFormat.EnumSQLLogic.Or, SQLFormat.EnumSQLLogic.And)).
        Append(" AND ");
      // Both ends of the range are inclusive. A date-only endDate at midnight therefore leaves out
      // later times on that day, if the column stores a time.
      sqlSB.Append("( OPERATION_DATE >= ? ) AND ( OPERATION_DATE <= ? )");
      // ID breaks ties between rows with the same date, so repeated queries return them in a
      // stable order.
      sqlSB.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

      string sql = sqlSB.ToString();

      return DataObjectRow.DataSource(sql, startDate, endDate);
    }

    /// <summary>
    /// Seleciona lista filtrada pelo nome do produto, numero do lote,
    /// documento e data.
    /// </summary>
    /// <param name="offset">Página.</param>
    /// <param name="length">Quantidade de registros na página.</param>
    /// <param name="strFind">String filtro de busca.</param>
    /// <param name="startDate">Data de Inicio do filtro.</param>
    /// <param name="endDate">Data Final do filtro.</param>
    /// <returns>DataSet.
    /// </returns>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static DataSet SelectToGridView(int offset, int length,
      string strFind, DateTime startDate, DateTime endDate)
    {
      StringBuilder sqlSB = new StringBuilder();

      // Campos que serão pesquisados.
      string[] fields = { "top_message_id", "OPERATION", "PRODUCT_NAME",
                            "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };

      // Monta a SQL.
      sqlSB.Append(" SELECT ");
      // Limit and offset go between SELECT and the column list, so they are written before "*".
      sqlSB.Append(SQLFormat.Limit(length));
      sqlSB.Append(SQLFormat.OffSet(offset));
      sqlSB.Append(" * FROM VW_MEDICINE ");
      sqlSB.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
        strFind, SQLFormat.EnumSQLLogic.Or, SQLFormat.EnumSQLLogic.And)).
        Append(" AND ");
      sqlSB.Append("( OPERATION_DATE >= ? ) AND ( OPERATION_DATE <= ? )");
      sqlSB.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

      string sql = sqlSB.ToString();

      return DataObjectRow.DataSource(sql, startDate, endDate);
    }

    /// <summary>
    /// Seleciona produtos acima do id do produto e data informada.
    /// </summary>
    /// <param name="lngProductId">ID do Produto.</param>
    /// <param name="startDate">Data do Produto.</param>
    /// <param name="lngManufactureGroupID">ID do Lote.</param>
    /// <returns>DataSet.</returns>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static DataSet SelectToDetailsAbove(long lngProductId,
      DateTime startDate, long lngManufactureGroupID)
    {
      StringBuilder sqlSB = new StringBuilder();
      List<object> parameters = new List<object>();

      // Monta a SQL.
      sqlSB.Append(" SELECT ");
      sqlSB.Append(" * FROM VW_MEDICINE ");
      sqlSB.Append(" WHERE OPERATION_DATE > ? AND PRODUCT_ID = ?");
      parameters.Add(startDate);
      parameters.Add(lngProductId);

      // -1 and -2 act as flags for "no batch filter". With -2 the rows are also sorted by batch
      // first, grouping each batch's later movements together.
      if (lngManufactureGroupID != -1 && lngManufactureGroupID != -2)
      {
        sqlSB.Append(" AND MANUFACTURE_GROUP_ID = ?");
        parameters.Add(lngManufactureGroupID);
      }

      if (lngManufactureGroupID != -2)
      {
        sqlSB.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");
      }
      else
      {
        sqlSB.Append(" ORDER BY MANUFACTURE_GROUP_ID DESC, OPERATION_DATE DESC");
      }

      string sql = sqlSB.ToString();

      return DataObjectRow.DataSource(sql, parameters.ToArray());
    }

    /// <summary>
    /// Seleciona produtos abaixo do id do produto e data informada.
    /// </summary>
    /// <param name="lngProductId">ID do Produto.</param>
    /// <param name="startDate">Data do Produto.</param>
    /// <param name="lngManufactureGroupID">Id do Lote.</param>
    /// <returns>DataSet.</returns>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static DataSet SelectToDetailsBelow(long lngProductId,
      DateTime startDate, long lngManufactureGroupID)
    {
      StringBuilder sqlSB = new StringBuilder();
      List<object> parameters = new List<object>();

      // Monta a SQL.
      sqlSB.Append(" SELECT ");
      sqlSB.Append(" * FROM VW_MEDICINE ");
      // This query uses <= where the Above query uses >, so each row at the boundary date lands in
      // exactly one of the two lists. Both -1 and -2 turn off the batch filter here, as in the
      // Above query.
      sqlSB.Append(" WHERE OPERATION_DATE <= ? AND PRODUCT_ID = ?");
      parameters.Add(startDate);
      parameters.Add(lngProductId);

      if (lngManufactureGroupID != -1 && lngManufactureGroupID != -2)
      {
        sqlSB.Append(" AND MANUFACTURE_GROUP_ID = ?");
        parameters.Add(lngManufactureGroupID);
      }

      sqlSB.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

      string sql = sqlSB.ToString();

      return DataObjectRow.DataSource(sql, parameters.ToArray());
    }

    /// <summary>
    /// Calcula o numero de páginas.
    /// </summary>
    /// <param name="rowsPerPage">Qnt. de linhas por página.</param>
    /// <param name="filter">filtros.</param>
    /// <param name="startDate">data de Inicio do filtro.</param>
    /// <param name="endDate">Data fim do filtro.</param>
    /// <returns>Número de páginas.</returns>
    public static int GetPagesCount(int rowsPerPage, string filter,
      DateTime startDate, DateTime endDate)
    {
      ViewMedicine v = new ViewMedicine();
      StringBuilder stringSQL = new StringBuilder();

      // This field list matches the one searched by the paged grid query, so the page count
      // follows the rows actually returned.
      string[] fields = { "top_message_id", "OPERATION", "PRODUCT_NAME",
                            "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };

      // Monta a SQL Query.
      stringSQL.Append(" SELECT COUNT(ID) FROM VW_MEDICINE ");
      stringSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
        filter, SQLFormat.EnumSQLLogic.Or, SQLFormat.EnumSQLLogic.And)).
        Append(" AND ");
      stringSQL.Append("( OPERATION_DATE >= ? ) AND ( OPERATION_DATE <= ? )");

      string sql = stringSQL.ToString();

      // Seleciona o total de registros na Tabela:
      int count = Convert.ToInt32(v.InternalExecuteScalar(sql, startDate,
        endDate));

      // Calcula a quantidade de páginas.
      int pagesCount = (int)DataObjectUtils.CalculatePagesCount(count, rowsPerPage);

      return pagesCount;
    }

    /// <summary>
    /// Seleciona Todos os Registros da ViewMedicine.
    /// </summary>
    /// <returns>Lista de Registros.
    /// </returns>
    public static List<ViewMedicine> SelectAll()
    {
      return new ViewMedicine().SelectInternal(new List<ViewMedicine>(),
        "SELECT * FROM VW_MEDICINE") as List<ViewMedicine>;
    }

    /// <summary>
    /// Seleciona registros pelo Id da mensagem de topo.
    /// </summary>
    /// <param name="messageId">Id da mensagem.</param>
    /// <returns>Lista de registros.
    /// </returns>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static List<ViewMedicine> SelectByMessageId(long messageId)
    {
      ViewMedicine vm = new ViewMedicine();
      List<ViewMedicine> list = new List<ViewMedicine>();

      return vm.SelectInternal(list, "SELECT * FROM VW_MEDICINE WHERE " +
        "top_message_id = ?", messageId) as List<ViewMedicine>;
    }

    /// <summary>
    /// Seleciona registros no período informado.
    /// </summary>
    /// <param name="startDate">Data Inicial.</param>
    /// <param name="endDate">Data Final.</param>
    /// <returns>Lista de registros.
    /// </returns>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static List<ViewMedicine> SelectByInterval(DateTime startDate, DateTime endDate)
    {
      ViewMedicine vm = new ViewMedicine();
      List<ViewMedicine> list = new List<ViewMedicine>();

      return vm.SelectInternal(list, "SELECT * FROM VW_MEDICINE " +
        "WHERE ((OPERATION_DATE >= ?) AND (OPERATION_DATE <= ?)) " +
        "ORDER BY OPERATION_DATE, OPERATION_TYPE",
        startDate, endDate) as List<ViewMedicine>;
    }

    /// <summary>
    /// Cria uma nova instância da classe <see cref="ViewMedicine" />.
    /// </summary>
    public override DataObject CreateNew()
    {
      return new ViewMedicine();
    }

    /// <summary>
    /// Pega os nomes dos campos somente leitura.
    /// </summary>
    protected override string[] ReadOnlyFields
    {
      get
      {
        // The view exposes no read-only or key fields.
        return new string[] { };
      }
    }

    /// <summary>
    /// Pega os nomes dos campos considerados como chave primária.
    /// </summary>
    protected override string[] PrimaryKeyFields
    {
      get
      {
        return new string[] { };
      }
    }

    /// <summary>
    /// Retorna apenas uma linha do produto pelo ID.
    /// </summary>
    /// <param name="id">Id do medicamento.</param>
    /// <param name="opType">Tipo de Operação: Entrada ou Saída.</param>
    /// <returns>Linha com as informações do medicamento.
    /// </returns>
    public static DataRow SelectRow(long id, string opType)
    {
      // ID is matched together with operation_type. The same ID can presumably appear once as an
      // entry and once as an exit, so both are needed to pick one row.
      string sql = "SELECT * FROM VW_MEDICINE WHERE ID = ? AND " +
                      "operation_type = ?";

      DataSet ds = DataObjectRow.DataSource(sql, id, opType);

      // Rows[0] throws IndexOutOfRangeException when no row matches.
      return ds.Tables[0].Rows[0];
    }

    /// <summary>
    /// Recupera a linha pelo id e o tipo de operação da linha informada.
    /// </summary>
    /// <param name="objOldDataRow">Linha do Id anterior.</param>
    /// <returns>Linha com as informações do medicamento.</returns>
    public static DataRow SelectRow(DataRow objOldDataRow)
    {
      string sql = "SELECT * FROM VW_MEDICINE WHERE ID = ? AND " +
                        "operation_type = ?";

      // The old row's id and operation_type are passed straight through as parameters, so their
      // types follow that row's columns.
      DataSet ds = DataObjectRow.DataSource(sql, objOldDataRow["id"],
                        objOldDataRow["operation_type"]);

      return ds.Tables[0].Rows[0];
    }
  }
}
