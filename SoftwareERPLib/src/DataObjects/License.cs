/*
 * Maps rows of the license table to License objects and collects the SQL queries used around
 * licenses: by customer, by purchase, by product and activation state, by text in the license
 * parameters, and reports on expirations and last access. Nullable customer, purchase and date
 * columns read as 0 or DateTime.MinValue instead of DBNull, while product ID and activated are
 * converted directly. Typed lists come from the base SelectInternal filling a new list; report
 * queries return a DataSet or a scalar from DataObjectRow. Positional ? placeholders are bound in
 * array order, so each parameter array must follow the placeholder order in its SQL text.
 */
namespace SoftwareERP.Lib.DataObjects
{
	using System.ComponentModel;
	using System;
	using System.Collections.Specialized;
	using System.Collections.Generic;
    using System.Data;
    using System.Text;
	

	using Bridevan.Biblioteca.DatabaseLib.DataObject;

	using SoftwareERPLib.Util;
	using Convert = System.Convert;

	[DataObject]
	public class License : DataObject 
	{

        public License()
            : base("LICENSE") { }

		/// <summary>
		/// Loads the license with the given id by running the id query through the base
		/// SelectInternal, after the parameterless constructor has set the table.
		/// </summary>
		public License(long lngLicenseID) : this() 
		{
            SelectInternal("SELECT * FROM license WHERE id=?", new object[1] { lngLicenseID });
		}

		#region "Propriedades"
		public long ID 
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"]=value;  }
		}

		public long CustomerID 
		{
			// A NULL customer reads as 0, so a missing customer looks the same as an id of 0;
			// PurchaseID below follows the same rule.
			get { return (this["CUSTOMER_ID"]==DBNull.Value?0:Convert.ToInt64(this["CUSTOMER_ID"]));  }
			set { this["CUSTOMER_ID"]=value; }
		}

		public long PurchaseID 
		{
			get { return (this["PURCHASE_ID"]==DBNull.Value?0:Convert.ToInt64(this["PURCHASE_ID"]));  }
			set { this["PURCHASE_ID"]=value; }
		}

		public long ProductID 
		{
			// There is no DBNull check here, so the column must hold a value; Convert.ToInt64
			// throws on DBNull.
			get { return Convert.ToInt64(this["PRODUCT_ID"]); }
			set { this["PRODUCT_ID"]=value;  }
		}

		public bool Activated 
		{
			get { return Convert.ToBoolean(this["ACTIVATED"]);  }
			set { this["ACTIVATED"]=value; }
		}


		public System.DateTime ExpirationDate 
		{
			// A NULL date reads as DateTime.MinValue; the two date properties below use the same
			// rule.
			get { return (this["EXPIRATION_DATE"]==DBNull.Value?DateTime.MinValue:Convert.ToDateTime(this["EXPIRATION_DATE"]));  }
			set { this["EXPIRATION_DATE"]=value; }
		}


		public System.DateTime LastAccessDate 
		{
			get { return (this["LAST_ACCESS_DATE"]==DBNull.Value?DateTime.MinValue:Convert.ToDateTime(this["LAST_ACCESS_DATE"]));  }
			set { this["LAST_ACCESS_DATE"]=value; }
		}

		public System.DateTime StartDate 
		{
			get { return (this["START_DATE"]==DBNull.Value?DateTime.MinValue:Convert.ToDateTime(this["START_DATE"]));  }
			set { this["START_DATE"]=value; }
		}

		public string LicenseParams 
		{
			get { return Convert.ToString(this["LICENSE_PARAMS"]);  }
			set { this["LICENSE_PARAMS"]=value; }
		}
		#endregion
		#region "Métodos"
		public override DataObject CreateNew()  
		{
			return (DataObject) new License();
		}

		protected override string[] ReadOnlyFields 
		{
			get {
				return new string[]{"ID"};
			}
		}

		protected override string[] PrimaryKeyFields 
		{
			get {
				return new string[]{"ID"};
			}
		}

		# region selects

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static DataSet SelectAll()
		{
            DataSet result = DataObjectRow.DataSource("select * from license");
			return result;
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<License> SelectByID(long lngID)
		{
			string sql = "select * from license where id=?";
			License obj = new License();
			return obj.SelectInternal(new List<License>() ,sql, new object[]{lngID}) as List<License>;
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<License> SelectByObject(object objLicense)
		{
            string sql = "select * from License where id=?";
			License obj = new License();
            return obj.SelectInternal(new List<License>(), sql, new object[] { Convert.ToInt64(objLicense) }) as List<License>;
		}

        /// <summary>
        /// Busca por customer
        /// </summary>
        /// <param name="lngCustomerID"></param>
        /// <returns></returns>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByCustomerID(long lngCustomerID)
        {
            // Columns are aliased to property-style names such as ProductName and ExpirationDate,
            // and the join adds the product name; the newest expirations come first.
            string sql = " select prod.name as ProductName, l.id,\r\n" +
                "                               l.expiration_date as ExpirationDate,\r\n" +
                "                                l.last_access_date as LastAccessDate,\r\n" +
                "                                l.start_date as StartDate,\r\n" +
                "                                l.purchase_id as PurchaseID,\r\n" +
                "                               l.license_params as LicenseParams, l.activated \r\n" +
                "                               from license l inner join product prod on(prod.id = l.product_id) \r\n" +
                "                               where l.customer_id = ?" ;

            {
                sql += " order by l.expiration_date desc ";
            }
            return DataObjectRow.DataSource(sql, lngCustomerID);
        }

#endregion
		# region update, insert e delete
		
		[DataObjectMethodAttribute(DataObjectMethodType.Update)]
		public static void Update(License objLicense)
		{
			objLicense.Update();
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Insert)]
		public static void Insert(License objLicense)
		{
			objLicense.Insert();
		}

		[DataObjectMethodAttribute(DataObjectMethodType.Delete)]
		public static void Delete(License objLicense)
		{
			objLicense.Delete();
		}
		#endregion
        /// <summary>
        /// Deletes every license tied to the purchase in one statement, without loading the
        /// objects.
        /// </summary>
        internal static void RemoveFromPurchase(long lngPurchaseID)
        {
            DataObjectRow.ExecuteNonQuery("DELETE  FROM license WHERE purchase_id=?", lngPurchaseID);
        }

#region pesquisas especiais

        /// <summary>
        /// Busca uma licença pelos dados passados com os parametros
        /// Exemplo: Registro=aaaa&DataFundacao=bbbbb
        /// 
        /// </summary>
        /// <param name="lngProductID"></param>
        /// <param name="lngCustomerID"></param>
        /// <param name="dtExpirationDate"></param>
        /// <param name="objLicenseParams"></param>
        /// <returns></returns>
        public static List<License> SelectLicenseByParams(long lngProductID, long lngCustomerID, DateTime dtExpirationDate, NameValueCollection objLicenseParams)
        {
            // Delegates with an empty search string, which makes the overload below skip its
            // SuperLike condition.
            return SelectLicenseByParams(lngProductID, lngCustomerID, dtExpirationDate,objLicenseParams, String.Empty);
        }
        public static List<License> SelectLicenseByParams(long lngProductID, long lngCustomerID, DateTime dtExpirationDate, NameValueCollection objLicenseParams, string strFindParams)
        {
            
            StringBuilder sql = new StringBuilder();

            sql.Append(@"SELECT l.* 
                              FROM license l
                              WHERE l.product_id=? and l.customer_id=? 
                                AND expiration_date>=? AND activated=? ");

            // The SuperLike condition on license_params is added only when the search string
            // differs from String.Empty; a null string also passes this test and reaches
            // SuperLike.
            if (strFindParams != String.Empty)
            {
                sql.Append("  AND ").Append(SQLFormat.SuperLike("l.license_params", strFindParams));
            }
           
            // The parameter collection is flattened to one string and split on '&'. Each piece
            // becomes its own Like condition on license_params, joined with AND. Empty pieces,
            // such as the one left by a trailing '&', are skipped.
            string[] strParams = SoftwareERPLib.Util.Convert.CollectionToString(objLicenseParams).Split('&');

            foreach (string strParam in strParams)
            {
                if (strParam != String.Empty)
                {
                    sql.Append(" AND ");
                    sql.Append(SQLFormat.Like("license_params", strParam, true, true));
                }                
            }

            License obj = new License();
            // Only activated licenses that expire on or after dtExpirationDate match. The four
            // values fill the placeholders in order: product, customer, expiration date, then true
            // for activated.
            return obj.SelectInternal(new List<License>(), sql.ToString(), new object[]{lngProductID, lngCustomerID, dtExpirationDate, true}) as List<License>;
        }


        /// <summary>
        /// Returns this customer's licenses for the product whose activated flag is false, with no
        /// date limit.
        /// </summary>
        public static List<License> SelectLicenseNotAtivated(long lngProductID, long lngCustomerID)
        {

            StringBuilder sql = new StringBuilder();

            sql.Append(@"SELECT l.* 
                              FROM license l
                              WHERE l.product_id=? and l.customer_id=? 
                                AND activated=? 
                             ");

                     
            License obj = new License();
            return obj.SelectInternal(new List<License>(), sql.ToString(), new object[] { lngProductID, lngCustomerID, false }) as List<License>;
        }

        
        
        /// <summary>
        /// Seleciona todas as licenças ativadas do produto daquele cliente na pesquisa passada no parametro
        /// </summary>
        /// <param name="lngProductID"></param>
        /// <param name="lngCustomerID"></param>
        /// <param name="dtExpirationDate"></param>
        /// <returns></returns>
        public static List<License> SelectLicenseActivatedToProduct(long lngProductID, long lngCustomerID, DateTime dtExpirationDate)
        {
            return SelectLicenseActivatedToProduct(lngProductID, lngCustomerID, dtExpirationDate, string.Empty);
        }
        public static List<License> SelectLicenseActivatedToProduct(long lngProductID, long lngCustomerID, DateTime dtExpirationDate, string strFindParams)
        {
            
            StringBuilder sql = new StringBuilder();

            // Uses the same filter as SelectLicenseByParams but without the per-parameter
            // conditions; the extra LastAccessDate alias repeats the last_access_date column.
            sql.Append(@"SELECT l.*, l.last_access_date as LastAccessDate 
                              FROM license l
                              WHERE l.product_id=? and l.customer_id=? 
                                AND expiration_date>=? AND activated=? ");

            if (strFindParams != String.Empty)
            {
                sql.Append("  AND ").Append(SQLFormat.SuperLike("l.license_params", strFindParams));
            }


            License obj = new License();
            return obj.SelectInternal(new List<License>(), sql.ToString(), new object[] { lngProductID, lngCustomerID, dtExpirationDate, true }) as List<License>;
        }


        /// <summary>
        /// Busca as licenças que não estão no rel de produtos e cliente passado no parametro.
        /// </summary>
        /// <param name="lngPurchaseID"></param>
        /// <returns></returns>
        internal static List<License> SelectByProductsNotInPurchase(long lngPurchaseID)
        {

            // Finds the purchase's licenses whose product is not linked to that same purchase in
            // rel_purchase_product.
            string strSQL = string.Format(@"SELECT l.* 
                                            FROM license l 
                                            WHERE l.purchase_id=? AND
                                                  l.product_id NOT IN 
                                                  (SELECT r.product_id FROM rel_purchase_product r WHERE r.purchase_id=l.purchase_id )
                                ");
            License obj = new License();
            return obj.SelectInternal(new List<License>(),    strSQL, new object[] { lngPurchaseID} ) as List<License>;
        }

        internal static List<License> SelectByPurchase(long lngPurchaseID, long lngProductID)
        {
            string strSQL = string.Format(@"SELECT l.* 
                                            FROM license l 
                                            WHERE l.purchase_id=? AND
                                                  l.product_id=? 
                                ");
            License obj = new License();
            return obj.SelectInternal(new List<License>(), strSQL, new object[] { lngPurchaseID, lngProductID }) as List<License>;
        }

        public static void ChangeCustomerID(long lngOldCustomerID, long lngNewCustomerID)
        {
            string strSQL = "Update License set customer_id =? where customer_id=?";

            // Moves every license from the old customer to the new one; the new id comes first in
            // the array because the SET placeholder precedes the WHERE placeholder.
            DataObjectRow.ExecuteNonQuery(strSQL, new object[] { lngNewCustomerID, lngOldCustomerID });
        }

        #endregion


        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static DataSet SelectExpiration(int intMonth, int intYear, long lngProductId, long lngVendorId)
        {
            // Lists licenses expiring in the given month and year, together with their customer;
            // the days_expiration column holds the expiration date itself.
            string strSql = "SELECT l.id, l.expiration_date,";
                  strSql += "    c.name as customer_name,";
                  strSql += "    c.id as customer_id,";
                  strSql += "    c.city || ' / ' || c.state as customer_city,";
                  strSql += "    l.expiration_date as days_expiration,";
                  // next_license_id is a count, not an id. It counts this customer's licenses for
                  // the same product that are either not activated, or activated with the same
                  // parameters and a later expiration date.
                  strSql += "    (SELECT count(l1.id) FROM license l1";
                  strSql += "           WHERE l1.customer_id = l.customer_id";
                  strSql += "             AND l1.product_id = l.product_id";
                  strSql += "             AND ((l1.activated = false)";
                  strSql += "             OR  (l1.activated = true";
                  strSql += "             AND l1.expiration_date > l.expiration_date AND l1.license_params=l.license_params)) ";
                  strSql += "    ) as next_license_id,";
                  // last_purchase_date is the latest purchase with status 0 by this customer that
                  // includes the product and is dated after the value bound to the first
                  // placeholder.
                  strSql += "    (SELECT max(p2.purchase_date) FROM purchase p2 INNER JOIN rel_purchase_product rpp2 ON(p2.id = rpp2.purchase_id)";
                  strSql += "\t\t               INNER JOIN customer c2 \t\tON(c2.id = p2.customer_id)";
                  strSql += "\t\t               INNER JOIN product prod2 \t\tON(prod2.id = rpp2.product_id)";
                  strSql += "              WHERE p2.status = 0 AND p2.customer_id = l.customer_id AND rpp2.product_id = l.product_id AND p2.purchase_date > ?) as last_purchase_date";
                  strSql += " FROM license l";
                  strSql += " INNER JOIN customer c ON(l.customer_id = c.id)";
                  strSql += " WHERE EXTRACT(MONTH FROM(l.expiration_date)) = ? AND EXTRACT(YEAR FROM(l.expiration_date)) = ?";

                  // A value of -1 means no product or vendor filter; other ids are written into
                  // the SQL text as quoted literals, so they add no placeholder.
                  if (lngProductId != -1)
                  {
                      strSql += " AND l.product_id = '" + lngProductId.ToString() + "'";
                  }
                  if (lngVendorId != -1)
                  {
                      strSql += " AND c.vendor_id = '" + lngVendorId.ToString() + "'";
                  }


            strSql += " ORDER BY l.expiration_date, c.name";

            // The placeholders appear in the text as purchase cutoff, month, then year, and the
            // array follows that order. The cutoff is five days before today: run on the 10th, it
            // considers purchases after the 5th.
            DataSet ds = DataObjectRow.DataSource(strSql, new object[] { DateTime.Now.Date.AddDays(-5), intMonth, intYear });

            return ds;
        }



        /// <summary>
        /// Seleciona as licenças com o ultimo acesso preenchido
        /// </summary>
        /// <param name="lngProductId"></param>
        /// <param name="strActivated"></param>
        /// <returns></returns>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static DataSet SelectLastAccess(long lngProductId, string strActivated)
        {
            // Counts licenses per customer, expiration date and last access date, among licenses
            // that have not expired as of today.
            string strSql = "SELECT count(l.id) as total_licenses, l.expiration_date,";
            strSql += "    c.name as customer_name,";
            strSql += "    c.id as customer_id,";
            strSql += "    c.city || ' / ' || c.state as customer_city,";
            strSql += "    l.last_access_date";
            strSql += " FROM license l";
            strSql += " INNER JOIN customer c ON(l.customer_id = c.id)";
            strSql += " WHERE l.expiration_date >= ? ";

            if (lngProductId != -1)
            {
                strSql += " AND l.product_id = '" + lngProductId.ToString() + "'";
            }


            // A null or "-1" value leaves activation unfiltered; "true" filters on activated, and
            // any other string filters on not activated.
            if (strActivated != "-1" && strActivated != null)
            {
                bool boolActivateStatus = false;
                if (strActivated == "true")
                {
                    boolActivateStatus = true;
                }

                strSql += " AND l.activated = ?";

                {
                    strSql += @" GROUP BY  c.name,c.id,c.city,c.state,l.expiration_date,l.last_access_date
                               ORDER BY l.last_access_date, c.name";
                }

                // This branch returns early, with the activation flag as the second parameter; the
                // path below binds only today's date.
                return DataObjectRow.DataSource(strSql, new object[] { DateTime.Now.Date, boolActivateStatus });
            }

            {
                strSql += @" GROUP BY  c.name,c.id,c.city,c.state,l.expiration_date,l.last_access_date
                               ORDER BY l.last_access_date, c.name";
            }

            return DataObjectRow.DataSource(strSql, new object[] { DateTime.Now.Date });

        }

        /// <summary>
        /// Seleciona o total de licenças na pesquisa de acesso.
        /// </summary>
        /// <param name="lngProductId"></param>
        /// <param name="strActivated"></param>
        /// <param name="intMinDays"></param>
        /// <param name="intMaxDays"></param>
        /// <returns></returns>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static long SelectTotalLastAccess(long lngProductId, string strActivated, int intMinDays, int intMaxDays)
        {
            // Each day count becomes a past date. With intMinDays 30 and intMaxDays 60, a license
            // counts when its last access falls strictly between 60 and 30 days ago and it has not
            // expired.
            DateTime dtMinDays = DateTime.Now.Date.AddDays(-1 * intMinDays);
            DateTime dtMaxDays = DateTime.Now.Date.AddDays(-1 * intMaxDays);

            string strSql = "SELECT  count(l.id)";
            strSql += " FROM license l";
            strSql += " WHERE l.expiration_date >= ? AND ? > l.last_access_date  AND l.last_access_date > ? ";

            if (lngProductId != -1)
            {
                strSql += " AND l.product_id = '" + lngProductId.ToString() + "'";
            }

            // Parameter order follows the placeholders: today for expiration, the min-days date as
            // the upper bound, the max-days date as the lower bound, then the activation flag when
            // one is given.
            object[] objParams = new object[] { DateTime.Now.Date, dtMinDays, dtMaxDays };

            if (strActivated != "-1" && strActivated != null)
            {
                strSql += " AND l.activated = ?";
                // Any activation value other than "true" binds false.
                objParams = new object[] { DateTime.Now.Date, dtMinDays, dtMaxDays, strActivated == "true" };
            }

            // A null scalar gives 0; otherwise the result is unboxed as long, which requires the
            // provider to return an Int64.
            object objReturn  = DataObjectRow.ExecuteScalar(strSql, objParams);

            if (objReturn != null)
            {
                return (long)objReturn;
            }

            return 0;
        }

		#endregion
	}
}
