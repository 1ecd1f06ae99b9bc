/*
 * Maps one manufacture_group_chemistry row together with its manufacture_group row, read through
 * joined SELECTs so group columns such as number, product_id and prod_length sit beside the
 * chemistry columns. Each property reads or writes a column by name through the base indexer, and
 * MANUFACTURE_GROUP_ID serves both as this row's key and as its link to the group. Writes span
 * both tables: Insert saves the group first and copies its Id here, Update writes the group before
 * the chemistry row, and Delete removes the chemistry row before the group. Static members build
 * the SQL for lookups, grid and report queries and pass it to SelectInternal or DataObjectRow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Xml.Serialization;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// The DataObject attribute, and the DataObjectMethod tags on the static methods, let
    /// System.ComponentModel data-binding tools find the Select, Insert, Update and Delete entry
    /// points.
    /// </summary>
    [DataObject]
    public class ManufactureGroupChemistry : PsicoDataObject
    {
        /// <summary>
        /// Empty instance bound to table manufacture_group_chemistry; the static finders create one
        /// and then fill it through SelectInternal.
        /// </summary>
        public ManufactureGroupChemistry()
            : base("manufacture_group_chemistry")
        {
        }
        /// <summary>
        /// Loads the chemistry row whose manufacture_group_id equals lngID, together with the
        /// joined group columns.
        /// </summary>
        public ManufactureGroupChemistry(long lngID)
            : this()
        {
            string strSQL = string.Format("SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id) WHERE mgc.manufacture_group_id={0}", lngID);
            SelectInternal(strSQL);
        }

        #region Properties

        #region ID

        /// <summary>
        /// Key of the row, mapped to MANUFACTURE_GROUP_ID, so it equals the id of the
        /// manufacture_group row this one belongs to; Convert.ToInt64 throws InvalidCastException
        /// if the column is DBNull.
        /// </summary>
        public long Id
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        #endregion

        #region MEASURE_TYPE

        public int MeasureType
        {
            get { return Convert.ToInt32(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

        #endregion

        #region SUPPLIER_ID
        /// <summary>
        /// Referencia ao Fornecedor
        /// </summary>
        public long SupplierID
        {
            get { return Convert.ToInt64(this["SUPPLIER_COMPANY_ID"]); }
            set { this["SUPPLIER_COMPANY_ID"] = value; }
        }
        #endregion

        #region NUMBER

        /// <summary>
        /// Upper-cased and trimmed both on read and on write, so " ab12 " is stored and returned as
        /// "AB12"; passing null to the setter throws NullReferenceException.
        /// </summary>
        public string Number
        {
            get { return Convert.ToString(this["NUMBER"]).ToUpper().Trim(); }
            set { this["NUMBER"] = value.ToUpper().Trim(); }
        }

        #endregion

        #region PRODUCT_ID

        public long ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        #endregion

        #region PROD_LENGTH

        public decimal ProductLength
        {
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }
        #endregion

        #region PROD_PRESCRIPTION_LENGTH
        public decimal ProductPrescriptionLength
        {
            get { return Convert.ToDecimal(this["PROD_PRESCRIPTION_LENGTH"]); }
            set { this["PROD_PRESCRIPTION_LENGTH"] = value; }
        }
        #endregion

        #region PROD_LENGTH_ANVISA

        /// <summary>
        /// A DBNull column reads as 0 instead of throwing as ProductLength would; setting 0 stores
        /// 0, not DBNull.
        /// </summary>
        public decimal ProductLengthANVISA
        {
            get
            {
                if (this["PROD_LENGTH_ANVISA"] == System.DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    object value = this["PROD_LENGTH_ANVISA"];
                    return Convert.ToDecimal(value);
                }
            }
            set { this["PROD_LENGTH_ANVISA"] = value; }
        }

        #endregion
        #region LAST_VALIDATION_DATE

        /// <summary>
        /// DBNull reads as DateTime.MinValue; the setter stores whatever it receives, so writing
        /// back a MinValue that was read stores MinValue rather than null.
        /// </summary>
        public DateTime LastValidationDate
        {
            get
            {
                if (this["LAST_VALIDATION_DATE"] == System.DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return Convert.ToDateTime(this["LAST_VALIDATION_DATE"]);
                }
            }
            set { this["LAST_VALIDATION_DATE"] = value; }
        }

        #endregion

        #region EXPIRATION_DATE

        /// <summary>
        /// Same null handling as LastValidationDate: DBNull reads as DateTime.MinValue.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                if (this["EXPIRATION_DATE"] == System.DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return Convert.ToDateTime(this["EXPIRATION_DATE"]);
                }
            }
            set { this["EXPIRATION_DATE"] = value; }
        }

        #endregion

        #endregion

        #region Métodos Estáticos

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroupChemistry> SelectAll()
        {
            // Returns every chemistry row that has a matching group; the inner join drops
            // chemistry rows without one.
            return new ManufactureGroupChemistry().SelectInternal(new List<ManufactureGroupChemistry>(), "SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id)") as List<ManufactureGroupChemistry>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            StringBuilder sbSQL = new StringBuilder();
            string[] strFindFilters = new string[] { "mg.Number" };
            sbSQL.Append("SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id)");
            // The WHERE clause comes from SQLFormat.SuperLike, applied to strFind over mg.Number,
            // with AND and OR passed as its two logic operators.
            sbSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strFindFilters, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
            return DataObjectRow.DataSource(sbSQL.ToString());
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static ManufactureGroupChemistry Insert(ManufactureGroupChemistry m)
        {
            // The overridden Insert writes the group row first and refers the chemistry row to it.
            return m.Insert() as ManufactureGroupChemistry;
        }

        /// <summary>
        /// Copies Number, ProductId, ProductLength and MeasureType onto the group loaded by m.Id
        /// and saves it. It then calls the Update override, which writes Number, ProductId and
        /// ProductLength to the group once more before the base update writes the chemistry row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static ManufactureGroupChemistry Update(ManufactureGroupChemistry m)
        {
            // Primiero altera no Manufacture Group
            ManufactureGroup manufactureGroup = new ManufactureGroup(m.Id);
            manufactureGroup.Number = m.Number;
            manufactureGroup.ProductId = m.ProductId;
            manufactureGroup.ProductLength = m.ProductLength;
            manufactureGroup.MeasureType = m.MeasureType;
            manufactureGroup.Update();

            return m.Update() as ManufactureGroupChemistry;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(ManufactureGroupChemistry m)
        {
            // The group is loaded by the shared Id before the chemistry row is deleted.
            ManufactureGroup manufactureGroup = new ManufactureGroup(m.Id);

            m.Delete();
            manufactureGroup.Delete();
        }

        public static void DeleteByManufactureGroupId(long manufactureGroupId)
        {
            // Removes only the chemistry row and leaves the manufacture_group row in place; the id
            // is passed as a query parameter.
            DataObjectRow.ExecuteNonQuery("DELETE FROM MANUFACTURE_GROUP_CHEMISTRY WHERE MANUFACTURE_GROUP_ID = ?", manufactureGroupId);
        }

        /// <summary>
        /// Re-reads the joined row whose group id equals objOldDataRow["id"]. Rows[0] is taken
        /// without a check, so this throws when no row matches.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSql = "SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id) WHERE mg.id=?";
            DataSet ds = DataObjectRow.DataSource(strSql, objOldDataRow["id"]);
            return ds.Tables[0].Rows[0];
        }
        #endregion

        #region Método sobrescritos

        public override void Delete()
        {
            // The group object is built from Id before base.Delete so it refers to the same group.
            // The chemistry row, which points at the group through manufacture_group_id, is
            // deleted first and the group after it.
            ManufactureGroup manufactureGroup = new ManufactureGroup(Id);

            base.Delete();
            manufactureGroup.Delete();
        }

        /// <summary>
        /// Primeiro salva no manufactureGroup depois seta o id do grupo de manufatura para ser salvo no
        /// manufactureGroupChemistry
        /// </summary>
        public override DataObject Insert()
        {
            try
            {
                // Only Number, ProductId and ProductLength go to the group; MeasureType and the
                // other chemistry columns stay on this row.
                ManufactureGroup manufactureGroup = new ManufactureGroup();
                manufactureGroup.Number = Number;
                manufactureGroup.ProductId = ProductId;
                manufactureGroup.ProductLength = ProductLength;
                manufactureGroup.Insert();

                // The group's Id, read after its Insert, becomes this row's MANUFACTURE_GROUP_ID,
                // so base.Insert writes a row linked to the new group. Running base.Insert first
                // would save the chemistry row without that link.
                Id = manufactureGroup.Id;
                return base.Insert();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        public override DataObject Update()
        {
            try
            {
                // Builds the group from this object's Id instead of loading it, so only Id,
                // Number, ProductId and ProductLength are set before its Update; base.Update then
                // writes the chemistry row.
                ManufactureGroup manufactureGroup = new ManufactureGroup();
                manufactureGroup.Id = Id;
                manufactureGroup.Number = Number;
                manufactureGroup.ProductId = ProductId;
                manufactureGroup.ProductLength = ProductLength;
                manufactureGroup.Update();

                return base.Update();
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        public override DataObject CreateNew()
        {
            return new ManufactureGroupChemistry();
        }
        protected override string[] ReadOnlyFields
        {
            // Marks id, number, product_id, prod_length and prod_prescription_length as read-only
            // for the base class. Number, product_id and prod_length are the group columns that
            // Insert and Update write through ManufactureGroup.
            get { return new string[] { "id", "number", "product_id", "prod_length", "prod_prescription_length" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            // Rows are identified by MANUFACTURE_GROUP_ID alone, the same value exposed as Id.
            get { return new string[] { "MANUFACTURE_GROUP_ID" }; }
        }
        #endregion



        /// <summary>
        /// Carrega o objeto com base no nnumero do grupo de manufatura
        /// </summary>
        public static ManufactureGroupChemistry GetFromNumber(string strNumber)
        {
            StringBuilder sbSQL = new StringBuilder();

            sbSQL.Append(" SELECT mg.*,mgc.* ");
            sbSQL.Append(" FROM  manufacture_group mg inner join manufacture_group_chemistry mgc on mg.id=mgc.manufacture_group_id ");
            sbSQL.Append(" WHERE mg.number=?");
            ManufactureGroupChemistry manufactureGroupChemistry = new ManufactureGroupChemistry();
            manufactureGroupChemistry.SelectInternal(sbSQL.ToString(), strNumber);
            // Returns null unless a row was loaded with a positive Id, so callers must handle null
            // when no group has that number.
            if (manufactureGroupChemistry.Id > 0)
                return manufactureGroupChemistry;
            else
                return null;
        }

        public static List<ManufactureGroupChemistry> SelectBySupplierId(long supplierId)
        {
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" SELECT mg.*,mgc.* ");
            sbSQL.Append(" FROM  manufacture_group mg inner join manufacture_group_chemistry mgc on mg.id=mgc.manufacture_group_id ");
            // Returns every group whose chemistry row names this supplier, or an empty list when
            // none does.
            sbSQL.Append(" WHERE (mgc.supplier_company_id = ?)");

            ManufactureGroupChemistry m;

            List<ManufactureGroupChemistry> manufactureGroupChemistryList = new List<ManufactureGroupChemistry>();
            m = new ManufactureGroupChemistry();
            return m.SelectInternal(manufactureGroupChemistryList, sbSQL.ToString(), supplierId) as List<ManufactureGroupChemistry>;
        }

        public static ManufactureGroupChemistry SelectFromNumberProductSupplier(string number, long productId, long supplierId)
        {
            StringBuilder sbSQL = new StringBuilder();

            sbSQL.Append(" SELECT mg.*,mgc.* ");
            sbSQL.Append(" FROM  manufacture_group mg inner join manufacture_group_chemistry mgc on mg.id=mgc.manufacture_group_id ");
            // All three conditions must hold; as in GetFromNumber, the result is null when nothing
            // matches.
            sbSQL.Append(" WHERE ((mg.number = ?) AND (mg.product_id = ?) AND (mgc.supplier_company_id = ?))");
            ManufactureGroupChemistry manufactureGroupChemistry = new ManufactureGroupChemistry();
            manufactureGroupChemistry.SelectInternal(sbSQL.ToString(), number, productId, supplierId);
            if (manufactureGroupChemistry.Id > 0)
                return manufactureGroupChemistry;
            else
                return null;
        }

        /// <summary>
        /// Builds one report row for a group, with product name, register_ms, product_type,
        /// manufacturer name, number, prod_length and supplier name. Product and manufacturer are
        /// inner joins and must exist; company is a left join, so supplier_name is null when no
        /// company matches.
        /// </summary>
        public static DataObjectRow Select(long lngManufactureGroupId)
        {
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" SELECT ");
            sbSQL.Append(" p.name as product_name,");
            sbSQL.Append(" p.register_ms,");
            sbSQL.Append(" p.product_type,");
            sbSQL.Append(" m.name as manufacture_name,");
            sbSQL.Append(" mg.number,");
            sbSQL.Append(" mg.prod_length,");
            sbSQL.Append(" c.name as supplier_name ");
            sbSQL.Append(" FROM ");
            sbSQL.Append(" manufacture_group mg");
            sbSQL.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            sbSQL.Append("         INNER JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            sbSQL.Append("         INNER JOIN manufacture_group_chemistry mgc ON (mg.id=mgc.manufacture_group_id) ");
            sbSQL.Append("         LEFT JOIN company c ON (mgc.supplier_company_id=c.id ) ");
            sbSQL.Append(" WHERE mg.id = ").Append(lngManufactureGroupId);
            DataObjectRow dor = null;
            try
            {
                dor = DataObjectRow.SelectSingle(sbSQL.ToString());
            }
            catch (Exception err)
            {
                throw err;
            }
            return dor;
        }

        public static List<ManufactureGroupChemistry> SelectChemistryList(string strOrderBy)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT mg.*,mgc.* ");
            sql.Append(" FROM manufacture_group mg INNER JOIN  product p ON p.id=mg.product_id ");
            sql.Append("         INNER JOIN manufacture_group_chemistry mgc ON (mg.id=mgc.manufacture_group_id) ");
            // Only groups whose product has product_type 1 are returned.
            sql.Append(" WHERE p.product_type=1 ");

            // An empty strOrderBy adds no ORDER BY. A null one passes this check and throws
            // NullReferenceException in IsOrderByList.
            if (strOrderBy != string.Empty)
            {
                // The ordering text is appended to the SQL verbatim, so it must first pass
                // IsOrderByList; otherwise ArgumentException is thrown.
                if (!IsOrderByList(strOrderBy))
                {
                    throw new ArgumentException("Ordenação inválida.", "strOrderBy");
                }
                sql.Append(" ORDER BY ").Append(strOrderBy);
            }

            return new ManufactureGroupChemistry().SelectInternal(new List<ManufactureGroupChemistry>(), sql.ToString()) as List<ManufactureGroupChemistry>;
        }

        /// <summary>
        /// Verifica se a ordenação é uma lista de colunas, cada uma opcionalmente seguida de ASC ou DESC
        /// </summary>
        private static bool IsOrderByList(string strOrderBy)
        {
            // Each comma-separated term must be one name, optionally followed by ASC or DESC in
            // any letter case; empty terms fail, including the one after a trailing comma. For
            // example, "mg.number desc, mgc.measure_type" passes, while "a b c" fails with three
            // parts.
            foreach (string strTerm in strOrderBy.Split(','))
            {
                string[] parts = strTerm.Trim().Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts.Length > 2)
                    return false;
                if (parts.Length == 2 &&
                    !string.Equals(parts[1], "ASC", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(parts[1], "DESC", StringComparison.OrdinalIgnoreCase))
                    return false;
                // Names may contain only letters, digits, '_' and '.', so qualified names such as
                // mg.number pass, while quotes, parentheses, semicolons and dashes fail.
                foreach (char c in parts[0])
                {
                    if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
                        return false;
                }
            }
            return true;
        }
    }
}
