/*
 * Maps rows of rel_inventory_manufacture_group, each linking an inventory to a manufacture group
 * with a supplier, a quantity in prod_length and a measure type. The queries around these rows
 * take three shapes. SelectInternal fills typed objects or lists. DataObjectRow returns DataSets
 * and single rows for grids and detail screens. Scalar queries give counts and the latest
 * inventory. Paging text from SQLFormat.Limit and OffSet always goes straight after SELECT, and
 * free-text searches come from SQLFormat.SuperLike. LastInventory and LastDateInventory pair up:
 * the first finds the highest inventory id and the second reads that inventory's date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// This object represents the properties and methods of a RelInventoryManufactureGroup. 
    /// </summary>
    [DataObject]
    public class RelInventoryManufactureGroup : PsicoDataObject {

        #region Constructors

        /// <summary>
        /// Construtor, e cria um novo RelInventoryManufactureGroup.
        /// </summary>
        public RelInventoryManufactureGroup() : base("rel_inventory_manufacture_group") {
        }

        /// <summary>
        /// Contrutor, cria um RelInventoryManufactureGroup apartir de um Id
        /// </summary>
        /// <param name="lngID">ID do RelInventoryManufactureGroup</param>
        public RelInventoryManufactureGroup(long lngID)
            : this() {
            // Here the id is formatted into the SQL text with string.Format instead of being bound
            // as a ? parameter.
            SelectInternal(string.Format("SELECT * FROM rel_inventory_manufacture_group where id={0}", lngID));
        }

        #endregion

        #region Properties

        public long Id {
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }
        /// <summary>
        /// Links the row to a manufacture group; the grid and detail queries join on this column to
        /// mg.id.
        /// </summary>
        public long ManufactureGroupId {
            get { return Convert.ToInt64(base["MANUFACTURE_GROUP_ID"]); }
            set { base["MANUFACTURE_GROUP_ID"] = value; }
        }
        public long InventoryId {
            get { return Convert.ToInt64(base["INVENTORY_ID"]); }
            set { base["INVENTORY_ID"] = value; }
        }
        /// <summary>
        /// The property name differs from its column: it reads and writes SUPPLIER_COMPANY_ID.
        /// </summary>
        public long SupplierID {
            get { return Convert.ToInt64(base["SUPPLIER_COMPANY_ID"]); }
            set { base["SUPPLIER_COMPANY_ID"] = value; }
        }
        /// <summary>
        /// Decimal quantity held in PROD_LENGTH. SelectToDetailsProduct fills it with a SUM over
        /// several rows instead of a single row's value.
        /// </summary>
        public decimal ProductLength {
            get { return Convert.ToDecimal(base["PROD_LENGTH"]); }
            set { base["PROD_LENGTH"] = value; }
        }
        /// <summary>
        /// Stored and returned as a plain long code. Nothing shown here maps it to named units.
        /// </summary>
        public long MeasureType {
            get { return Convert.ToInt64(base["MEASURE_TYPE"]); }
            set { base["MEASURE_TYPE"] = value; }
        }
        #endregion
        #region DataSource

        /// <summary>
        /// MAX over an empty inventory table yields SQL NULL, which arrives as DBNull, so the
        /// method returns 0 when no inventory exists.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static long LastInventory() {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT MAX(id) FROM inventory");
            Object obj = DataObjectRow.ExecuteScalar(strSQL.ToString());
            if (obj == DBNull.Value) {
                return 0;
            }
            return Convert.ToInt64(obj);
        }

        /// <summary>
        /// A DBNull result, such as a NULL inventory_date, becomes DateTime.MinValue, so callers
        /// can compare the date without a null check.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DateTime LastDateInventory(long lngId) {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT inventory_date FROM inventory where id=" + lngId);
            Object obj = DataObjectRow.ExecuteScalar(strSQL.ToString());
            if (obj == DBNull.Value) {
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(obj);
        }

        /// <summary>
        /// One page of grid rows, built from three inner joins. A link row whose manufacture group,
        /// product or inventory has no match is left out. The Limit and OffSet text sits between
        /// SELECT and the column list, and the rows are sorted by product name.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectToGridView(int offset, int length, string strFind) {
            StringBuilder strSQL = new StringBuilder();
            string[] strState;
            // Columns searched for strFind. SuperLike receives them with the OR and AND options,
            // so a term can hit either the product name or the lot number.
            strState = new string[] { "p.name", "mg.number" };

            strSQL.Append(" SELECT ");
            strSQL.Append(SQLFormat.Limit(length));
            strSQL.Append(SQLFormat.OffSet(offset));
            strSQL.Append(" rimg.id as id,");
            strSQL.Append(" i.id as inventory_id,");
            strSQL.Append(" i.inventory_date as inventory_date,");
            strSQL.Append(" p.name as product_name,");
            strSQL.Append(" p.product_type as product_type,");
            strSQL.Append(" mg.number as number,");
            strSQL.Append(" rimg.prod_length as prod_length,");
            strSQL.Append(" rimg.measure_type as measure_type ");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_inventory_manufacture_group rimg");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            strSQL.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            strSQL.Append(" WHERE ").Append(SQLFormat.SuperLike((string[])strState, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            strSQL.Append(" ORDER BY p.name");
            return DataObjectRow.DataSource(strSQL.ToString());
        }

        /// <summary>
        /// Same query as the overload above, limited to the rows of one inventory.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectToGridView(int offset, int length, string strFind, long lngLastId) {
            StringBuilder strSQL = new StringBuilder();
            string[] strState;
            strState = new string[] { "p.Name", "mg.number" };

            strSQL.Append(" SELECT ");
            strSQL.Append(SQLFormat.Limit(length));
            strSQL.Append(SQLFormat.OffSet(offset));
            strSQL.Append(" rimg.id as id,");
            strSQL.Append(" i.id as inventory_id,");
            strSQL.Append(" i.inventory_date as inventory_date,");
            strSQL.Append(" p.name as product_name,");
            strSQL.Append(" p.product_type as product_type,");
            strSQL.Append(" mg.number as number,");
            strSQL.Append(" rimg.prod_length as prod_length,");
            strSQL.Append(" rimg.measure_type as measure_type ");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_inventory_manufacture_group rimg");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            strSQL.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            // The inventory condition comes first and ends with AND, so the SuperLike condition
            // still completes the WHERE clause.
            strSQL.Append(" WHERE rimg.inventory_id = " + lngLastId + " AND ").Append(SQLFormat.SuperLike((string[])strState, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            strSQL.Append(" ORDER BY p.name");
            return DataObjectRow.DataSource(strSQL.ToString());
        }


        /// <summary>
        /// Re-reads the current table row whose id equals the old DataRow's id column. If no row
        /// matches, Rows[0] on the empty table throws IndexOutOfRangeException.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow) {
            string strSQL = string.Format("SELECT * FROM rel_inventory_manufacture_group WHERE id={0}", objOldDataRow["id"]);
            DataSet objDataSet = DataObjectRow.DataSource(strSQL);
            return objDataSet.Tables[0].Rows[0];
        }

        #endregion
        #region ResultList

        /// <summary>
        /// Counts every link row in the table, with no filter.
        /// </summary>
        public static int GetCount() {
            object objCount = new RelInventoryManufactureGroup().InternalExecuteScalar("SELECT COUNT(ID) FROM rel_inventory_manufacture_group");
            return Convert.ToInt32(objCount);
        }

        /// <summary>
        /// Uses the same SuperLike(field, expression) condition as SelectWhere. With equal
        /// arguments the count matches the total that SelectWhere pages through.
        /// </summary>
        public static int GetCount(string strField, string strFindExpression) {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT COUNT(ID) FROM rel_inventory_manufacture_group WHERE ");
            strSQL.Append(SQLFormat.SuperLike(strField, strFindExpression));
            object objCount = new RelInventoryManufactureGroup().InternalExecuteScalar(strSQL.ToString());
            return Convert.ToInt32(objCount);
        }

        /// <summary>
        /// There is no ORDER BY, so which rows fall on a given page depends on the database's
        /// order.
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectLimited(int offset, int limit) {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT ");
            strSQL.Append(SQLFormat.Limit(limit));
            strSQL.Append(SQLFormat.OffSet(offset));
            strSQL.Append("* FROM rel_inventory_manufacture_group");
            return (new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), strSQL.ToString()) as List<RelInventoryManufactureGroup>);
        }

        /// <summary>
        /// Filtered counterpart of SelectLimited, paged in the same way, with the condition built
        /// by SuperLike from one field and one expression.
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectWhere(string strField, string strFindExpression, int offset, int limit) {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT ");
            strSQL.Append(" ").Append(SQLFormat.Limit(limit));
            strSQL.Append(SQLFormat.OffSet(offset));
            strSQL.Append("* FROM rel_inventory_manufacture_group WHERE ");
            strSQL.Append(SQLFormat.SuperLike(strField, strFindExpression));
            return (new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), strSQL.ToString()) as List<RelInventoryManufactureGroup>);
        }


        /// <summary>
        /// Seleciona a quatidade de lacaços que o inventario possui.
        /// </summary>
        /// <param name="lngInventoryId">ID do Estoque</param>
        /// <returns>Retorna a soma da quantidade de lacaços</returns>
        public static int SelectInventoryCount(long lngInventoryId) {
            // Counts the inventory's rows; COUNT gives 0 when it has none.
            string strSQL = "SELECT COUNT(ID) FROM rel_inventory_manufacture_group WHERE inventory_id = ?";
            return Convert.ToInt32(new RelInventoryManufactureGroup().InternalExecuteScalar(strSQL, lngInventoryId));
        }

        /// <summary>
        /// Seleciona todos os registros apartir do id do inventario
        /// </summary>
        /// <param name="lngInventoryID">ID do Inventario</param>
        /// <returns>retorna uma lista com os registros do Inventario</returns>
        public static List<RelInventoryManufactureGroup> SelectInventory(long lngInventoryID) {
            // All link rows of one inventory, with the id written straight into the SQL text.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT * FROM rel_inventory_manufacture_group WHERE inventory_id = " + lngInventoryID);
            return (new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), strSQL.ToString()) as List<RelInventoryManufactureGroup>);
        }

        /// <summary>
        /// Narrows SelectInventory to one manufacture group. Normally one row results, but the list
        /// holds every row with that pair.
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectInventory(long lngInventoryID, long lngManufactureGroupId) {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT * FROM rel_inventory_manufacture_group WHERE inventory_id = " + lngInventoryID + " AND manufacture_group_id = " + lngManufactureGroupId);
            return ((new RelInventoryManufactureGroup()).SelectInternal(new List<RelInventoryManufactureGroup>(), strSQL.ToString()) as List<RelInventoryManufactureGroup>);
        }

        /// <summary>
        /// Seleciona os Detalhes do Produto em um estoque
        /// </summary>
        /// <param name="lngInventoryId">ID do Inventario</param>
        /// <param name="lngProductId">ID do Produto</param>
        /// <returns>Retorna o dataobject preenchido com os dados de Produto.</returns>
        public static RelInventoryManufactureGroup SelectToDetailsProduct(long lngInventoryID, long lngProductId, long lngManufactureGroupID) {
            // Sums prod_length over the inventory's rows for every lot of the product and returns
            // the total in ProductLength. For example, two lots holding 5 and 3 give PROD_LENGTH
            // 8. Inventory_date is also selected, but no property here exposes it. GROUP BY
            // inventory_date gives at most one row, since only one inventory is matched. Columns
            // such as id are not selected.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT SUM(rimg.prod_length) AS PROD_LENGTH, i.inventory_date AS INVENTORY_DATE");            
            strSQL.Append(" FROM rel_inventory_manufacture_group rimg");
            strSQL.Append(" INNER JOIN manufacture_group mg ON(mg.id = rimg.manufacture_group_id)");
            strSQL.Append(" INNER JOIN inventory i ON(i.id = rimg.inventory_id)");
            strSQL.Append(" WHERE rimg.inventory_id = "+lngInventoryID+" AND mg.product_id = "+lngProductId);
            // A lngManufactureGroupID of -1 means all lots of the product. Any other value narrows
            // the sum to that single lot.
            if (lngManufactureGroupID != -1) {
                strSQL.Append(" AND mg.id = " + lngManufactureGroupID);
            }
            strSQL.Append(" GROUP BY i.inventory_date");
            RelInventoryManufactureGroup objRelInventoryManufactureGroup = new RelInventoryManufactureGroup();
            objRelInventoryManufactureGroup.SelectInternal(strSQL.ToString());
            return objRelInventoryManufactureGroup;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelInventoryManufactureGroup> SelectAll() {
            return (new RelInventoryManufactureGroup()).SelectInternal(new List<RelInventoryManufactureGroup>(), "select * from rel_inventory_manufacture_group") as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Filters on the primary key, so the list holds at most one element.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelInventoryManufactureGroup> SelectAll(long lngID) {
            return (new RelInventoryManufactureGroup()).SelectInternal(new List<RelInventoryManufactureGroup>(), "select * from rel_inventory_manufacture_group where id=" + lngID.ToString()) as List<RelInventoryManufactureGroup>;
        }

        #endregion
        #region Operation

        /// <summary>
        /// Returns the base Insert result cast back to this type.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelInventoryManufactureGroup Insert(RelInventoryManufactureGroup r) {
            return (RelInventoryManufactureGroup)r.Insert();
        }

        /// <summary>
        /// Returns the base Update result cast back to this type.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelInventoryManufactureGroup Update(RelInventoryManufactureGroup r) {
            return (RelInventoryManufactureGroup)r.Update();
        }

        /// <summary>
        /// Removes the row through the base Delete; nothing is returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelInventoryManufactureGroup r) {
            r.Delete();
        }

        #endregion
        #region Internal

        /// <summary>
        /// Returns a new, empty instance of this type.
        /// </summary>
        public override DataObject CreateNew() {
            return new RelInventoryManufactureGroup();
        }

        /// <summary>
        /// id can't be written and is the only primary-key column, the same as in Lost.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { "id" }; }
        }

        #endregion
        #region Details

        /// <summary>
        /// Seleciona os detalhes de um lote de medicamento no inventario
        /// </summary>
        /// <param name="lngInventoryManufactureGroupID">ID do registro</param>
        /// <returns>Retorna a linha com os dados do lote</returns>
        public static DataObjectRow Select(long lngInventoryManufactureGroupID) {
            // Detail row for a medicine lot. The product comes from vw_prod_medicine_manufacture
            // and the supplier name from company. The LEFT JOINs keep the row when no manufacture
            // or supplier company matches, and supplier_name is then null. The manufacture join
            // adds no selected column.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append(" SELECT ");
            strSQL.Append(" i.id as inventory_id,");
            strSQL.Append(" i.confirmed as confirmed,");
            strSQL.Append(" i.inventory_date as inventory_date,");
            strSQL.Append(" mg.number as number, ");
            strSQL.Append(" prod.full_name as product_name, ");
            strSQL.Append(" rimg.prod_length as prod_length, ");
            strSQL.Append(" rimg.measure_type as measure_type, ");
            strSQL.Append(" c.name as supplier_name ");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_inventory_manufacture_group rimg  ");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN vw_prod_medicine_manufacture prod ON (mg.product_id=prod.product_id ) ");
            strSQL.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            strSQL.Append("         LEFT JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            strSQL.Append("         LEFT JOIN company c ON (rimg.supplier_company_id=c.id ) ");
            strSQL.Append(" WHERE rimg.id = ").Append(lngInventoryManufactureGroupID);
            DataObjectRow objDataObjectRow = DataObjectRow.SelectSingle(strSQL.ToString());
            return objDataObjectRow;
        }

        /// <summary>
        /// Seleciona os detalhes de um lote de insumo no inventario
        /// </summary>
        /// <param name="lngInventoryManufactureGroupID">ID do registro</param>
        /// <returns>Retorna a linha com os dados do lote</returns>
        public static DataObjectRow SelectChemistry(long lngInventoryManufactureGroupID) {
            // Same shape as Select but for chemistry products. It joins
            // vw_prod_chemistry_manufacture and takes the supplier from vw_supplier's name_cnpj.
            // It also returns the raw supplier id as prod_supplier_company_id.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append(" SELECT ");
            strSQL.Append(" rimg.supplier_company_id as prod_supplier_company_id,");
            strSQL.Append(" i.id as inventory_id,");
            strSQL.Append(" i.confirmed as confirmed,");
            strSQL.Append(" i.inventory_date as inventory_date,");
            strSQL.Append(" mg.number as number, ");
            strSQL.Append(" prod.full_name as product_name, ");
            strSQL.Append(" rimg.prod_length as prod_length, ");
            strSQL.Append(" rimg.measure_type as measure_type, ");
            strSQL.Append(" c.name_cnpj as supplier_name ");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_inventory_manufacture_group rimg  ");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN vw_prod_chemistry_manufacture prod ON (mg.product_id=prod.product_id ) ");
            strSQL.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            strSQL.Append("         LEFT JOIN vw_supplier c ON (rimg.supplier_company_id=c.id ) ");
            strSQL.Append(" WHERE rimg.id = ").Append(lngInventoryManufactureGroupID);
            DataObjectRow objDataObjectRow = DataObjectRow.SelectSingle(strSQL.ToString());
            return objDataObjectRow;
        }

        #endregion
    }
}
