/*
 * Maps rows of the REL_PURCHASE_PRODUCT table, each linking a product to a purchase with a price,
 * length and renew flag. Besides the id lookups and write wrappers it offers report queries that
 * join purchase, rel_purchase_product and product, filter on the month and year of p.paymant_date
 * and on p.status = 2, and optionally narrow to one company. SelectTotalValue with a month appends
 * a "Total" row that sums the per-product figures. SelectTotalValueAverage splits each product's
 * figures into new and renew columns, folds the product's rows into its first row, and deletes the
 * rest.
 */
namespace SoftwareERP.Lib.DataObjects
{
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using System;

    [DataObject]
    public class RelPurchaseProduct:DataObject
    {
        #region Constructor
            /// <summary>
            /// Default constructor.
            /// </summary>        
            public RelPurchaseProduct():base("REL_PURCHASE_PRODUCT")
            {
            }
        #endregion

        #region Fields
            /// <summary>
            /// None of this class's property getters check for DBNull. Convert.ToInt64, ToDecimal
            /// and ToBoolean throw InvalidCastException when a column holds DBNull.
            /// </summary>
            public Int64 ID
            {
                get
                {
                    return Convert.ToInt64(this["ID"]);
                }
                set
                {
                    this["ID"] = value;
                }
            }

            public Int64 ProductID
            {
                get
                {
                    return Convert.ToInt64(this["product_id"]);
                }
                set
                {
                    this["product_id"] = value;
                }
            }

            public decimal Price
            {
                get
                {
                    return Convert.ToDecimal(this["price"]);
                }
                set
                {
                    this["price"] = value;
                }
            }

            public Int64 PurchaseID
            {
                get
                {
                    return Convert.ToInt64(this["purchase_id"]);
                }
                set
                {
                    this["purchase_id"] = value;
                }
            }

            public Int64 Length
            {
                get
                {
                    return Convert.ToInt64(this["length"]);
                }
                set
                {
                    this["length"] = value;
                }
            }

            public bool Renew
            {
                get
                {
                    return Convert.ToBoolean(this["renew"]);
                }
                set
                {
                    this["renew"] = value;
                }
            }

        #endregion
       
        /// <summary>
        /// Gives the base class a fresh RelPurchaseProduct bound to the same table.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new RelPurchaseProduct();
        }
        

        /// <summary>
        /// ID is both read-only and the sole primary key field. Each getter call returns a new
        /// array.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                string[] sFieldsReadOnly = {"ID"};
                return sFieldsReadOnly;
            }
        }
        protected override string[] PrimaryKeyFields
        {
            get
            {
                string[] sPrimaryKeyFields = {"ID"};
                return sPrimaryKeyFields;
            }
        }
        


        #region Data Source Miracle
            /// <summary>
            /// DataObject SelectAll.
            /// </summary>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectAll()
            {
                DataSet sDataSet = DataObjectRow.DataSource("select * from Rel_Purchase_Product");
                return sDataSet;
            }
            /// <summary>
            /// DataObject SelectByID.
            /// </summary>
            /// <param name="lngID">Parameter:ID</param>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static List<RelPurchaseProduct> SelectByID(Int64 lngID)
            {
                const string cSql = "select * from Rel_Purchase_Product where id=?";
                RelPurchaseProduct clRelPurchaseProduct = new RelPurchaseProduct();
                List<RelPurchaseProduct> listRelPurchaseProduct = new List<RelPurchaseProduct>();
                // SelectInternal fills the supplied empty list and returns it as an object, which
                // is cast back to the typed list.
                return (List<RelPurchaseProduct>)clRelPurchaseProduct.SelectInternal(listRelPurchaseProduct, cSql, lngID);
            }
            /// <summary>
            /// DataObject SelectByObject.
            /// </summary>
            /// <param name="objRelPurchaseProduct">Parameter:RelPurchaseProduct</param>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static List<RelPurchaseProduct> SelectByObject(object objRelPurchaseProduct)
            {
                const string cSql = "select * from Rel_Purchase_Product where id=?";
                RelPurchaseProduct clRelPurchaseProduct = new RelPurchaseProduct();
                List<RelPurchaseProduct> listRelPurchaseProduct = new List<RelPurchaseProduct>();
                // A null argument converts to 0 through Convert.ToInt64, and a numeric string is
                // parsed.
                return (List<RelPurchaseProduct>)clRelPurchaseProduct.SelectInternal(listRelPurchaseProduct, cSql, Convert.ToInt64(objRelPurchaseProduct));
            }
            /// <summary>
            /// DataObject SelectByFind.
            /// </summary>
            /// <param name="strFindExpression">Expression to find.</param>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            // Only the product name is searched. The inner join to purchase also drops rows whose
            // purchase_id has no matching purchase.
            string[] sFieldsForFind = { "prod.name" };
            string cQuery = "select prod.name as product_name, rpp.* from rel_purchase_product rpp inner join product prod on(prod.id = rpp.product_id) inner join purchase purc on(purc.id = rpp.purchase_id) where " + SQLFormat.SuperLike(sFieldsForFind, strFindExpression, SQLFormat.EnumSQLLogic.and, SQLFormat.EnumSQLLogic.or);
            cQuery += " order by prod.name ";
            return DataObjectRow.DataSource(cQuery);
        }
            /// <summary>
            /// DataObject SelectByPurchaseID.
            /// </summary>
            /// <param name="lngPurchaseID">Parameter:PurchaseID</param>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByPurchaseID(Int64 lngPurchaseID)
        {
            // This returns a DataSet with the product name joined in. SelectByPurchase below
            // returns typed objects without the name.
            const string cSql = "select prod.name as product_name, rpp.* from rel_purchase_product rpp inner join product prod on(prod.id = rpp.product_id) inner join purchase purc on(purc.id = rpp.purchase_id) where purc.id = ?";
            string cQuery = cSql + " order by prod.name ";

            return DataObjectRow.DataSource(cQuery, lngPurchaseID);
        }
            /// <summary>
            /// DataObject Update.
            /// </summary>
            /// <param name="objRelPurchaseProduct">Parameter:RelPurchaseProduct</param>
            [DataObjectMethod(DataObjectMethodType.Update)]
            public static void Update(RelPurchaseProduct objRelPurchaseProduct)
            {
                objRelPurchaseProduct.Update();
            }
            /// <summary>
            /// DataObject Insert.
            /// </summary>
            /// <param name="objRelPurchaseProduct">Parameter:RelPurchaseProduct</param>
            [DataObjectMethod(DataObjectMethodType.Insert)]
            public static void Insert(RelPurchaseProduct objRelPurchaseProduct)
            {
                objRelPurchaseProduct.Insert();
            }
            /// <summary>
            /// DataObject Delete.
            /// </summary>
            /// <param name="objRelPurchaseProduct">Parameter:RelPurchaseProduct</param>
            [DataObjectMethod(DataObjectMethodType.Delete)]
            public static void Delete(RelPurchaseProduct objRelPurchaseProduct)
            {
                objRelPurchaseProduct.Delete();
            }

            #endregion Data Source Miracle

            internal static List<RelPurchaseProduct> SelectByPurchase(long lngPurchaseID)
            {
                // This reads rel_purchase_product alone, so rows are returned even when the
                // product or purchase row is missing, unlike the joined queries above.
                const string cSql = "select rpp.* from rel_purchase_product rpp  where rpp.purchase_id=?";
                RelPurchaseProduct clRelPurchaseProduct = new RelPurchaseProduct();
                List<RelPurchaseProduct> listRelPurchaseProduct = new List<RelPurchaseProduct>();
                return (List<RelPurchaseProduct>)clRelPurchaseProduct.SelectInternal(listRelPurchaseProduct, cSql, lngPurchaseID);
            }

            /// <summary>
            /// Select total length.
            /// </summary>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectTotalLength(Int64 lngCompanyID, int intMonth, int intYear)
            {
                string cSql = "select prod.name as prod_name, SUM(rpp.length) as total_length";
                cSql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
                cSql += "                 inner join product prod on prod.id = rpp.product_id";
                cSql += " where";
                // A company id of -1 leaves out the company condition and covers every company.
                // Any other value is written into the SQL as a number and ends with "and " so the
                // month and year conditions follow it.
                if (lngCompanyID != -1)
                {
                    cSql += " p.company_id = " + lngCompanyID.ToString() + " and ";
                }
                cSql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ?";
                cSql += " AND p.status=?";
                cSql += " group by prod.name, prod.id";
                cSql += " order by prod.name";

                // The three placeholders are bound in order: month, year, then status 2.
                DataSet sDataSet = DataObjectRow.DataSource(cSql, intMonth, intYear, 2);
                return sDataSet;
            }
            /// <summary>
            /// Select total value.
            /// </summary>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectTotalValue(Int64 lngCompanyID, int intMonth, int intYear)
            {
                // The divisor for daily averages is the number of days in the month. For the
                // current month of the current year it is today's day number instead. For example,
                // on the 10th, a request for this month divides by 10, while February 2024 divides
                // by 29. DaysInMonth throws ArgumentOutOfRangeException for a month outside 1 to
                // 12.
                int intTotalDays = DateTime.DaysInMonth(intYear, intMonth);
                if (DateTime.Now.Month == intMonth)
                {
                    if (DateTime.Now.Year == intYear)
                    {
                        intTotalDays = DateTime.Now.Day;
                    }
                }
                    // intTotalDays is written into the SQL as a literal. average_daily is total
                    // length per day, and average_daily_value multiplies it by the product's
                    // current list price prod.price, not by the stored rpp.price.
                    string cSql = "select prod.name as prod_name, SUM(rpp.price * rpp.length) as total_value, sum(rpp.length)/" + intTotalDays.ToString() + " as average_daily, sum(rpp.length)/" + intTotalDays.ToString() + " *prod.price as average_daily_value";
                cSql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
                cSql += "                 inner join product prod on prod.id = rpp.product_id";
                cSql += " where";
                if (lngCompanyID != -1)
                {
                    cSql += " p.company_id = " + lngCompanyID.ToString() + " and ";
                }
                cSql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ?";
                cSql += " AND p.status=?";
                // Grouping by prod.price and prod.name gives one row per name and price pair.
                cSql += " group by prod.price, prod.name";
                cSql += " order by prod.name";

                DataSet sDataSet = DataObjectRow.DataSource(cSql, intMonth, intYear, 2);
                decimal lngTotalGeral = 0;
                decimal dlngDailyAverage = 0;
                decimal lngDailyAverageValue = 0;
                // The three columns are summed across all product rows so they can be added as a
                // closing total.
                foreach (DataRow row in sDataSet.Tables[0].Rows)
                {

                    lngTotalGeral += Convert.ToDecimal(row["total_value"]);
                    dlngDailyAverage += Convert.ToDecimal(row["average_daily"]);
                    lngDailyAverageValue += Convert.ToDecimal(row["average_daily_value"]);

                }
                // The "Total" row is added after the loop, so it is not part of its own sum. With
                // no matching purchases it still appears, holding zeros.
                DataRow drowAdd = sDataSet.Tables[0].NewRow();
                drowAdd["prod_name"] = "Total";
                drowAdd["total_value"] = lngTotalGeral;
                drowAdd["average_daily"] = dlngDailyAverage;
                drowAdd["average_daily_value"] = lngDailyAverageValue;
                sDataSet.Tables[0].Rows.Add(drowAdd);

                return sDataSet;
            }
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectTotalValue(Int64 lngCompanyID, int intYear)
            {
                // This yearly overload returns one row per product and payment month with
                // total_value, and adds no total row.
                string cSql = "select prod.name as prod_name, SUM(rpp.price * rpp.length) as total_value, EXTRACT(MONTH from (p.paymant_date)) as month_date";
                cSql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
                cSql += "                 inner join product prod on prod.id = rpp.product_id";
                cSql += " where";
                if (lngCompanyID != -1)
                {
                    cSql += " p.company_id = " + lngCompanyID.ToString() + " and ";
                }
                

                cSql += " EXTRACT(YEAR from (p.paymant_date)) = ?";
                cSql += " AND p.status=?";
                cSql += " group by prod.price, prod.name, EXTRACT(MONTH from (p.paymant_date))" ;
                cSql += " order by prod.name, EXTRACT(MONTH from (p.paymant_date))";

                // Only the year and status 2 are bound here, because the month is a grouped column
                // rather than a filter.
                DataSet sDataSet = DataObjectRow.DataSource(cSql, intYear, 2);
                return sDataSet;
            }
            /// <summary>
            /// Select total value.
            /// </summary>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectTotalValueAverage(Int64 lngCompanyID, int intMonth, int intYear)
            {
                // The same divisor rule as SelectTotalValue: today's day number for the current
                // month and year, otherwise the days in the month.
                int intTotalDays = DateTime.DaysInMonth(intYear, intMonth);
                if (DateTime.Now.Month == intMonth)
                {
                    if (DateTime.Now.Year == intYear)
                    {
                        intTotalDays = DateTime.Now.Day;
                    }
                }
                // Here total_value subtracts p.discount from each joined line before summing, and
                // rpp.renew plus prod.id are selected so the loop below can split and merge rows.
                string cSql = "select prod.id as prod_id, rpp.renew, prod.name as prod_name, SUM(rpp.price * rpp.length - p.discount) as total_value, sum(rpp.length)/" + intTotalDays.ToString() + " as average_daily, sum(rpp.length)/" + intTotalDays.ToString() + " *prod.price as average_daily_value";
                cSql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
                cSql += "                 inner join product prod on prod.id = rpp.product_id";
                cSql += " where";
                if (lngCompanyID != -1)
                {
                    cSql += " p.company_id = " + lngCompanyID.ToString() + " and ";
                }
                cSql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ?";
                cSql += " AND p.status=?";
                // Grouping by renew as well gives each product up to one row per distinct renew
                // value, including NULL.
                cSql += " group by prod.price, prod.name, rpp.renew, prod_id";
                cSql += " order by prod.name";


                DataSet sDataSet = DataObjectRow.DataSource(cSql, intMonth, intYear, 2);
                // The six added columns have no type, so they are string columns. Values are
                // stored as "n2" formatted text and parsed back with Convert.ToDecimal when added
                // to.
                sDataSet.Tables[0].Columns.Add("new_total_value");
                sDataSet.Tables[0].Columns.Add("new_average_daily");
                sDataSet.Tables[0].Columns.Add("new_average_daily_value");
                sDataSet.Tables[0].Columns.Add("renew_total_value");
                sDataSet.Tables[0].Columns.Add("renew_average_daily");
                sDataSet.Tables[0].Columns.Add("renew_average_daily_value");
                // drowPrincipal is the first row seen for the current product, and lngActualID is
                // that product's id. The merge works only when a product's rows are next to each
                // other in the result.
                DataRow drowPrincipal = null;
                long lngActualID = -1;
                foreach (DataRow row in sDataSet.Tables[0].Rows)
                {

                    // A NULL renew is treated as false, so a NULL group and a false group of the
                    // same product both count as new and are added together below.
                    if (row["renew"] == DBNull.Value)
                    {
                        row["renew"] = false;
                    }
                    // For the first row of a product, its own figures go into either the renew or
                    // the new columns and the other side is set to 0. The row then becomes the
                    // principal row.
                    if (Convert.ToInt64(row["prod_id"]) != lngActualID)
                    {
                        if (Convert.ToBoolean(row["renew"]))
                        {
                            row["renew_total_value"] = Convert.ToDecimal(row["total_value"]).ToString("n2");
                            row["renew_average_daily"] = Convert.ToDecimal(row["average_daily"]).ToString("n2");
                            row["renew_average_daily_value"] = Convert.ToDecimal(row["average_daily_value"]).ToString("n2");
                            row["new_total_value"] = 0;
                            row["new_average_daily"] = 0;
                            row["new_average_daily_value"] = 0;
                        }
                        else
                        {
                            row["new_total_value"] = Convert.ToDecimal(row["total_value"]).ToString("n2");
                            row["new_average_daily"] = Convert.ToDecimal(row["average_daily"]).ToString("n2");
                            row["new_average_daily_value"] = Convert.ToDecimal(row["average_daily_value"]).ToString("n2");
                            row["renew_total_value"] = 0;
                            row["renew_average_daily"] = 0;
                            row["renew_average_daily_value"] = 0;
                        }
                        lngActualID = Convert.ToInt64(row["prod_id"]);
                        drowPrincipal = row;
                    }
                    else
                    {
                        if (Convert.ToBoolean(row["renew"]))
                        {
                            // A renew row replaces the principal's renew figures outright, because
                            // after NULL is turned into false each product has at most one true
                            // group.
                            drowPrincipal["renew_total_value"] = Convert.ToDecimal(row["total_value"]).ToString("n2");
                            drowPrincipal["renew_average_daily"] = Convert.ToDecimal(row["average_daily"]).ToString("n2");
                            drowPrincipal["renew_average_daily_value"] = Convert.ToDecimal(row["average_daily_value"]).ToString("n2");
                        }
                        else
                        {
                            // New figures are added to what the principal already holds, since a
                            // product can have both a false group and a NULL group.
                            drowPrincipal["new_total_value"] = (Convert.ToDecimal(row["total_value"]) + Convert.ToDecimal(drowPrincipal["new_total_value"])).ToString("n2");
                            drowPrincipal["new_average_daily"] = (Convert.ToDecimal(row["average_daily"]) + Convert.ToDecimal(drowPrincipal["new_average_daily"])).ToString("n2");
                            drowPrincipal["new_average_daily_value"] = (Convert.ToDecimal(row["average_daily_value"]) + Convert.ToDecimal(drowPrincipal["new_average_daily_value"])).ToString("n2");
                        }
                        // The principal's totals are recomputed as new plus renew. For example, a
                        // new row with total_value 100 followed by a renew row with 50 leaves the
                        // principal at new 100.00, renew 50.00 and total_value 150.
                        drowPrincipal["total_value"] = Convert.ToDecimal(drowPrincipal["new_total_value"]) + Convert.ToDecimal(drowPrincipal["renew_total_value"]);
                        drowPrincipal["average_daily"] = Convert.ToDecimal(drowPrincipal["new_average_daily"]) + Convert.ToDecimal(drowPrincipal["renew_average_daily"]);
                        drowPrincipal["average_daily_value"] = Convert.ToDecimal(drowPrincipal["new_average_daily_value"]) + Convert.ToDecimal(drowPrincipal["renew_average_daily_value"]);
                        // Once its figures are merged into the principal, the extra row is marked
                        // deleted so the product is shown once.
                        row.Delete();

                    }

                }

                // A product with a single row keeps its SQL totals unchanged and has only its new
                // and renew split columns filled.
                return sDataSet;
            }
        }
}
