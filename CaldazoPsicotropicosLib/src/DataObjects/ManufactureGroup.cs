using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Grupo de Fabricação
    /// </summary>
    [DataObject]
    public class ManufactureGroup : PsicoDataObject
    {
        #region constructor

        /// <summary>
        /// Binds the object to the MANUFACTURE_GROUP table. Every static query below creates a
        /// fresh instance through this constructor to reach the protected select and scalar
        /// helpers.
        /// </summary>
        public ManufactureGroup()
            :base("MANUFACTURE_GROUP")
        {
        }

        public ManufactureGroup(long lngID)
            : this()
        {
            // The id is formatted straight into the SQL text. The matching row is loaded into this
            // instance.
            string query =
                string.Format("SELECT * FROM manufacture_group WHERE id={0}", lngID);
            base.SelectInternal(query);
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Id do grupo de fabricação
        /// </summary>
        public long Id
        {
            // Convert.ToInt64 throws on DBNull. Id, ProductId, ProductLength and MeasureType
            // therefore need a non-null column, unlike the ANVISA quantity and the dates, which
            // map null to a default.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        /// <summary>
        /// Número do grupo de fabricação
        /// </summary>
        public string Number
        {
            // Reads and writes are both upper-cased and trimmed, so " ab1 " is stored and returned
            // as "AB1". A null NUMBER reads as an empty string. Assigning null throws.
            get { return Convert.ToString(this["NUMBER"]).ToUpper().Trim(); }
            set { this["NUMBER"] = value.ToUpper().Trim(); }
        }

        /// <summary>
        /// Id do produto
        /// </summary>
        public long ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        /// <summary>
        /// Quantidade de substâncias a apresentação
        /// </summary>
        public decimal ProductLength
        {
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }

        /// <summary>
        /// Tipo de unidade de medida
        /// </summary>
        public long MeasureType
        {
            get { return Convert.ToInt64(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

        /// <summary>
        /// Quantidade de substâncias a apresentação funciona como companheiro da
        /// Propriedade ProductLength
        /// </summary>
        public decimal ProductLengthANVISA
        {
            get
            {
                // A null column reads as 0, so a missing ANVISA quantity cannot be told apart from
                // an explicit zero.
                if (this["PROD_LENGTH_ANVISA"] == DBNull.Value)
                    return 0;
                
                return Convert.ToDecimal(this["PROD_LENGTH_ANVISA"]);
            }
            set { this["PROD_LENGTH_ANVISA"] = value; }
        }

        /// <summary>
        /// Data da última validação do grupo de fabricação
        /// </summary>
        public DateTime LastValidationDate
        {
            get
            {
                // DateTime.MinValue stands for a null column, so callers must test for MinValue,
                // not null. The setter writes whatever date it gets, so a value read as MinValue
                // and written back is stored as that date, not as null.
                if (this["LAST_VALIDATION_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["LAST_VALIDATION_DATE"]);
            }
            set { this["LAST_VALIDATION_DATE"] = value; }
        }

        /// <summary>
        /// Data da expiração do grupo de fabricação
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                // Same null rule as LastValidationDate: null reads as DateTime.MinValue.
                if (this["EXPIRATION_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["EXPIRATION_DATE"]);
            }
            set { this["EXPIRATION_DATE"] = value; }
        }

        #endregion

        #region Métodos de Instância

        /// <summary>
        /// Obtém um grupo de fabricação do produto de acordo
        /// com o número e o código do produto
        /// </summary>
        /// <param name="number"></param>
        /// <param name="prodId"></param>
        /// <returns></returns>
        public static ManufactureGroup SelectByNumberAndProduct(string number, long prodId)
        {
            ManufactureGroup mnyGroup;
            // Cria a consulta
            mnyGroup = new ManufactureGroup();

            // There is no ORDER BY. If several rows share this number and product (see
            // SelectDuplicated), the one returned is whichever the database yields first. Returns
            // null when none match.
            List<ManufactureGroup> manuGroup =
                (List<ManufactureGroup>)mnyGroup.SelectInternal(new List<ManufactureGroup>(), @"select * from manufacture_group where (number = ? and product_id = ?)", number, prodId);

            if (manuGroup.Count > 0)
            {
                return manuGroup[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Obtém um grupo de fabricação do produto de acordo
        /// com o número.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static ManufactureGroup SelectByNumber(string number)
        {
            ManufactureGroup mnyGroup;
            // Cria a consulta
            mnyGroup = new ManufactureGroup();

            // This ignores the product, so the same number under different products is a match.
            // Only the first row is kept, and null is returned when there is none.
            List<ManufactureGroup> manuGroup =
                (List<ManufactureGroup>)mnyGroup.SelectInternal(new List<ManufactureGroup>(), @"select * from manufacture_group where (number = ?)", number);

            if (manuGroup.Count > 0)
            {
                return manuGroup[0];
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Métodos Estáticos

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByProduct(long lngProductID)
        {
            StringBuilder strQuerry = new StringBuilder();

            // Seleciona as informações do grupo de fabricação
            strQuerry.Append("SELECT ");
            strQuerry.Append(" *");
            strQuerry.Append(" FROM manufacture_group mg");
            strQuerry.Append(" WHERE product_id = ?");

            string strSQL = strQuerry.ToString();
            // Retorna o dataset com os dados
            return DataObjectRow.DataSource(strSQL, lngProductID);
        }

        /// <summary>
        /// Retorna o DataSet de manufacture group de acordo com os parametros e filtros passados
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="strFind"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind, string strProductType)
        {
            StringBuilder strQuerry = new StringBuilder();
            // This field list, the two logic values and the joins must stay identical to those in
            // GetPagesCount, or the page count will not match the pages this query returns.
            string[] strFields = { "mg.NUMBER", "p.Name", "m.name"};

            // Seleciona as informações do grupo de fabricação
            strQuerry.Append("SELECT ");
            // Limit and offset go between SELECT and the column list, the same place SelectLimited
            // puts FIRST and SKIP.
            strQuerry.Append(SQLFormat.Limit(length));
            strQuerry.Append(SQLFormat.OffSet(offset));
            strQuerry.Append("mg.*");
            strQuerry.Append(" ,p.name as product_name");
            strQuerry.Append(" ,m.name as manufacture_name");
            strQuerry.Append(" ,p.product_type");
            strQuerry.Append(" FROM manufacture_group mg");
            // The joins are LEFT, but a group with no product row fails the product_type test
            // below. Only groups whose product has that type come back.
            strQuerry.Append(" LEFT JOIN product p ON (mg.product_id = p.id)");
            strQuerry.Append(" LEFT JOIN manufacture m ON (p.manufacture_id = m.id)");
            // The search text is expanded over the three fields. The product type is the only
            // bound parameter.
            strQuerry.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, strFind, SQLFormat.EnumSQLLogic.OrLogic
                , SQLFormat.EnumSQLLogic.AndLogic));
            strQuerry.Append(" AND p.product_type = ?");

            string strSQL = strQuerry.ToString();
            // Retorna o dataset com os dados
            return DataObjectRow.DataSource(strSQL, strProductType);
        }

        /// <summary>
        /// Obtém o número de paginas de um gridview com determinado filtro
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static int GetPagesCount(int rowsPerPage, string filter, string strProductType)
        {
            ManufactureGroup manGroup = new ManufactureGroup();
            StringBuilder sb = new StringBuilder();
            string[] strFields = { "mg.NUMBER", "p.Name", "m.name"};

            // This must mirror the FROM and WHERE of SelectToGridView. It counts mg.id, so each
            // group counts once per joined row.
            sb.Append("SELECT COUNT(mg.id) FROM manufacture_group mg");
            sb.Append(" LEFT JOIN product p ON (mg.product_id = p.id)");
            sb.Append(" LEFT JOIN manufacture m ON (p.manufacture_id = m.id)");
            sb.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, filter, SQLFormat.EnumSQLLogic.OrLogic
                , SQLFormat.EnumSQLLogic.AndLogic));
            sb.Append(" AND p.product_type = ?");

            string strQuery = sb.ToString();

            int ntotalreg = Convert.ToInt32(manGroup.InternalExecuteScalar(strQuery, strProductType));
            int npages = (int)DataObjectUtils.CalculatePagesCount(ntotalreg, rowsPerPage);

            return npages;
        }

        /// <summary>
        /// Re-reads the row by the id held in the old row. If that row was deleted meanwhile,
        /// Rows[0] throws.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strQuery =
                string.Format("SELECT * FROM manufacture_group WHERE id={0}"
                    , objOldDataRow["id"]);
            DataSet ds = DataObjectRow.DataSource(strQuery);
            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Obtém o número de registros na tabela MANUFACTURE_GROUP
        /// </summary>
        /// <returns></returns>
        public static int GetCount()
        {
            object obj = new ManufactureGroup().InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP");
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Obtém o número de registros que satisfaz a clausula where
        /// </summary>
        /// <param name="whereClause"></param>
        /// <returns></returns>
        public static int GetCount(string whereClause)
        {
            // whereClause is appended as given after "WHERE " and must be a complete condition. An
            // empty string leaves the WHERE with nothing after it.
            object obj = new ManufactureGroup().
                InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP " + "WHERE " + whereClause);
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Obtém o número de registros que satisfaz a clausula where passando parametros para a query
        /// </summary>
        /// <param name="whereClause"></param>
        /// <returns></returns>
        public static int GetCount(string whereClause, params object[] values)
        {
            // The ? marks in whereClause are bound positionally from values.
            object obj = new ManufactureGroup().
                InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP " + "WHERE " + whereClause, values);
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Retorna ManufactureGroup baseado em itens específicos
        /// </summary>
        /// <param name="offset">Indica a partir de qual registro deve ser retornado. Sempre positivo</param>
        /// <param name="limit">Indica a quantidade de registro que será retornada.</param>
        /// <returns>Uma lista de ManufactureGroup</returns>
        public static List<ManufactureGroup> SelectLimited(int offset, int limit)
        {
            // Arguments bind in the order FIRST then SKIP, so limit must come before offset.
            // Swapping them swaps page size and starting row.
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(),
                "SELECT FIRST ? SKIP ? * FROM MANUFACTURE_GROUP", limit, offset) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Retorna ManufactureGroup baseado no Where clause
        /// </summary>
        /// <param name="whereClause">Where clause</param>
        /// <param name="offset">Indica a partir de qual registro deve ser retornado. Sempre positivo</param>
        /// <param name="limit">Indica a quantidade de registro que será retornada.</param>
        /// <returns>Lista com o retorno da query</returns>
        public static List<ManufactureGroup> SelectWhere(string whereClause, int offset, int limit)
        {
            // Same binding order as SelectLimited: limit, then offset. whereClause is appended as
            // given.
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(),
                "SELECT FIRST ? SKIP ? * FROM MANUFACTURE_GROUP WHERE " + whereClause, limit, offset) as List<ManufactureGroup>;
        }

        public static List<ManufactureGroup> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder strQuery = new StringBuilder();

            strQuery.Append("SELECT ");
            strQuery.Append(SQLFormat.Limit(limit));
            strQuery.Append(" ").Append(SQLFormat.OffSet(offset));
            strQuery.Append("* FROM ManufactureGroup WHERE ");
            strQuery.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), strQuery.ToString()) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Obtém ManufactureGroup baseado em query e valores passados por parametro
        /// </summary>
        /// <param name="query">Query a ser executava</param>
        /// <param name="args">Valores que a query precisa</param>
        /// <returns>Lista com o retorno da query</returns>
        public static List<ManufactureGroup> GenericSelect(string query, params object[] args)
        {
            // The query runs as given, with args bound positionally to its ? marks.
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), query, args) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Obtém ManufactureGroups duplicados
        /// </summary>
        /// <returns></returns>
        public static List<ManufactureGroup> SelectDuplicated()
        {
            // Seleciona os duplicados
            string query =
                  "SELECT MG.* FROM MANUFACTURE_GROUP MG "
                + " INNER JOIN (SELECT NUMBER, PRODUCT_ID, COUNT(PRODUCT_ID) AS PRODUCT_COUNT "
                + "   FROM MANUFACTURE_GROUP "
                + "   GROUP BY NUMBER, PRODUCT_ID) SEL_MG "
                + " ON (SEL_MG.NUMBER = MG.NUMBER) AND (SEL_MG.PRODUCT_ID = MG.PRODUCT_ID)"
                + " AND (PRODUCT_COUNT > 1); ";

            // Every row of each duplicated number/product pair is returned, not one row per pair.
            // Two rows numbered A1 for product 5 both come back.
            return ManufactureGroup.GenericSelect(query);
        }

        /// <summary>
        /// Obtém todos os registros de grupo de fabricação
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroup> SelectAll()
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), "select * from MANUFACTURE_GROUP") as List<ManufactureGroup>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroup> SelectAll(int intID)
        {
            // The id is concatenated into the SQL text.
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), "select * from MANUFACTURE_GROUP where id =" + intID) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Insere o grupo de fabricação
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static ManufactureGroup Insert(ManufactureGroup m)
        {
            return (ManufactureGroup)m.Insert();
        }

        /// <summary>
        /// Atualiza o grupo de fabricação
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static ManufactureGroup Update(ManufactureGroup m)
        {
            return (ManufactureGroup)m.Update();
        }

        /// <summary>
        /// Deleta o grupo de fabricação
        /// </summary>
        /// <param name="m"></param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(ManufactureGroup m)
        {
            m.Delete();
        }

        /// <summary>
        /// Seta o campo prod_length para 0 em todos os registros
        /// da tabela MANUFACTURE_GROUP
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static void EmplyLength()
        {
            StringBuilder sb = new StringBuilder();

            // There is no WHERE, so prod_length becomes 0 on every row of the table.
            // prod_length_anvisa is left as it is.
            sb.Append("UPDATE manufacture_group SET prod_length = 0");

            DataObjectRow.ExecuteNonQuery(sb.ToString());
        }

        /// <summary>
        /// Seleciona os grupos de fabricação a partir do id do produto
        /// passado como parametro
        /// </summary>
        /// <param name="lngProductId"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToDetails(long lngProductId)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" SELECT ");
            sb.Append(" * FROM MANUFACTURE_GROUP ");
            // Unlike SelectByProduct, the id is formatted into the text and the rows are sorted by
            // number.
            sb.Append(" WHERE PRODUCT_ID = " + lngProductId);
            sb.Append(" ORDER BY NUMBER");

            string strSQL = sb.ToString();

            return DataObjectRow.DataSource(strSQL);
        }

        public override DataObject CreateNew()
        {
            return new ManufactureGroup();
        }

        /// <summary>Campos que não devem ser modificáveis.</summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                string[] strFields = { "id", "measure_type"};
                return strFields;
            }
        }

        ///<summary>Campos que compõem a chave primária da tabela. 
        ///Podem ser múltiplos caso a chave primária seja composta.</summary>
        protected override string[] PrimaryKeyFields
        {
            get
            {
                // Single-column key, so updates and deletes identify a row by id alone.
                string[] strFields = { "id" };
                return strFields;
            }
        }

        #endregion

        public static object SelectToGridView(object p)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Retorna os dados do grupo de fabricação do produto cujo Id foi informado.
        /// </summary>
        /// <param name="lngManufactureGroupId">Código do grupo de fabricação do produto.</param>
        /// <returns>DataObjectRow preenchido com os valores do grupo de fabricação do produto.</returns>
        public static DataObjectRow Select(long lngManufactureGroupId)
        {
            // Both joins are INNER, so a group whose product or manufacturer row is missing
            // matches nothing. The row carries no mg.id or product_id.
            StringBuilder strSQL = new StringBuilder();

            strSQL.Append(" SELECT ");
            strSQL.Append(" p.name as product_name,");
            strSQL.Append(" p.register_ms,");
            strSQL.Append(" p.product_type,");
            strSQL.Append(" m.name as manufacture_name,");
            strSQL.Append(" mg.number,");
            strSQL.Append(" mg.prod_length,");
            strSQL.Append(" mg.prod_length_anvisa,");
            strSQL.Append(" mg.expiration_date,");
            strSQL.Append(" mg.last_validation_date");
            strSQL.Append(" FROM ");
            strSQL.Append(" manufacture_group mg");
            strSQL.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            strSQL.Append("         INNER JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQL.Append(" WHERE mg.id = ").Append(lngManufactureGroupId);

            DataObjectRow dor = null;

            try
            {
                dor = DataObjectRow.SelectSingle(strSQL.ToString());
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return dor;
        }

        /// <summary>
        /// Obtém uma lista ManufactureGroups baseando-se nos produtos que
        /// podem constar na relação do mapa de balanço.
        /// </summary>
        /// <param name="strOrderBy"></param>
        /// <returns></returns>
        public static List<ManufactureGroup> SelectMedicineList(string strOrderBy)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" SELECT mg.* ");
            sb.Append(" FROM manufacture_group mg INNER JOIN  product p ON p.id=mg.product_id ");
            // Only product_type 0 is listed.
            sb.Append(" WHERE p.product_type=0 ");

            // Only an empty string skips sorting. Otherwise the text is appended as given and must
            // be a valid sort list over mg or p.
            if (strOrderBy != string.Empty)
            {
                sb.Append(" ORDER BY ").Append(strOrderBy);
            }
            
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), sb.ToString()) as List<ManufactureGroup>;
        }
    }
}
