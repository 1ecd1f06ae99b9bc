/*
 * Maps a PRODUCT row (pricing, licensing terms, release email texts and contract) to typed
 * properties, and provides static query and write methods marked with DataObjectMethod. A single
 * row is loaded either by the constructor that takes an id or by SelectByOldID, both through
 * SelectInternal on the instance itself. List queries fill a new List<Product>, and report-style
 * queries return a DataSet from DataObjectRow.DataSource. Several getters turn DBNull into a
 * default (0, false or an empty string), while others convert directly and expect a value. The key
 * column is spelled ID in upper case here, unlike the lower-case column names elsewhere.
 */
#region

using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

#endregion

namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public  class Product : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
    {
        #region Construtor

        public Product() : base("PRODUCT")
        {
        }

        /// <summary>
        /// Loads the product with the given id into this instance during construction, binding
        /// lngProductID to the '?' placeholder.
        /// </summary>
        public Product(Int64 lngProductID) : base("PRODUCT")
        {
            SelectInternal("select * from product where id=?", lngProductID);
        }
        #endregion

        #region Propriedades

        public Int64 ID
        {
            get {return System.Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        
        public Int32 LicensePeriod
        {
            get
            {
                //Quando a validade é nula ela é lifetimed
                if (this["license_period"] == DBNull.Value)
                {
                    // A lifetime license therefore shows up to callers as a period of 0.
                    return 0;
                }

                return System.Convert.ToInt32(this["license_period"]);
            }
            set { this["license_period"] = value; }
        }

        /// <summary>
        /// Calling ToString on the stored value gives an empty string for DBNull, but it would
        /// throw NullReferenceException if the indexer ever returned a C# null.
        /// </summary>
        public String Name
        {
            get {return this["name"].ToString(); }
            set { this["name"] = value; }
        }

        public String LicenseParamsRequired
        {
            get { return this["license_params_required"].ToString(); }
            set { this["license_params_required"] = value; }
        }
        
        
        /// <summary>
        /// There is no DBNull check, so a null max_installed_copies makes Convert.ToInt32 throw
        /// InvalidCastException.
        /// </summary>
        public Int32 MaxInstalledCopies
        {
            get {return System.Convert.ToInt32(this["max_installed_copies"]); }
            set { this["max_installed_copies"] = value; }
        }

        public string SmallDescription
        {
            get { return this["small_description"].ToString(); }
            set { this["small_description"] = value; }
        }

        public string Description
        {
            get {return this["description"].ToString(); }
            set { this["description"] = value; }
        }

        public Decimal Price
        {
            get {return System.Convert.ToDecimal(this["price"]); }
            set { this["price"] = value; }
        }

        /// <summary>
        /// This is the only getter in the class that also checks for a C# null; either kind of null
        /// reads as 0.
        /// </summary>
        public Decimal RenewPrice
        {
            get 
            {
                if (this["renew_price"] == null || this["renew_price"] == DBNull.Value)
                    return 0;

                return System.Convert.ToDecimal(this["renew_price"]); 
            }
            set { this["renew_price"] = value; }
        }

        public string Site
        {
            get {return this["site"].ToString(); }
            set { this["site"] = value; }
        }

        public Int64 CategoryId
        {
            get {return System.Convert.ToInt64(this["category_id"]); }
            set { this["category_id"] = value; }
        }


        /// <summary>
        /// Read as Int64, with a null column read as 0, the same as OldProductId.
        /// </summary>
        public Int64 AvaliationPeriod
        {
            get
            {
                if (this["avaliation_period"] == DBNull.Value)
                    return 0;

                return System.Convert.ToInt64(this["avaliation_period"]);
            }
            set { this["avaliation_period"] = value; }
        }

        public Int64 CompanyId
        {
            get { return System.Convert.ToInt64(this["company_id"]); }
            set { this["company_id"] = value; }
        }

        public Int64 OldProductId
        {
            get
            {
                if (this["old_product_id"] == DBNull.Value)
                {
                    return 0;
                }

                return Convert.ToInt64(this["old_product_id"]); 
            }
            set { this["old_product_id"] = value; }
        }

        /// <summary>
        /// A null active column reads as false.
        /// </summary>
        public bool Active
        {
            get
            {
                if (this["active"] == DBNull.Value)
                {
                    return false;
                }

                return System.Convert.ToBoolean(this["active"]); 
            }
            set { this["active"] = value; }
        }

        public string OldSoftwareKey
        {
            get
            {
                if (this["old_software_key"] == DBNull.Value)
                {
                    return string.Empty;
                }

                return Convert.ToString(this["old_software_key"]);
            }
            set { this["old_software_key"] = value; }
        }

        public string ReleaseLicenseEmailContent
        {
            get { return this["release_license_email_content"].ToString(); }
            set { this["release_license_email_content"] = value; }
        }

        public string ReleaseLicenseEmailSubject
        {
            get { return this["release_license_email_subject"].ToString(); }
            set { this["release_license_email_subject"] = value; }
        }

        public string Contract
        {
            get { return this["contract"].ToString(); }
            set { this["contract"] = value; }
        }

        #endregion

        #region Sobrescrita
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Product();
        }

        

        override protected string[] ReadOnlyFields
        {
            get
            {
                string[] oKeys = new string[] { "ID" };
                return oKeys;
            }
        }

        override protected string[] PrimaryKeyFields
        {
            get
            {
                string[] oKeys = new string[] { "ID" };
                return oKeys;
            }
        }

        #endregion

        #region Metodos da datasource

        /// <summary>
        /// Returns every product row with all columns, unfiltered and unordered.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            DataSet ds = DataObjectRow.DataSource("select * from product");
            
            return ds;
        }
        
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Product> SelectByID(Int64 lngID)
        {
            string strSql;

            strSql = "select * from product where id=?";

            Product oTmp = new Product();
            return (List<Product>)oTmp.SelectInternal(new List<Product>(), strSql, new object[] { lngID });
        }

        /// <summary>
        /// The argument goes through System.Convert.ToInt64, so any convertible value such as the
        /// string "42" works, and a null argument becomes 0 and queries id 0.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Product> SelectByObject(object objProduct)
        {
            string strSql;

            strSql = "select * from product where id=?";

            Product oTmp = new Product();
            return (List<Product>)oTmp.SelectInternal(new List<Product>(), strSql, new object[] { Convert.ToInt64(objProduct) });
        }

        /// <summary>
        /// Metodo para selecionar produtos pela categoria
        /// </summary>
        /// <param name="lngCategoryID"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Product> SelectByCategoryID(Int64 lngCategoryID)
        {
            string strSql;

            strSql = "select * from product where category_id=?";

            Product oTmp = new Product();
            return (List<Product>)oTmp.SelectInternal(new List<Product>(), strSql, new object[] { lngCategoryID });
        }
        
        /// <summary>
        /// Searches name and small_description through the SQLFormat.SuperLike condition and sorts
        /// the result by name.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            string[] oFields = new string[]{
                            "p.name",
                            "p.small_description"
                            };

            string strSql;
            strSql = "select * from product p where " + SQLFormat.SuperLike(oFields, strFindExpression);
            strSql += " order by name ";

            return Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.DataSource(strSql);
        }

        /// <summary>
        /// Lists the active products in a category, with an OldLicenses column counting the
        /// customer's existing licenses for each product. A customer id of 0 is replaced by -1
        /// before the query, so the count is taken against customer_id -1 instead of 0.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectCustomerToBuyProducts(Int64 lngCategoryID, Int64 lngCustomerID)
        {
            if (lngCustomerID == 0)
            {
                lngCustomerID = -1;
            }

            const string strSql = @"  SELECT  p.id ,p.price,p.renew_price as RenewPrice, 
                                        p.description,p.name,
                                        p.small_description as SmallDescription,
                                        (SELECT count(l.id) FROM license l WHERE l.customer_id=? and l.product_id=p.id ) AS OldLicenses
                                FROM    product p
                                WHERE   p.category_id=? AND p.active=?";
            // Arguments bind by position: lngCustomerID fills the subquery's '?', lngCategoryID
            // the category test and true the active test, so reordering them changes what the
            // query means.
            return DataObjectRow.DataSource(strSql, lngCustomerID, lngCategoryID, true);
        }


        #endregion

        #region Metodos de atualizacao do objeto

        /// <summary>
        /// These wrappers return nothing, unlike those in CallService; the caller keeps its own
        /// reference to the changed instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(Product objProduct)
        {
            objProduct.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(Product objProduct)
        {

            objProduct.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Product objProduct)
        {
            objProduct.Delete();
        }
        #endregion

        #region Metodos de uso da classe

        /// <summary>
        /// Always returns a new Product, whether or not a row with that old_product_id was loaded
        /// into it, so a null check on the result cannot detect a miss.
        /// </summary>
        public static Product SelectByOldID(long lngOldProductID)
        {
            Product oResult = new Product();
            oResult.SelectInternal("select * from product where old_product_id=?", lngOldProductID);
            return oResult;
        }

        #endregion
    }
}
