/*
 * Maps one row of the purchase table onto a data object whose columns are read and written through
 * the base class indexer. It also provides static queries that return purchase lists or DataSets
 * for search grids and monthly reports. Instance members cover loading, inserting, updating and
 * deleting a single row. The static Select methods build SQL text, bind positional "?" parameters
 * in the order they appear, and pass both to DataObjectRow. Most report methods filter on the
 * month and year of paymant_date plus a fixed status value, sum the returned rows in C#, and
 * append a synthetic "Total" row.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib;
namespace SoftwareERP.Lib.DataObjects
{
    /// <summary>
    /// Purchase record bound to the "PURCHASE" table. Each property reads or writes one column
    /// through the base indexer. The DataObject and DataObjectMethod attributes let designer-driven
    /// data sources find the static Select, Insert, Update and Delete methods.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Purchase : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
    {
        /// <summary>
        /// Passes the table name to the base class. Every other constructor and factory here chains
        /// through this one, so the table name is set before any query runs.
        /// </summary>
        public Purchase()
            : base("PURCHASE")
        {

        }

        /// <summary>
        /// Loads one purchase by primary key. The call to this() runs first, so the base class
        /// already knows its table when SelectInternal fills the columns from the matching row.
        /// </summary>
        public Purchase(long lngID)
            : this()
        {
            // The id is bound to the single "?" placeholder and is not concatenated into the SQL
            // text.
            SelectInternal("SELECT * FROM purchase WHERE id = ?", lngID);
        }

        #region Properties

        /// <summary>
        /// The ID column has no DBNull check, so reading it before a row has been loaded or
        /// assigned lets Convert.ToInt64 throw on a null value.
        /// </summary>
        public long ID
        {
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }
        /// <summary>
        /// Like ID, this getter has no DBNull fallback, so it needs a non-null old_purchase_id
        /// column.
        /// </summary>
        public long OldPurchaseID
        {
            get { return Convert.ToInt64(base["OLD_PURCHASE_ID"]); }
            set { base["OLD_PURCHASE_ID"] = value; }
        }
        /// <summary>
        /// A null COMPANY_ID reads as 0, so callers cannot tell "no company" apart from an id of 0.
        /// </summary>
        public long CompanyID
        {
            get { if (base["COMPANY_ID"] == DBNull.Value) return 0; else return Convert.ToInt64(base["COMPANY_ID"]); }
            set { base["COMPANY_ID"] = value; }
        }
        /// <summary>
        /// No DBNull check: converting a null purchase_date throws.
        /// </summary>
        public DateTime PurchaseDate
        {
            get { return Convert.ToDateTime(base["purchase_date"]); }
            set { base["purchase_date"] = value; }
        }
        /// <summary>
        /// A null customer_id reads as 0. SelectByFindWithoutCustomer treats both null and values
        /// up to 0 as "no customer", which is consistent with this.
        /// </summary>
        public long CustomerID
        {
            get { if (base["customer_id"] == DBNull.Value) return 0; else return Convert.ToInt64(base["customer_id"]); }
            set { base["customer_id"] = value; }
        }
        /// <summary>
        /// DateTime.MinValue stands in for a null column in both directions. A null column reads as
        /// MinValue, and assigning MinValue stores DBNull, so the value round-trips without writing
        /// a real MinValue into the database.
        /// </summary>
        public DateTime PaymantDate
        {
            get { if (base["paymant_date"] == DBNull.Value) return DateTime.MinValue; else return Convert.ToDateTime(base["paymant_date"]); }
            set
            {
                // Catches the sentinel before it reaches the column, so the database column stays
                // null rather than holding the earliest date.
                if (value == DateTime.MinValue)
                {
                    base["paymant_date"] = DBNull.Value;
                }
                else
                {
                    base["paymant_date"] = value;
                }
            }
        }
        /// <summary>
        /// A null total_value reads as 0. The report queries subtract discount from this column in
        /// SQL.
        /// </summary>
        public decimal TotalValue
        {
            get { if (base["total_value"] == DBNull.Value) return 0; else return Convert.ToDecimal(base["total_value"]); }
            set { base["total_value"] = value; }
        }
        /// <summary>
        /// Unlike TotalValue, discount has no DBNull fallback, so a null discount column makes this
        /// getter throw.
        /// </summary>
        public decimal Discount
        {
            get { return Convert.ToDecimal(base["discount"]); }
            set { base["discount"] = value; }
        }
        /// <summary>
        /// A null paymant_type_id reads as 0. SelectIncompletePurchases looks for rows where this
        /// column is null, and SelectPurchasesWaitingPaymant matches it against a given type id.
        /// </summary>
        public int PaymantTypeID
        {
            get { if (base["paymant_type_id"] == DBNull.Value) return 0; else return Convert.ToInt16(base["paymant_type_id"]); }
            set { base["paymant_type_id"] = value; }
        }
        /// <summary>
        /// A null status reads as 0. The status filters in the Select methods compare against this
        /// same column.
        /// </summary>
        public int Status
        {
            get { if (base["status"] == DBNull.Value) return 0; else return Convert.ToInt16(base["status"]); }
            set { base["status"] = value; }
        }
        /// <summary>
        /// A null vendor_id reads as 0. The vendor reports treat vendor_id = 0 as a purchase with
        /// no direct vendor.
        /// </summary>
        public long VendorID
        {
            get { if (base["vendor_id"] == DBNull.Value) return 0; else return Convert.ToInt64(base["vendor_id"]); }
            set { base["vendor_id"] = value; }
        }
        /// <summary>
        /// A null flag reads as false. SelectIncompletePurchases matches false or null in SQL, so
        /// both states count as "not yet notified".
        /// </summary>
        public bool NotifiedIncompletePurchase
        {
            get { if (base["notified_incomplete_purchase"] == DBNull.Value) return false; else return Convert.ToBoolean(base["notified_incomplete_purchase"]); }
            set { base["notified_incomplete_purchase"] = value; }
        }
        /// <summary>
        /// Same null-as-false handling as NotifiedIncompletePurchase. SelectPurchasesWaitingPaymant
        /// selects rows where this is false or null.
        /// </summary>
        public bool NotifiedWatingPaymant
        {
            get { if (base["notified_waiting_paymant"] == DBNull.Value) return false; else return Convert.ToBoolean(base["notified_waiting_paymant"]); }
            set { base["notified_waiting_paymant"] = value; }
        }
        /// <summary>
        /// Convert.ToString turns DBNull into an empty string, so a null start_email reads as "".
        /// </summary>
        public string StartEmail
        {
            get { return Convert.ToString(base["start_email"]); }
            set { base["start_email"] = value; }
        }

        /// <summary>
        /// Holds semicolon-separated keys. A null column reads as an empty string through
        /// Convert.ToString, and CancelPurchasesSameGroupKey relies on that to skip purchases that
        /// have no group key.
        /// </summary>
        public string GroupKey
        {
            get { return Convert.ToString(base["group_key"]); }
            set { base["group_key"] = value; }
        }

        /// <summary>
        /// Factory the base class can call when it needs a fresh Purchase, for example to fill a
        /// list with one instance per row.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Purchase();
        }

        #endregion Properties

        #region Override Methods
        /// <summary>
        /// Names ID as the column the base class must not write back.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "ID" }; }
        }
        /// <summary>
        /// ID is the only key column, so row identity for update and delete depends on ID alone.
        /// </summary>
        protected override  string[] PrimaryKeyFields
        {
            get { return new string[] { "ID" }; }
        }
        #endregion

        #region Select

        /// <summary>
        /// Returns every purchase row, unfiltered, as a DataSet rather than as typed objects.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectAll()
        {
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource("select * from purchase");
            return ds;
        }

        /// <summary>
        /// Returns a list instead of a single object so a list-bound data source can use it. The
        /// result holds at most as many rows as share this id.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Purchase> SelectByID(long lngID)
        {
            string strSql = "select * from purchase where id=?";
            return new Purchase().SelectInternal(new List<Purchase>(), strSql, lngID) as List<Purchase>;
        }
        /// <summary>
        /// Calls the full overload with status -1 and blnHideCanceled false, which adds neither
        /// status condition, so all of the customer's purchases come back newest first.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Purchase> SelectByCustomerID(long lngCustomerID)
        {
            return SelectByCustomerID(lngCustomerID, -1, false);
        }
        /// <summary>
        /// Only the customer id is bound as a parameter. Status values are formatted into the SQL
        /// text. For example, intStatus 1 with blnHideCanceled true gives "customer_id=? AND
        /// p.status=1 AND p.status &lt;&gt; (CANCELADO value)".
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Purchase> SelectByCustomerID(long lngCustomerID, int intStatus, bool blnHideCanceled)
        {
            string strSql = @" SELECT * 
                               FROM purchase p
                               WHERE p.customer_id=? ";
            // Any negative intStatus means "any status", which is why the short overload passes
            // -1.
            if (intStatus >= 0)
            {
                strSql += string.Format("   AND p.status={0}", intStatus);
            }
            if (blnHideCanceled)
            {
                // GetHashCode on an enum value returns its underlying integer, so this compares
                // status against the numeric value of CANCELADO.
                strSql += string.Format("   AND p.status <> {0}", Constants.EnumPurchaseStatus.CANCELADO.GetHashCode());
            }
            // Highest id first, so the most recently inserted purchases lead the list.
            strSql += @"  ORDER BY p.id DESC";


            // SelectInternal fills the supplied empty list. The "as" cast gives null if it returns
            // anything other than a List<Purchase>.
            return new Purchase().SelectInternal(new List<Purchase>(), 
                                                 strSql, 
                                                 lngCustomerID) as List<Purchase>;
        }
        /// <summary>
        /// Accepts an untyped key, such as a value handed over by a data source, and converts it to
        /// long before the id lookup. Convert.ToInt64 throws if the object cannot be converted.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Purchase> SelectByObject(object objPurchase)
        {
            string strSql = "select * from purchase where id=?";
            return new Purchase().SelectInternal(new List<Purchase>(), strSql, Convert.ToInt64(objPurchase)) as List<Purchase>;
        }

        /// <summary>
        /// Joins purchase to customer with an inner join, so purchases without a matching customer
        /// are never returned. The left join to paymant_type adds the deadline column without
        /// dropping purchases that have no payment type.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFind(string strFindExpression, int intStatus, bool blnHideCanceled)
        {
            // These columns are handed to SQLFormat.SuperLike together with the search text and
            // the OR/AND logic values, and the condition it returns becomes the start of the WHERE
            // clause.
            string[] strFields = { "c.id", "p.id", "c.name", "c.document", "c.email", "c.state", "c.city", "c.telephone", "p.purchase_date" };
            string strSql = @" select p.*, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState, pt.deadline
                               from purchase p inner join customer c on(c.id = p.customer_id) 
                                               left join paymant_type pt on (pt.id=p.paymant_type_id)
                               where " + SQLFormat.SuperLike(strFields, strFindExpression,
                                                             SQLFormat.EnumSQLLogic.OR_CLAUSE,
                                                             SQLFormat.EnumSQLLogic.AND_CLAUSE);
            // The status filters are appended after the search condition with AND, using the same
            // -1 and CANCELADO rules as SelectByCustomerID.
            if (intStatus >= 0)
            {
                strSql += string.Format("   AND p.status={0}", intStatus);
            }
            if (blnHideCanceled)
            {
                strSql += string.Format("   AND p.status<>{0}", Constants.EnumPurchaseStatus.CANCELADO.GetHashCode());
            }
            strSql += " order by p.id desc ";

            return Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql);
        }

        /// <summary>
        /// Vendor-restricted variant. It has no paymant_type join, so unlike the other overload its
        /// result has no deadline column.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFind(string strFindExpression, int intStatus, bool blnHideCanceled, long lngVendorID)
        {
            string[] strFields = { "c.id", "p.id", "c.name", "c.document", "c.email", "c.state", "c.city", "c.telephone", "p.purchase_date" };
            string strSql = @" select p.*, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState
                               from purchase p inner join customer c on(c.id = p.customer_id) 
                               where " + SQLFormat.SuperLike(strFields, strFindExpression,
                                                             SQLFormat.EnumSQLLogic.OR_CLAUSE,
                                                             SQLFormat.EnumSQLLogic.AND_CLAUSE);
            if (intStatus >= 0)
            {
                strSql += string.Format("   AND p.status={0}", intStatus);
            }
            if (blnHideCanceled)
            {
                strSql += string.Format("   AND p.status<>{0}", Constants.EnumPurchaseStatus.CANCELADO.GetHashCode());
            }
            // The vendor condition follows the status conditions, but lngVendorID is still the
            // only "?" in the text, so it binds to this placeholder.
            strSql += " AND p.vendor_id = ?";
            strSql += " order by p.id desc ";

            return Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, lngVendorID);
        }
              

    /// <summary>
    /// Searches purchases that have no customer, meaning customer_id is null or not positive.
    /// Because no customer columns exist for these rows, only purchase id, start_email and
    /// purchase_date are searched.
    /// </summary>
    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFindWithoutCustomer(string strFindExpression, int intStatus, bool blnHideCanceled)
        {
            string[] strFields = { "p.id", "p.start_email", "p.purchase_date" };
            // start_email is also exposed under the alias "email" so a grid can show it where
            // customer searches show the customer's email.
            string strSql = @" select p.*,p.Start_Email as email,pt.deadline
                               from purchase p  left join paymant_type pt on (pt.id=p.paymant_type_id)
                               where (p.customer_id<=0 or p.customer_id is null ) and " +
                                                     SQLFormat.SuperLike(strFields, strFindExpression,
                                                                         SQLFormat.EnumSQLLogic.OR_CLAUSE,
                                                                         SQLFormat.EnumSQLLogic.AND_CLAUSE);
            if (intStatus >= 0)
            {
                strSql += string.Format("   AND p.status={0}", intStatus);
            }
            if (blnHideCanceled)
            {
                strSql += string.Format("   AND p.status<>{0}", Constants.EnumPurchaseStatus.CANCELADO.GetHashCode());
            }
            strSql += " order by p.id desc ";

            return Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql);
        }

        /// <summary>
        /// Search with no status filter and canceled purchases included, delegating to the
        /// three-argument overload.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFind(string strFindExpression)
        {
            return SelectByFind(strFindExpression, -1, false);
        }

        /// <summary>
        /// Monthly report of purchases for one company, or for all companies when lngCompanyID is
        /// -1. Rows are matched by the month and year of paymant_date and a fixed status, ordered
        /// by payment date, and followed by a "Total" row.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByCompany(long lngCompanyID, int intMonth, int intYear)
        {
            // The inner join to company drops purchases without a company. The left join keeps
            // purchases without a customer, whose customer columns are null. "total" is computed
            // per row as total_value minus discount.
            string strSql = "select cust.name as customer_name, cust.city as customer_city, cust.state as customer_state, p.*,p.total_value-p.discount as total, c.name as company_name from purchase p inner join company c on(c.id = p.company_id) left join customer cust on(p.customer_id = cust.id)";
            strSql += " where ";
            // -1 means all companies, so no company condition is added and the WHERE clause starts
            // directly with the date filter.
            if (lngCompanyID != -1)
            {
                strSql += " p.company_id = " + lngCompanyID + " and ";
            }
            strSql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=? order by p.paymant_date";
            // Arguments bind in placeholder order: month, year, then the status value 2.
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            Decimal sumTotalvalue = 0;
            Decimal sumTotalDiscount = 0;
            Decimal sumTotal = 0;
            // Sums the three money columns over the returned rows. For example, rows with (100,
            // 10, 90) and (50, 0, 50) give totals of 150, 10 and 140.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                sumTotalvalue = sumTotalvalue + Convert.ToDecimal(dr["total_value"]);
                sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["discount"]);
                sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
            }
            // The summary row is added to the same table after the loop, so it is not counted in
            // its own sums. Its other columns stay null.
            System.Data.DataRow drNew = ds.Tables[0].NewRow();
            drNew["customer_name"] = "Total";
            drNew["total_value"] = sumTotalvalue;
            drNew["discount"] = sumTotalDiscount;
            drNew["total"] = sumTotal;
            ds.Tables[0].Rows.Add(drNew);  
            return ds;
        }
        /// <summary>
        /// Commission report for purchases that carry a direct vendor. Each row's kickback is the
        /// net value times the vendor's Kickback_Directly percentage; for example, a net of 1000 at
        /// 5 gives 50. The left join to vendor keeps purchases whose vendor row is missing, and
        /// their kickback comes back null.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByVendorDirectly(long lngVendorID, int intMonth, int intYear)
        {
            string strSql = @"select v.name as vendor_name, 
                                cust.name as customer_name, cust.city as customer_city, 
                                cust.state as customer_state, p.*,p.total_value-p.discount as total,
                                c.name as company_name,
                                ((p.total_value-p.discount)*(v.Kickback_Directly/100)) as Kickback 
                             from purchase p inner join company c on(c.id = p.company_id) left join customer cust on(p.customer_id = cust.id) left join vendor v on(p.vendor_id = v.id)";
                               

            strSql += " where ";
            // -1 selects every purchase that has a direct vendor (vendor_id <> 0). Any other value
            // restricts the report to that vendor.
            if (lngVendorID == -1)
            {
                strSql += " p.vendor_id <> 0 and ";
            }
            else
            {
                strSql += " p.vendor_id = " + lngVendorID + " and ";
            }
            strSql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=? order by p.purchase_date desc";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            Decimal sumTotalvalue = 0;
            Decimal sumTotalDiscount = 0;
            Decimal sumTotal = 0;
            Decimal sumKickback = 0;
            // Adds up value, discount, net and kickback over all rows for the "Total" row appended
            // below.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                sumTotalvalue = sumTotalvalue + Convert.ToDecimal(dr["total_value"]);
                sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["discount"]);
                sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
                sumKickback = sumKickback + Convert.ToDecimal(dr["Kickback"]);
            }
            System.Data.DataRow drNew = ds.Tables[0].NewRow();
            drNew["customer_name"] = "Total";
            drNew["total_value"] = sumTotalvalue;
            drNew["discount"] = sumTotalDiscount;
            drNew["total"] = sumTotal;
            // DataRow column lookup ignores case, so "kickback" here addresses the column aliased
            // "Kickback" in the SQL.
            drNew["kickback"] = sumKickback;
            ds.Tables[0].Rows.Add(drNew);  
            return ds;
        }

        /// <summary>
        /// Commission report for purchases with no direct vendor (vendor_id = 0), credited to the
        /// vendor linked to the purchase's customer at the Kickback_indirect percentage. All joins
        /// are inner joins, so a purchase appears only if its customer and that customer's vendor
        /// both exist.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByVendorIndirect(long lngVendorID, int intMonth, int intYear)
        {
            string strSql = @"select v.name as vendor_name, 
                                    cust.name as customer_name, 
                                    cust.city as customer_city, 
                                    cust.state as customer_state, 
                                    p.*,p.total_value-p.discount as total, 
                                    ((p.total_value-p.discount)*(v.kickback_indirect/100)) as kickback,
                                    c.name as company_name 
                              from purchase p inner join company c on(c.id = p.company_id) 
                                    inner join customer cust on(p.customer_id = cust.id) 
                                    inner join vendor v on(cust.vendor_id = v.id)";
            // Restricting to vendor_id = 0 keeps each purchase out of this indirect report
            // whenever it would already appear in the direct report.
            strSql += " where p.vendor_id = 0 and ";
            // -1 selects every customer that has a vendor (cust.vendor_id > 0). Any other value
            // restricts the report to customers of that vendor.
            if (lngVendorID == -1)
            {
                strSql += " cust.vendor_id > 0 and ";
            }
            else
            {
                strSql += " cust.vendor_id = " + lngVendorID + " and ";
            }
            strSql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=? order by p.purchase_date desc";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            Decimal sumTotalvalue = 0;
            Decimal sumTotalDiscount = 0;
            Decimal sumTotal = 0;
            Decimal sumKickback = 0;
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                sumTotalvalue = sumTotalvalue + Convert.ToDecimal(dr["total_value"]);
                sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["discount"]);
                sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
                sumKickback = sumKickback + Convert.ToDecimal(dr["Kickback"]);
            }
            System.Data.DataRow drNew = ds.Tables[0].NewRow();
            drNew["customer_name"] = "Total";
            drNew["total_value"] = sumTotalvalue;
            drNew["discount"] = sumTotalDiscount;
            drNew["total"] = sumTotal;
            drNew["kickback"] = sumKickback;
            ds.Tables[0].Rows.Add(drNew);  
            return ds;
        }

        /// <summary>
        /// Per-company totals for a month, with two text columns added: average_daily and forecast.
        /// The "Total" row is appended only when all companies are requested.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalValue(long lngCompanyID, int intMonth, int intYear)
        {
            string strSql = "select c.name as company_name, SUM(p.total_value) as total_value, SUM(discount) as total_discount, (SUM(p.total_value)-SUM(discount)) as total";
            strSql += " from purchase p left join company c on c.id = p.company_id";
            strSql += " where";
            if (lngCompanyID != -1)
            {
                strSql += " p.company_id = " + lngCompanyID + " and ";
            }
            strSql += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            strSql += " group by (c.name)";
            strSql += " order by (c.name)";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            // Added without a type, so both new columns hold strings. The loop stores formatted
            // numbers in them and parses them back with Convert.ToDecimal.
            ds.Tables[0].Columns.Add("average_daily");
            ds.Tables[0].Columns.Add("forecast");

            Decimal sumTotalValue = 0;
            Decimal sumTotalDiscount = 0;
            Decimal sumTotal = 0;
            Decimal sumAverageDaily = 0;
            Decimal sumForecast = 0;

            // DaysInMonth throws ArgumentOutOfRangeException when intMonth is outside 1 to 12, so
            // callers must pass a valid month.
            int days = System.DateTime.DaysInMonth(intYear, intMonth);
            int daysToCalculate = days;
            //Para nao fazer media pelo total de dias no futuro, 
            //Ex.: restam 25 dias no mês e estamos em 09/10/2010, entao sera feita a 
            //media pelo numero da dia do mes atual, ex.: 9.
            if (System.DateTime.Now.Month == intMonth)
            {
                if (System.DateTime.Now.Year == intYear)
                {
                    daysToCalculate = System.DateTime.Now.Day;
                }
            }


            // Worked example for a 31-day month when today is day 9 of that month: a company total
            // of 900 gives average_daily 900/9 = 100.00 and forecast 100.00 × 31 = 3,100.00. For a
            // past or future month the divisor is the full 31.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                sumTotalValue = sumTotalValue + Convert.ToDecimal(dr["total_value"]);
                sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["total_discount"]);
                sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
                // The average is formatted with "n" (two decimals, group separators) before
                // storing. The forecast is then computed from this rounded text, not from the
                // exact quotient.
                dr["average_daily"] = (Convert.ToDecimal(dr["total"]) / daysToCalculate).ToString("n");
                dr["forecast"] = (Convert.ToDecimal(dr["average_daily"]) * days).ToString("n");
                sumAverageDaily = sumAverageDaily + Convert.ToDecimal(dr["average_daily"]);
                sumForecast = sumForecast + Convert.ToDecimal(dr["forecast"]);
            }
            // With a single company there is only one grouped row, so it gets no separate total.
            if (lngCompanyID == -1)
            {   
                System.Data.DataRow dr = ds.Tables[0].NewRow();
                dr["company_name"] = "Total";
                dr["total_value"] = sumTotalValue;
                dr["total_discount"] = sumTotalDiscount;
                dr["total"] = sumTotal;
                dr["average_daily"] = sumAverageDaily;
                dr["forecast"] = sumForecast;
                ds.Tables[0].Rows.Add(dr);  
            }
            return ds;
        }
        /// <summary>
        /// Per-vendor totals of directly credited purchases for a month, including the summed
        /// kickback at each vendor's Kickback_Directly percentage. The inner join to vendor drops
        /// purchases whose vendor row is missing.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalValueVendorDirectly(long lngVendorID, int intMonth, int intYear)
        {
            string strSql = @"select v.name as vendor_name, 
                                SUM(p.total_value) as total_value, SUM(discount) as total_discount, 
                                (SUM(p.total_value)-SUM(discount)) as total,
                                SUM( (p.total_value-discount)*(v.Kickback_Directly/100) )  as Kickback ";
            strSql += " from purchase p inner join vendor v on v.id = p.vendor_id";
            strSql += " where";
            if (lngVendorID == -1)
            {
                strSql += " p.vendor_id <> 0 and ";
            }
            else
            {
                strSql += " p.vendor_id = " + lngVendorID + " and ";
            }
            strSql += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            strSql += " group by (v.name)";
            strSql += " order by (v.name)";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            // As in SelectTotalValue, the "Total" row is added only for the all-vendors request,
            // because a single vendor gives at most one grouped row.
            if (lngVendorID == -1)
            {
                Decimal sumTotalValue = 0;
                Decimal sumTotalDiscount = 0;
                Decimal sumTotal = 0;
                Decimal sumKickback = 0;
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    sumTotalValue = sumTotalValue + Convert.ToDecimal(dr["total_value"]);
                    sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["total_discount"]);
                    sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
                    sumKickback = sumKickback + Convert.ToDecimal(dr["Kickback"]);
                }
                System.Data.DataRow drn = ds.Tables[0].NewRow();
                drn["vendor_name"] = "Total";
                drn["total_value"] = sumTotalValue;
                drn["total_discount"] = sumTotalDiscount;
                drn["total"] = sumTotal;
                drn["kickback"] = sumKickback;
                ds.Tables[0].Rows.Add(drn);
            }
            return ds;
        }
        /// <summary>
        /// Per-vendor totals of indirectly credited purchases, meaning purchases with vendor_id = 0
        /// credited to the customer's vendor at the Kickback_indirect percentage.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalValueVendorIndirect(long lngVendorID, int intMonth, int intYear)
        {
            string strSql = @"select v.name as vendor_name, 
                                     SUM(p.total_value) as total_value, 
                                     SUM(discount) as total_discount, 
                                    (SUM(p.total_value)-SUM(discount)) as total,
                                     SUM( (p.total_value-discount)*(v.Kickback_indirect/100) ) as Kickback ";
            strSql += " from purchase p inner join customer cust on cust.id = p.customer_id";
            strSql += "                  inner join vendor v on v.id = cust.vendor_id";
            // The vendor_id = 0 condition keeps these sums apart from
            // SelectTotalValueVendorDirectly, so the same purchase is not credited to both.
            strSql += " where p.vendor_id = 0 and ";
            if (lngVendorID == -1)
            {
                strSql += " cust.vendor_id <> 0 and ";
            }
            else
            {
                strSql += " cust.vendor_id = " + lngVendorID + " and ";
            }
            strSql += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            strSql += " group by (v.name)";
            strSql += " order by (v.name)";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            // As above, the total row exists only when every vendor is listed.
            if (lngVendorID == -1)
            {
                Decimal sumTotalValue = 0;
                Decimal sumTotalDiscount = 0;
                Decimal sumTotal = 0;
                Decimal sumKickback = 0;
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    sumTotalValue = sumTotalValue + Convert.ToDecimal(dr["total_value"]);
                    sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["total_discount"]);
                    sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
                    sumKickback = sumKickback + Convert.ToDecimal(dr["Kickback"]);
                }
                System.Data.DataRow drn = ds.Tables[0].NewRow();
                drn["vendor_name"] = "Total";
                drn["total_value"] = sumTotalValue;
                drn["total_discount"] = sumTotalDiscount;
                drn["total"] = sumTotal;
                drn["kickback"] = sumKickback;
                ds.Tables[0].Rows.Add(drn);
            }
            
            return ds;
        }
        /// <summary>
        /// Combines direct and indirect commission per vendor. Each half is grouped by vendor, the
        /// two results are joined with a SQL UNION and ordered by vendor_id, and rows for the same
        /// vendor are then merged in C#. A "Total" row is always appended.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalValueVendor(long lngVendorID, int intMonth, int intYear)
        {
            string strSql = @"select v.name as vendor_name,v.id as vendor_id,  
                                SUM(p.total_value) as total_value, SUM(discount) as total_discount, 
                                (SUM(p.total_value)-SUM(discount)) as total ,
                                SUM((p.total_value-discount)*(v.Kickback_Directly))/100 as Kickback ";
            strSql += " from purchase p inner join vendor v on v.id = p.vendor_id ";
            strSql += " where";
            if (lngVendorID == -1)
            {
                strSql += " p.vendor_id <> 0 and ";
            }
            else
            {
                strSql += " p.vendor_id = " + lngVendorID + " and ";
            }
            strSql += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            strSql += " group by v.id,v.name";
            string strSql1 = "select v.name as vendor_name,v.id as vendor_id, \r\n                                     SUM(p.total_value) as total_value, \r\n                                     SUM(discount) as total_discount, \r\n                                    (SUM(p.total_value)-SUM(discount)) as total,\r\n                                    SUM( (p.total_value-discount)*(v.Kickback_indirect/100) ) as Kickback ";
            strSql1 += " from purchase p inner join customer cust on cust.id = p.customer_id";
            // A left join here means an indirect purchase whose customer's vendor row is missing
            // is still counted, with null vendor name and id.
            strSql1 += "                  left join vendor v on v.id = cust.vendor_id";
            strSql1 += " where p.vendor_id = 0 and ";
            if (lngVendorID == -1)
            {
                strSql1 += " cust.vendor_id <> 0 and ";
            }
            else
            {
                strSql1 += " cust.vendor_id = " + lngVendorID + " and ";
            }
            strSql1 += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            strSql1 += " group by  v.id,v.name ";

            // UNION without ALL drops result rows that are identical in every column. Ordering by
            // vendor_id puts each vendor's direct and indirect rows next to each other, which the
            // merge loop below depends on.
            string strSqlTotal = "( " + strSql + " ) union ( " + strSql1 + " ) order by vendor_id ";

            // Each half has its own three placeholders, so month, year and status are passed twice
            // in text order.
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSqlTotal,
                                                                                                        intMonth, intYear, 2,
                                                                                                        intMonth, intYear, 2);
            decimal sumTotalValue = 0;
            decimal sumTotalDiscount = 0;
            decimal sumTotal = 0;
            decimal sumKickback = 0;

            long colID = -1;
            System.Data.DataRow drBefore = null;
            ArrayList arrRowDelete = new ArrayList();

            // The grand totals are accumulated from the unmerged rows before any merging, so each
            // source row is counted exactly once.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                sumTotalValue = sumTotalValue + Convert.ToDecimal(dr["total_value"]);
                sumTotalDiscount = sumTotalDiscount + Convert.ToDecimal(dr["total_discount"]);
                sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
                sumKickback = sumKickback + Convert.ToDecimal(dr["kickback"]);

                // A null vendor_id from the left join would make this conversion throw.
                long tempColID = Convert.ToInt32(dr["vendor_id"]);

                // When this row has the same vendor_id as the previous one, the previous row's
                // amounts are added into this row and the previous row is queued for removal. For
                // example, vendor 7 with a direct total of 100 and an indirect total of 50 leaves
                // one row with a total of 150.
                if (colID == tempColID)
                {
                    dr["kickback"] = Convert.ToDouble(dr["kickback"]) + Convert.ToDouble(drBefore["kickback"]);
                    dr["total_value"] = Convert.ToDouble(dr["total_value"]) + Convert.ToDouble(drBefore["total_value"]);
                    dr["total_discount"] = Convert.ToDouble(dr["total_discount"]) + Convert.ToDouble(drBefore["total_discount"]);
                    dr["total"] = Convert.ToDouble(dr["total"]) + Convert.ToDouble(drBefore["total"]);
                    arrRowDelete.Add(drBefore);
                }
                colID = tempColID;
                drBefore = dr;
            }

            // Rows are removed after the loop, because removing rows from the table while
            // enumerating its Rows collection throws.
            foreach (System.Data.DataRow dr in arrRowDelete)
            {
                ds.Tables[0].Rows.Remove(dr);
            }

            System.Data.DataRow drn = ds.Tables[0].NewRow();
            drn["vendor_name"] = "Total";
            drn["total_value"] = sumTotalValue;
            drn["total_discount"] = sumTotalDiscount;
            drn["total"] = sumTotal;
            drn["kickback"] = sumKickback;
            ds.Tables[0].Rows.Add(drn);
            return ds;
        }

        /// <summary>
        /// Per-day sums for one month, keyed by the day number of paymant_date. There is no total
        /// row. Days with no matching purchases are absent rather than shown as zero.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalDays(long lngCompanyID, int intMonth, int intYear)
        {
            string strSql = "select EXTRACT(DAY from (p.paymant_date)) as paymant_day, SUM(p.total_value) as total_value, SUM(discount) as total_discount, (SUM(p.total_value)-SUM(discount)) as total";
            strSql += " from purchase p left join company c on c.id = p.company_id";
            strSql += " where";
            if (lngCompanyID != -1)
            {
                strSql += " p.company_id = " + lngCompanyID + " and ";
            }
            strSql += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            strSql += " group by EXTRACT(DAY from (p.paymant_date))";
            strSql += " order by EXTRACT(DAY from (p.paymant_date))";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);         
            return ds;
        }
        /// <summary>
        /// Net totals per payment type for a month, plus a "Total" row. Purchases with no payment
        /// type are grouped under a null description.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalPaymantType(long lngCompanyID, int intMonth, int intYear)
        {
            string strSql = "select pt.description, (SUM(p.total_value)-SUM(discount)) as total";
            strSql += " from purchase p left join company c on c.id = p.company_id";
            strSql += "                 left join paymant_type pt on pt.id = p.paymant_type_id";
            strSql += " where";
            if (lngCompanyID != -1)
            {
                strSql += " p.company_id = " + lngCompanyID + " and ";
            }
            strSql += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and status=?";
            // Grouping by pt.id as well as description keeps two payment types that share a
            // description as separate rows.
            strSql += " group by pt.description, pt.id";
            strSql += " order by pt.description";
            System.Data.DataSet ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql, intMonth, intYear, 2);
            Decimal sumTotal = 0;
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                sumTotal = sumTotal + Convert.ToDecimal(dr["total"]);
            }
            System.Data.DataRow drNew = ds.Tables[0].NewRow();
            drNew["description"] = "Total";
            // The total is stored as "n2" text rather than as a number, so it displays like the
            // grid values but must be parsed if read back.
            drNew["total"] = sumTotal.ToString("n2");
            ds.Tables[0].Rows.Add(drNew);  
            return ds;
        }
        #endregion Select


        #region Insert,Update and Delete

        /// <summary>
        /// Static wrapper so a data source can call the instance Update. It returns the same object
        /// it was given.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
        public static Purchase Update(Purchase objPurchase)
        {
            objPurchase.Update();
            return objPurchase;
        }

        /// <summary>
        /// Static wrapper around the instance Insert. It returns the same object, so a caller can
        /// read values the base class sets during insert, if any.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
        public static Purchase Insert(Purchase objPurchase)
        {
            objPurchase.Insert();
            return objPurchase;
        }

        /// <summary>
        /// Static wrapper around the instance Delete, which works from the primary key fields
        /// declared above.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public static void Delete(Purchase objPurchase)
        {
            objPurchase.Delete();
        }

        #endregion

        #region Another Methods

        /// <summary>
        /// Loads the purchase whose old_purchase_id matches the argument. The object is returned
        /// whether or not a row was found, so callers must check the loaded values themselves.
        /// </summary>
        public static Purchase SelectByOldPurchaseID(long lngOldProductID)
        {
            Purchase objPurchase = new Purchase();
            objPurchase.SelectInternal("select * from purchase where old_purchase_id=?", lngOldProductID);
            return objPurchase;
        }

        /// <summary>
        /// Moves every purchase from one customer id to another in a single statement.
        /// </summary>
        public static void ChangeCustomerID(long lngOldCustomerID, long lngNewCustomerID)
        {
            string strSql = "Update Purchase set customer_id =? where customer_id=?";
            // Placeholders are positional, so the new id comes first for "set customer_id=?" and
            // the old id second for the WHERE clause.
            DataObjectRow.ExecuteNonQuery(strSql, lngNewCustomerID,lngOldCustomerID);
        }



        /// <summary>
        /// Cancela todas as compras com o mesmo group_key do mesmo cliente feitas dentro da faixa de tempo informada.
        /// </summary>
        public static void CancelPurchasesSameGroupKey(long lngPurchaseID, TimeSpan tsRange)
        {
            // Loads the reference purchase first, because its group key, customer and id drive the
            // whole update.
            Purchase objPurchase = new Purchase(lngPurchaseID);

            //Se o campo estiver vazio, não faz nada, trata para no update com a condição group_key is not null não pegar.
            if (objPurchase.GroupKey == string.Empty)
                return;

            //Faz filtro por uma especificada faixa de tempo a mais e a menos.
            //Ex.: de 10/10/2010 10:01:05 até 10/10/2010 10:01:15.
            DateTime dtInicio = DateTime.Now - tsRange;
            // The window is centred on the current time, not on the reference purchase's date.
            DateTime dtFim = DateTime.Now + tsRange;

            StringBuilder strSql = new StringBuilder();
            // Sets status to the numeric value of CANCELADO for every purchase that matches.
            strSql.Append(" UPDATE Purchase set status=").Append(Constants.EnumPurchaseStatus.CANCELADO.GetHashCode());
            // The conditions keep the update to the same customer and the time window, skip rows
            // whose status is the bound value 2, and exclude the reference purchase itself through
            // id <> ?.
            strSql.Append(" WHERE ( purchase_date > ? AND purchase_date < ? AND customer_id = ? AND status <> ? AND id <> ? ) ");

            bool blnOR = false;
            StringBuilder strKeys = new StringBuilder();
            // Splitting ";a;b;" gives empty pieces at both ends, and these are skipped. Each
            // remaining key is matched with SQLFormat.Like against group_key, wrapped in
            // semicolons, and the conditions are OR-ed. For example, "a" is searched as ";a;", so
            // it matches the whole key "a" in a stored list rather than a longer key that contains
            // "a".
            foreach (string strKey in objPurchase.GroupKey.Split(';'))
            {
                if (strKey != string.Empty)
                {
                    // Only conditions after the first get a leading OR, so the result is a valid
                    // chain such as "( x ) OR ( y )".
                    if (blnOR)
                    {
                        strKeys.Append(" OR ");
                    }
                    blnOR = true;
                    strKeys.Append(" ( ");
                    strKeys.Append(SQLFormat.Like("group_key", ";" + strKey + ";", true, true));
                    strKeys.Append(" ) ");
                }
            }      

            if (strKeys.Length > 0)
            {
                strSql.Append("  AND ( ");
                strSql.Append(strKeys);
                strSql.Append(" ) ");
            }

            string strQuery = strSql.ToString();

            // Arguments follow placeholder order: window start, window end, customer id, the
            // status value 2, and the reference purchase id.
            Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteNonQuery(strQuery,
                                                                                   dtInicio,
                                                                                   dtFim,
                                                                                   objPurchase.CustomerID,
                                                                                   2,
                                                                                   objPurchase.ID);
        }

        /// <summary>
        /// Seleciona todas as vendas que nao estao concluidas, email,data, etc...
        /// </summary>
        internal static List<Purchase> SelectIncompletePurchases(bool p)
        {
            // Selects purchases with status 0 that have not been flagged as notified (false or
            // null) and that have no payment type chosen.
            string strSQl = @" SELECT * 
                               FROM purchase p
                               WHERE p.status=? and ( p.notified_incomplete_purchase=? or p.notified_incomplete_purchase is null ) and p.paymant_type_id is null ";
            // Binds status 0 and false in placeholder order. The parameter p is not used by the
            // query.
            return new Purchase().SelectInternal(new List<Purchase>(), strSQl, 0, false) as List<Purchase>;
        }

        /// <summary>
        /// Seleciona todas as vendas que estão aguardando pagamento(boleto)
        /// </summary>
        internal static List<Purchase> SelectPurchasesWaitingPaymant(long lngPaymantTypeID, DateTime dtLimit)
        {
            // The purchase date must be on or before dtLimit and strictly after a point two months
            // back, which limits how far back unpaid purchases are picked up.
            string strSQl = @" SELECT * 
                               FROM purchase p
                               WHERE p.status=? 
                            and  ( p.notified_waiting_paymant=? or  notified_waiting_paymant is null ) 
                            and  (p.paymant_type_id = ? and p.purchase_date<= ? ) and p.purchase_date>?";
            // Binds in placeholder order: status 0, notified flag false, payment type id, the
            // upper date dtLimit, and the lower date of now minus two months.
            return new Purchase().SelectInternal(new List<Purchase>(), strSQl,
                                                 0, false,
                                                 lngPaymantTypeID,
                                                 dtLimit,
                                                 DateTime.Now.AddMonths(-2)) as List<Purchase>;
        }

        #endregion

    } //Fim da classe.
}
