/*
 * Reads and writes two kinds of records: links between a purchase and a manufacture group, which
 * carry a product length and a measure type, and inventories, which carry a date and a confirmed
 * flag. Each class maps table columns through the base indexer and builds SQL text that it runs
 * through DataObjectRow helpers or the inherited SelectInternal. The date of the highest-id
 * confirmed inventory works as a cutoff. SelectLengthDate sums purchases and sales made after that
 * date, and CanUpdateStore rejects any date on or before it. Deleting a link also deletes its
 * purchase once no other link refers to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
	#region RelPurchaseManufactureGroup
	/// <summary>
	/// Summary description for RelPurchaseManufactureGroup
	/// </summary>
	[DataObject]
	public class RelPurchaseManufactureGroup : PsicoDataObject {
		/// <summary>
		/// The table name passed to the base decides which table the inherited insert, update and
		/// delete act on, and the static selects build throwaway instances through this
		/// constructor.
		/// </summary>
		public RelPurchaseManufactureGroup()	: base ("REL_PURCHASE_MANUFACTURE_GROUP") {}

		/// <summary>
		/// Loads the single row whose id equals lngID by formatting the number straight into the
		/// query text.
		/// </summary>
		public RelPurchaseManufactureGroup(long lngID) : this() {
            this.SelectInternal(string.Format("SELECT * FROM rel_purchase_manufacture_group where id={0}", lngID));
		}

		#region Properties
		/// <summary>
		/// The getters in this region convert the raw column with Convert.ToInt64 or
		/// Convert.ToDecimal, and that conversion throws if the column holds DBNull.
		/// </summary>
		public long Id {
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}
		
		public long PurchaseId {
			get { return Convert.ToInt64(this["PURCHASE_ID"]); }
			set { this["PURCHASE_ID"] = value; }
		}
		
		public long ManufactureGroupId {
			get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
			set { this["MANUFACTURE_GROUP_ID"] = value; }
		}

		/// <summary>
		/// This is the quantity that SelectLength and SelectLengthDate add up per manufacture
		/// group.
		/// </summary>
		public decimal ProductLength
		{
			get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
			set { this["PROD_LENGTH"] = value; }
		}
		public long MeasureType
		{
			get { return Convert.ToInt64(this["MEASURE_TYPE"]); }
			set { this["MEASURE_TYPE"] = value; }
		}


		#endregion

		#region SELECTS
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelPurchaseManufactureGroup> SelectAll() {
            // A throwaway instance exists only to reach SelectInternal, which fills the list
            // passed in; the "as" cast gives null if the returned object is not that list type.
            return new RelPurchaseManufactureGroup().SelectInternal(new List<RelPurchaseManufactureGroup>(), "select * from rel_purchase_manufacture_group") as List<RelPurchaseManufactureGroup>;
		}
		#endregion

		#region INSERT, UPDATE, DELETE
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static RelPurchaseManufactureGroup Insert(RelPurchaseManufactureGroup r) {
			// Static wrappers like this one expose the instance methods to DataObjectMethod-driven
			// binding and cast the base result back to this type.
			return (RelPurchaseManufactureGroup) r.Insert();
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static RelPurchaseManufactureGroup Update(RelPurchaseManufactureGroup r) {
			return (RelPurchaseManufactureGroup) r.Update();
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(RelPurchaseManufactureGroup r) {
			// Calls the overridden instance Delete, so the purchase is also removed once this was
			// its last link.
			r.Delete();
		}
		#endregion

        /// <summary>
        /// Returns the name and cnpj of the origin company on the ticket sale behind each purchase
        /// linked to the group, one row per link, so one company can appear several times. The
        /// company is left-joined, so links without an origin company still give a row with null
        /// name and cnpj.
        /// </summary>
        public static DataSet SelectOriginCompany(long lngManufactureGroup, string filter)
        {
            StringBuilder objSQL = new StringBuilder();
            objSQL.Append(" SELECT ");
            objSQL.Append(" c.name as name,");
            objSQL.Append(" c.cnpj as cnpj");
            objSQL.Append(" FROM ");
            objSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            objSQL.Append("         INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            objSQL.Append("         INNER JOIN ticket_sale ts  ON (p.ticket_sale_id=ts.id ) ");
            objSQL.Append("         INNER JOIN manufacture_group mg ON (rpmg.manufacture_group_id=mg.id ) ");
            objSQL.Append("         INNER JOIN product prod ON (mg.product_id=prod.id ) ");
            objSQL.Append("         LEFT JOIN company c ON (ts.origin_company_id=c.id ) ");
            objSQL.Append(" WHERE mg.id = ").Append(lngManufactureGroup);
            // A null or empty filter adds no condition. With a filter, the c.name test sits in
            // WHERE, so the rows that the left join filled with a null company are dropped.
            if (filter != null && filter!=string.Empty) {
                objSQL.Append(" AND ");
                objSQL.Append(SQLFormat.SuperLike("c.name", filter,SQLFormat.EnumSQLLogic.OR));
            }

            DataSet objTable = null;
            try
            {
                objTable = DataObjectRow.DataSource(objSQL.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objTable;
        }

        /// <summary>
        /// Returns one detail row for a single link id: ticket number and date, group number,
        /// supplier, length, purchase date and product name. Because the product comes from an
        /// inner join on vw_prod_medicine_manufacture and then on manufacture, a link whose product
        /// is missing from that view yields no row.
        /// </summary>
        public static DataObjectRow Select(long lngPurchaseMAnufactureGroupID)
        {
            StringBuilder objSQL = new StringBuilder();
            objSQL.Append(" SELECT ");
            objSQL.Append(" ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date,");
            objSQL.Append(" mg.number as manufacturegroup_number, ");
            objSQL.Append(" c.name as supplier_name,");
            objSQL.Append(" rpmg.prod_length as product_length, p.purchase_date, ");
            objSQL.Append(" prod.full_name as product_name ");
            objSQL.Append(" FROM ");
            objSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            objSQL.Append("         INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            objSQL.Append("         INNER JOIN ticket_sale ts  ON (p.ticket_sale_id=ts.id ) ");
            objSQL.Append("         INNER JOIN manufacture_group mg ON (rpmg.manufacture_group_id=mg.id ) ");
            objSQL.Append("         INNER JOIN vw_prod_medicine_manufacture prod ON (mg.product_id=prod.product_id ) ");
            objSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            objSQL.Append("         LEFT JOIN company c ON (ts.origin_company_id=c.id ) ");
            objSQL.Append(" WHERE rpmg.id = ").Append(lngPurchaseMAnufactureGroupID);
            DataObjectRow objTable = null;
            try {
                objTable = DataObjectRow.SelectSingle(objSQL.ToString());
            }
            catch (Exception ex) {
                throw ex;
            }
            return objTable;
        }

        /// <summary>
        /// Same shape as Select, but the product comes from VW_PROD_CHEMISTRY_MANUFACTURE. It also
        /// adds measure_type from a left join on manufacture_group_chemistry, which is null when
        /// the group has no chemistry row.
        /// </summary>
        public static DataObjectRow SelectChemistry(long lngPurchaseMAnufactureGroupID)
        {
            StringBuilder objSQL = new StringBuilder();
            objSQL.Append(" SELECT ");
            objSQL.Append(" ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date,");
            objSQL.Append(" mg.number as manufacturegroup_number, ");
            objSQL.Append(" c.name as supplier_name,");
            objSQL.Append(" rpmg.prod_length as product_length, p.purchase_date, ");
            objSQL.Append(" prod.full_name as product_name, ");
            objSQL.Append(" mgc.measure_type ");
            objSQL.Append(" FROM ");
            objSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            objSQL.Append("         INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            objSQL.Append("         INNER JOIN ticket_sale ts  ON (p.ticket_sale_id=ts.id ) ");
            objSQL.Append("         INNER JOIN manufacture_group mg ON (rpmg.manufacture_group_id=mg.id ) ");
            objSQL.Append("         INNER JOIN VW_PROD_CHEMISTRY_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            objSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            objSQL.Append("         LEFT JOIN company c ON (ts.origin_company_id=c.id ) ");
            objSQL.Append("         LEFT JOIN manufacture_group_chemistry mgc  ON (mg.id=mgc.manufacture_group_id ) ");
            objSQL.Append(" WHERE rpmg.id = ").Append(lngPurchaseMAnufactureGroupID);
            DataObjectRow objTable = null;
            try
            {
                objTable = DataObjectRow.SelectSingle(objSQL.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objTable;
        }

        /// <summary>
        /// Adds up prod_length over the purchases of one manufacture group dated strictly after
        /// dtDate. dtDate is sent as a positional parameter, and SQL SUM over no rows returns NULL,
        /// so product_length is null when nothing matches.
        /// </summary>
        public static DataObjectRow SelectLength(long lngManufactureGroupID, DateTime dtDate)
        {
            StringBuilder objSQL = new StringBuilder();
            objSQL.Append(" SELECT SUM(rpmg.prod_length) as product_length");
            objSQL.Append(" FROM ");
            objSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            objSQL.Append(" INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            objSQL.Append(" WHERE (rpmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
            objSQL.Append(" AND (p.purchase_date > ?)");
            DataObjectRow objTable = null;
            try
            {
                objTable = DataObjectRow.SelectSingle(objSQL.ToString(), dtDate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objTable;
        }

        /// <summary>
        /// The purchase id is read before base.Delete so it is still available for the follow-up
        /// count of links that share it.
        /// </summary>
        public override void Delete()
        {
            long lngId = this.PurchaseId;
            base.Delete();

            // Counting after the delete keeps this row out of the count. For example, if purchase
            // 7 has links 1 and 2, deleting link 1 leaves a count of 1 and keeps the purchase.
            // Deleting link 2 afterwards gives 0 and deletes purchase 7.
            string strSQL = string.Format("Select count(id) from rel_purchase_manufacture_group where purchase_id={0}",lngId);
            object objSQLResult = DataObjectRow.ExecuteScalar(strSQL);
            Int32 objQtdRecords = 0;

            // A null or DBNull scalar is treated as zero remaining links, which also leads to the
            // purchase being deleted.
            if ( objSQLResult == null || objSQLResult == DBNull.Value ) {
                objQtdRecords = 0;
            }else {
                objQtdRecords = Convert.ToInt32(objSQLResult);
            }

            if ( objQtdRecords == 0 ) {
                Purchase p = new Purchase(lngId);
                p.Delete();
            }
        }

        /// <summary>
        /// Cria um objeto da classe em questão.
        /// Todo método como esse deve conter apenas este linha de código dentro
        /// Este método existe por causa da classe abstrata DataObject
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew() {
            return new RelPurchaseManufactureGroup();
        }

        /// <summary>
        /// Passes id to the base class both as the only read-only field and as the only primary key
        /// field.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get {
                return new string[] { "id" };
            }
        }

        #region Métodos de Busca
        protected override string[] PrimaryKeyFields {
            get {
                return new string[] { "id" };
            }
        }
        #endregion
        /// <summary>
        /// Returns one row with three sums for a manufacture group. Purchases and sales are summed
        /// from just after the current inventory date up to and including dtDate. Counts are summed
        /// over all confirmed inventories, with no date limit. Any sum is null when no row matches.
        /// </summary>
        public static DataObjectRow SelectLengthDate(long lngManufactureGroupID, DateTime dtDate)
        {
            // When no inventory is confirmed this is DateTime.MinValue, and it becomes the lower
            // bound of both date windows.
            DateTime currentInventoryDate = Inventory.GetCurrentInventoryDate();
            string strSQLQuery = "SELECT SUM(rpmg.prod_length) as purchase_prod_length, ";
            strSQLQuery += " (";
            strSQLQuery += "     SELECT SUM(rsmg.prod_length) as prod_length ";
            strSQLQuery += "     FROM";
            strSQLQuery += "     rel_sell_manufacture_group rsmg";
            strSQLQuery += "     INNER JOIN sell s ON (rsmg.sell_id=s.id)";
            strSQLQuery += "     WHERE (rsmg.manufacture_group_id = ?)";
            strSQLQuery += "     AND (s.sell_date > ?)";
            strSQLQuery += "     AND (s.sell_date <= ?)";
            strSQLQuery += " ) as sell_prod_length, ";
            strSQLQuery += " (";
            strSQLQuery += "     SELECT SUM(rimg.prod_length) as prod_length ";
            strSQLQuery += "     FROM";
            strSQLQuery += "     rel_inventory_manufacture_group rimg";
            strSQLQuery += "     INNER JOIN inventory i ON (rimg.inventory_id=i.id)";
            strSQLQuery += "     WHERE (rimg.manufacture_group_id = ?)";
            // Every confirmed inventory is summed, not only the current one.
            strSQLQuery += "     AND (i.confirmed = 1)";
            strSQLQuery += " ) as inventory_prod_length";
            strSQLQuery += " FROM";
            strSQLQuery += " rel_purchase_manufacture_group rpmg";
            strSQLQuery += " INNER JOIN purchase p ON (rpmg.purchase_id=p.id)";
            strSQLQuery += " WHERE (rpmg.manufacture_group_id = ?)";
            // The lower bound is strict and the upper bound inclusive: with inventory date D, a
            // purchase on D is left out and one on dtDate is counted. The sales subquery uses the
            // same bounds.
            strSQLQuery += " AND (p.purchase_date > ?)";
            strSQLQuery += " AND (p.purchase_date <= ?)";
            DataObjectRow objTable = null;
            try
            {
                // The ? markers are positional and follow text order: sales subquery (group,
                // inventory date, dtDate), inventory subquery (group), outer query (group,
                // inventory date, dtDate). Reordering the SQL means reordering these arguments.
                objTable = DataObjectRow.SelectSingle(strSQLQuery.ToString(), lngManufactureGroupID, currentInventoryDate, dtDate, lngManufactureGroupID, lngManufactureGroupID, currentInventoryDate, dtDate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objTable;
        }

    }
    #endregion

	#region Inventory
	/// <summary>
	/// Summary description for Inventory
	/// </summary>
	[DataObject]
	public class Inventory : PsicoDataObject
    {


        public Inventory() 
            : base ("INVENTORY") {}
        /// <summary>
        /// Loads the row with the given id by formatting it into the query text.
        /// </summary>
        public Inventory(long lngID) : this()
        {
            string strSQL = string.Format("SELECT * FROM inventory WHERE id={0}", lngID);
            this.SelectInternal(strSQL);
        }

		#region Properties
		public long Id {
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}
		/// <summary>
		/// A DBNull date comes back as DateTime.MinValue, the same value GetCurrentInventoryDate
		/// uses to mean no confirmed inventory.
		/// </summary>
		public DateTime InventoryDate {
			get {
                if (this["INVENTORY_DATE"] == DBNull.Value) return DateTime.MinValue;
                return Convert.ToDateTime(this["INVENTORY_DATE"]); 
            }
			set { this["INVENTORY_DATE"] = value; }
		}
		
		/// <summary>
		/// The stored flag is read through Convert.ToInt16; the queries in this class treat 1 as
		/// confirmed and 0 as open.
		/// </summary>
		public int Confirmed {
			get { return Convert.ToInt16(this["CONFIRMED"]); }
			set { this["CONFIRMED"] = value; }
		}

		#endregion

        /// <summary>
        /// The event is static, so a handler hears confirmations of every Inventory instance and
        /// stays subscribed until removed. The confirmed inventory arrives both as sender and
        /// inside the args.
        /// </summary>
        public delegate void ConfirmInventoryHandler(object sender, ConfirmInventoryArgs e);
        public static event ConfirmInventoryHandler OnConfirmInventory;


        private static void ConfirmAll(Inventory inventory)
        {
            // With no WHERE clause every inventory row is marked confirmed, so
            // SelectInventoryOpened finds none afterwards. The event is raised only after the
            // update returns, and not at all if it throws.
            DataObjectRow.ExecuteNonQuery("UPDATE INVENTORY SET CONFIRMED = 1");
            if (OnConfirmInventory != null) {
                OnConfirmInventory(inventory, new ConfirmInventoryArgs(inventory));
            }
        }

        /// <summary>
        /// Chama a rotina de confirm
        /// </summary>
        /// <param name="confirmDate"></param>
        public void Confirm(DateTime confirmDate)
        {
            // The new date is saved before ConfirmAll, so handlers and later readers see it. Since
            // every row is then confirmed, GetCurrentInventoryDate reads the date of the
            // highest-id row.
            InventoryDate = confirmDate;
            Update();
            ConfirmAll(this);
        }

        /// <summary>
        /// Seleciona os inventários
        /// </summary>
        /// <param name="strFind"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            // Filters inventories on inventory_date only; both logic arguments are passed
            // unchanged to SQLFormat.SuperLike.
            StringBuilder objSQL = new StringBuilder();
            string[] findFields = new string[] { "inventory_date" };
            objSQL.Append(" SELECT ");
            objSQL.Append(" *");
            objSQL.Append(" FROM ");
            objSQL.Append(" Inventory");
            objSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(findFields, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));

            return DataObjectRow.DataSource(objSQL.ToString());
        }

        /// <summary>
        /// Counts this inventory's item links through inner joins to group, product and inventory,
        /// so a link whose group or product row is missing is not counted. The query runs again on
        /// every read.
        /// </summary>
        public bool HasItems
        {
            get
            {
                StringBuilder objSQL = new StringBuilder();
                objSQL.Append(" SELECT ");
                objSQL.Append(" count(rimg.id)");
                objSQL.Append(" FROM ");
                objSQL.Append(" rel_inventory_manufacture_group rimg");
                objSQL.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
                objSQL.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
                objSQL.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
                objSQL.Append(" WHERE rimg.inventory_id = ").Append(this.Id);
                Int32 lngCount = Convert.ToInt32(DataObjectRow.ExecuteScalar(objSQL.ToString()));
                return lngCount > 0;
            }
        }

        /// <summary>
        /// lngLastId is the inventory whose items are counted. Only items whose product name
        /// matches strFind are kept, and DataObjectUtils.CalculatePagesCount turns that count and
        /// rowsPerPage into a page count.
        /// </summary>
        public static Int32 GetPagesCount(Int32 rowsPerPage, string strFind, long lngLastId)
        {
            StringBuilder objSQL = new StringBuilder();
            string[] findFields = new string[] { "p.Name" };
            objSQL.Append(" SELECT ");
            objSQL.Append(" count(rimg.id)");
            objSQL.Append(" FROM ");
            objSQL.Append(" rel_inventory_manufacture_group rimg");
            objSQL.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            objSQL.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            objSQL.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            objSQL.Append(" WHERE rimg.inventory_id = ").Append(lngLastId).Append(" AND ").Append(SQLFormat.SuperLike(findFields, strFind, SQLFormat.EnumSQLLogic.AND,SQLFormat.EnumSQLLogic.OR));
            Int32 rowsCount = Convert.ToInt32(DataObjectRow.ExecuteScalar(objSQL.ToString()));
            int pages = (int)DataObjectUtils.CalculatePagesCount(rowsCount, rowsPerPage);
            return pages;
        }


        /// <summary>
        /// Re-reads the current database row for the id held in an older row, sent as a parameter.
        /// Rows[0] throws if that id no longer exists.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSQL = "SELECT * FROM Inventory WHERE id=?";
            DataSet objDataSet = DataObjectRow.DataSource(strSQL, objOldDataRow["id"]);
            return objDataSet.Tables[0].Rows[0];
        }

        #region SELECTS

        public static Int32 GetCount()
        {
            Inventory objDataObject = new Inventory();
            // A throwaway instance exists only to reach InternalExecuteScalar.
            object objResult = objDataObject.InternalExecuteScalar("SELECT COUNT(ID) FROM Inventory");
            return Convert.ToInt32(objResult);
        }

        public static Int32 GetCount(string strField, string strFindExpression)
        {
            StringBuilder objSQLFormat = new StringBuilder();
			objSQLFormat.Append("SELECT COUNT(ID) FROM Inventory WHERE ");
            // Only rows where strField matches strFindExpression, as built by SQLFormat.SuperLike,
            // are counted.
            objSQLFormat.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.OR));

            Inventory objDataObject = new Inventory();
            object objResult = objDataObject.InternalExecuteScalar(objSQLFormat.ToString());
            return Convert.ToInt32(objResult);
        }

		/// <summary>
		/// The limit and offset fragments from SQLFormat are placed right after SELECT and ahead of
		/// "* FROM", so the paging clause sits before the column list.
		/// </summary>
		public static List<Inventory> SelectLimited(Int32 offset, Int32 limit) {
			StringBuilder objSQLFormat = new StringBuilder();
			objSQLFormat.Append("SELECT ");
			objSQLFormat.Append(SQLFormat.Limit(limit));
			objSQLFormat.Append(SQLFormat.OffSet(offset));
			objSQLFormat.Append("* FROM Inventory");
            return new Inventory().SelectInternal(new List<Inventory>(), objSQLFormat.ToString()) as List<Inventory>;
		}

        /// <summary>
        /// Same paging layout as SelectLimited, plus a SuperLike condition on a single field.
        /// </summary>
        public static List<Inventory> SelectWhere(string strField, string strFindExpression, Int32 offset, Int32 limit)
        {
            StringBuilder objSQLFormat = new StringBuilder();
			objSQLFormat.Append("SELECT ");
            objSQLFormat.Append(" ").Append(SQLFormat.Limit(limit));
            objSQLFormat.Append(SQLFormat.OffSet(offset));
			objSQLFormat.Append("* FROM Inventory WHERE ");
            objSQLFormat.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.OR));
            return new Inventory().SelectInternal(new List<Inventory>(), objSQLFormat.ToString()) as List<Inventory>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Inventory> SelectAll() {
            return new Inventory().SelectInternal(new List<Inventory>(), "select * from Inventory") as List<Inventory>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Inventory> SelectAll(long lngID) {
            // Because id is the primary key, the list holds at most one inventory.
            return new Inventory().SelectInternal(new List<Inventory>(), "select * from Inventory where id=" + lngID.ToString()) as List<Inventory>;
		}

        /// <summary>
        /// True when an unconfirmed inventory row exists, as signalled by a positive id from
        /// SelectInventoryOpened.
        /// </summary>
        public static bool HasOpenInventory() {
            return (SelectInventoryOpened() > 0);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static long SelectInventoryConfirmed() {
            StringBuilder objSQLFormat = new StringBuilder();
            objSQLFormat.Append("SELECT MAX(ID) FROM INVENTORY WHERE CONFIRMED = 1");
            object strInventoryId = new Inventory().InternalExecuteScalar(objSQLFormat.ToString());
            if (strInventoryId == DBNull.Value) return -1;
            return Convert.ToInt64(strInventoryId);
        }

        /// <summary>
        /// The greater-than-zero test screens out the -1 for none confirmed. DateTime.MinValue is
        /// returned in that case or when the chosen row has no date.
        /// </summary>
        public static DateTime GetCurrentInventoryDate() {
            long lngCurrentInventoryId = Inventory.SelectInventoryConfirmed();
            if (lngCurrentInventoryId > 0)
            {
                Inventory objInventory = new Inventory(lngCurrentInventoryId);
                return objInventory.InventoryDate;
            }
            return DateTime.MinValue;            
        }

        /// <summary>
        /// True only for a date strictly after the current inventory date. With inventory date D, D
        /// itself returns false and any later moment returns true; with no confirmed inventory, any
        /// date above MinValue passes.
        /// </summary>
        public static bool CanUpdateStore(DateTime dtCurrentDate)
        {
            DateTime dtInventory = GetCurrentInventoryDate();
            if (dtCurrentDate <= dtInventory)
            {
                return false;
            }
            return true;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static long SelectInventoryOpened() {
            StringBuilder objSQLFormat = new StringBuilder();
            objSQLFormat.Append("SELECT ID FROM INVENTORY WHERE CONFIRMED = 0");
            object strInventoryId = new Inventory().InternalExecuteScalar(objSQLFormat.ToString());
            if (strInventoryId == null ) return 0;
            return Convert.ToInt64(strInventoryId);
        }

        /// <summary>
        /// Loads only inventory_date and id of the highest-id confirmed inventory, so only Id and
        /// InventoryDate are filled on the returned object.
        /// </summary>
        public static Inventory SelectInventoryDetails() {
            StringBuilder objSQLFormat = new StringBuilder();
            objSQLFormat.Append(" SELECT ");
            objSQLFormat.Append(" i1.inventory_date, i1.id ");
            objSQLFormat.Append(" FROM inventory i1 ");
            objSQLFormat.Append(" WHERE i1.id = ");
            objSQLFormat.Append(" ( SELECT MAX(i2.id) FROM inventory i2 WHERE i2.confirmed = 1 )");
            Inventory objInventory = new Inventory();
            objInventory.SelectInternal(objSQLFormat.ToString());
            return objInventory;
        }
                
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DateTime SelectInventoryDate()
        {
            StringBuilder objSQLFormat = new StringBuilder();
            objSQLFormat.Append("SELECT INVENTORY_DATE FROM inventory WHERE confirmed = 1 ORDER BY  INVENTORY_DATE ASC");
            object dtInventoryDate = new Inventory().InternalExecuteScalar(objSQLFormat.ToString());
            if (dtInventoryDate == DBNull.Value) return DateTime.MinValue;
            return Convert.ToDateTime(dtInventoryDate);
        }

		#endregion

		#region INSERT, UPDATE, DELETE
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static Inventory Insert(Inventory i) {
			return (Inventory) i.Insert();
		}

		#region Class events

		/// <summary>
		/// Carries the inventory being confirmed to OnConfirmInventory handlers. The constructor
		/// throws ArgumentNullException on null, so CurrentInventory is never null.
		/// </summary>
		public class ConfirmInventoryArgs : EventArgs
		{
			private Inventory mobjInventory;

			public Inventory CurrentInventory
			{
				get { return mobjInventory; }
			}

			public ConfirmInventoryArgs(Inventory currentInventory)
			{
				if (currentInventory == null)
					throw new ArgumentNullException("currentInventory");
					
				mobjInventory = currentInventory;
			}
		}
		#endregion Class events

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static Inventory Update(Inventory i) {
			return (Inventory) i.Update();
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Inventory i) {
			i.Delete();
		}
		#endregion

		#region CreateNew
		/// <summary>
		/// Cria um objeto da classe em questão.
		/// Todo método como esse deve conter apenas este linha de código dentro
		/// Este método existe por causa da classe abstrata DataObject
		/// </summary>
		/// <returns></returns>
		public override DataObject CreateNew()
		{
			return new Inventory();
		}
		#endregion CreateNew

		#region ReadOnlyFields
		/// <summary>
		/// Passes id to the base class both as the only read-only field and as the only primary key
		/// field.
		/// </summary>
		protected override string[] ReadOnlyFields {
            get {
                return new string[] {"id"};
            }
		}
		#endregion ReadOnlyFields

		#region Métodos de Busca
		protected override string[] PrimaryKeyFields {
			get {
				return new string[] { "id" };
			}
		}
		#endregion Métodos de Busca

        /// <summary>
        /// Returns the inventory row as a DataObjectRow rather than filling an Inventory instance,
        /// with the id formatted into the query text.
        /// </summary>
        public static DataObjectRow Select(long lngInventoryId)
        {
            StringBuilder objSQL = new StringBuilder();
            objSQL.Append(" SELECT ");
            objSQL.Append(" *");
            objSQL.Append(" FROM ");
            objSQL.Append(" Inventory ");
            objSQL.Append(" WHERE id = ").Append(lngInventoryId);

            DataObjectRow objResult = null;
            try
            {
                objResult = DataObjectRow.SelectSingle(objSQL.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objResult;
        }
    }
	#endregion
}
