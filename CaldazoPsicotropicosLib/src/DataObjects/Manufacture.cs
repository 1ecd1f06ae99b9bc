using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// Classe que representa o laboratório (popularmente chamado de fabricante).
    /// </summary>
    [DataObject]
    public class Manufacture : Psicotropicos.Lib.DataObjects.PsicoDataObject {

        #region Construtores

        public Manufacture()
            : base("MANUFACTURE") {
        }

        /// <summary>
        /// The id is formatted into the SQL as a number.
        /// </summary>
        public Manufacture(long lngID)
            : this() {
            string strSQL = string.Format("SELECT * FROM MANUFACTURE WHERE id={0}", lngID);
            base.SelectInternal(strSQL);
        }

        #endregion Construtores

        #region Propriedades

        public long Id {
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public string Name {
            get { return Convert.ToString(base["NAME"]); }
            set { base["NAME"] = value; }
        }

        public string CodeDCB {
            get { return Convert.ToString(base["CODE_DCB"]); }
            set { base["CODE_DCB"] = value; }
        }

        public string RegisterMS {
            get { return Convert.ToString(base["REGISTER_MS"]); }
            set { base["REGISTER_MS"] = value; }
        }

        #endregion Propriedades

        #region Methods

        /// <summary>
        /// Exact, parameterised match on name. If several laboratories share the name, only the
        /// first row returned is used. Returns null when none match.
        /// </summary>
        public static Manufacture SelectByName(string name) {

            List<Manufacture> manufactureList = new Manufacture().SelectInternal(new List<Manufacture>(),
                    "select * from manufacture where name = ?", new object[] { name }) as List<Manufacture>;

            if (manufactureList.Count > 0) {
                return manufactureList[0];
            }

            return null;
        }
        /// <summary>
        /// Método utilizado para selecionar os dados para a gridview
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="strFind"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind) {
            StringBuilder sbSQL = new StringBuilder();
            string[] strFields = { "Name" };

            sbSQL.Append("SELECT ");
            // SQLFormat.Limit and OffSet must stay between SELECT and the column list.
            sbSQL.Append(SQLFormat.Limit(length));
            sbSQL.Append(SQLFormat.OffSet(offset));
            sbSQL.Append("* FROM manufacture ");
            sbSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            //por padrão sempre ordena por nome.
            sbSQL.Append(" ORDER BY name");
            DataSet dsResult = DataObjectRow.DataSource(sbSQL.ToString());

            return dsResult;
        }

        /// <summary>
        /// Retorna a quantidade de páginas
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static int GetPagesCount(int rowsPerPage, string filter) {
            Manufacture obj = new Manufacture();
            StringBuilder sbSQL = new StringBuilder();
            string[] strFields = { "Name"};
            sbSQL.Append("SELECT COUNT(id) FROM manufacture ");
            sbSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strFields, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            string strSQL = sbSQL.ToString();
            int intRecords = Convert.ToInt32(obj.InternalExecuteScalar(strSQL));
            int intPages = (int)DataObjectUtils.CalculatePagesCount(intRecords, rowsPerPage);

            return intPages;
        }

        /// <summary>
        /// Cópia exata da coluna na tabela passada no parâmetro 
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow) {
            string strSQL = "SELECT * FROM manufacture WHERE id=?";
            DataSet dsResult = DataObjectRow.DataSource(strSQL, new object[] { objOldDataRow["id"] });

            return dsResult.Tables[0].Rows[0];
        }

        ///<summary>
        /// Retorna o número de registros totais que o objeto esta mapeando no banco de dados.
        ///</summary>	
        public static int GetCount() {
            Object objResult = new Manufacture().InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE");
            return Convert.ToInt32(objResult);
        }

        ///<summary>
        /// Retorna o número de registros totais que o objeto esta mapeando no banco de dados, por meio de um like.
        ///</summary>	
        public static int GetCount(string strField, string strFindExpression) {
            StringBuilder sbSelect = new StringBuilder();

            sbSelect.Append("SELECT COUNT(ID) FROM MANUFACTURE WHERE ");
            // Single-field SuperLike overload, so the field name comes from the caller.
            sbSelect.Append(SQLFormat.SuperLike(strField, strFindExpression));

            Object objResult = new Manufacture().InternalExecuteScalar(sbSelect.ToString());
            return Convert.ToInt32(objResult);
        }

        public static List<Manufacture> SelectLimited(int offset, int limit) {
            StringBuilder sbSelect = new StringBuilder();
            sbSelect.Append("SELECT ");
            sbSelect.Append(SQLFormat.Limit(limit));
            sbSelect.Append(SQLFormat.OffSet(offset));
            sbSelect.Append("* FROM MANUFACTURE");
            return new Manufacture().SelectInternal(new List<Manufacture>(), sbSelect.ToString())as List<Manufacture>;
        }

        public static List<Manufacture> SelectWhere(string strField, string strFindExpression, int offset,
                int limit) {
            StringBuilder sbSelect = new StringBuilder();
            sbSelect.Append("SELECT ");
            sbSelect.Append(" ").Append(SQLFormat.Limit(limit));
            sbSelect.Append(SQLFormat.OffSet(offset));
            sbSelect.Append("* FROM MANUFACTURE WHERE ");
            sbSelect.Append(SQLFormat.SuperLike(strField, strFindExpression));
            return new Manufacture().SelectInternal(new List<Manufacture>(), sbSelect.ToString()) as List<Manufacture>;
        }

        /// <summary>
        /// Recupera todos os laboratórios cadastrados
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Manufacture> SelectAll() {
            return new Manufacture().SelectInternal(new List<Manufacture>(), "select * from MANUFACTURE") as List<Manufacture>;
        }

        /// <summary>
        /// Grava um novo registro na tabela
        /// </summary>
        /// <param name="m">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Manufacture"/> com os dados a serem inseridos.
        /// </param>
        /// <returns>
        /// A <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Manufacture"/>  com os valores atribuidos nas constraints
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Manufacture Insert(Manufacture m) {
            return (Manufacture)m.Insert();
        }

        /// <summary>
        /// Atualiza um registro na tabela
        /// </summary>
        /// <param name="m">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Manufacture"/> com os dados a serem atualizados.
        /// </param>
        /// <returns>
        /// A <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Manufacture"/> com os valores atribuidos nas constraints
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Manufacture Update(Manufacture m) {
            return (Manufacture)m.Update();
        }

        /// <summary>
        /// Deleta um registro na tabela
        /// </summary>
        /// <param name="m">
        /// Um objeto do tipo <see cref="Caldazo.Psicotropicos.Lib.DataObjects.Manufacture"/> com os dados a serem deletados.
        /// </param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Manufacture m) {
            m.Delete();
        }

        public override DataObject CreateNew() {
            return new Manufacture();
        }

        /// <summary>
        /// code_dcb and register_ms are read-only here: GetFromProduct fills them from the product
        /// row, and they are not written back through this object.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { "id", "code_dcb", "register_ms" }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// Método utilizado para recuperar o laboratório do medicamento (Psicotropicos).
        /// </summary>
        /// <param name="lngProductID"></param>
        /// <returns></returns>
        public static Manufacture GetFromProduct(long lngProductID) {
            StringBuilder sbSql = new StringBuilder();

            sbSql.Append(" SELECT m.*, p.code_dcb, p.register_ms");
            sbSql.Append(" FROM manufacture m INNER JOIN product p ON (m.id=p.manufacture_id)");
            sbSql.Append(" WHERE p.id=").Append(lngProductID);

            Manufacture objResult = new Manufacture();
            objResult.SelectInternal(sbSql.ToString());

            if (objResult.Id != 0)
                return objResult;

            return null;
        }

        #endregion Methods
    }
}
