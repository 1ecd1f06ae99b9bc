/*
 * Maps one row of the purchase_visanet table, which is linked to a purchase through purchase_id,
 * onto typed properties that read and write the base DataObject's column indexer. An instance is
 * filled by the id constructor or by SelectByPurchaseID; both pass a one-parameter query to
 * SelectInternal. The static methods tagged with DataObjectMethod expose listing, lookup, search,
 * insert, update and delete to data-binding tools, and each write delegates to the instance method
 * of the same name. Nullable columns read back as defaults instead of DBNull, while ID and
 * PurchaseID are converted with no null check.
 */
namespace SoftwareERP.Lib.DataObjects
{
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using System;
    /// <summary>
    /// The DataObject attribute lets design-time data source tools find this class and list the
    /// static methods tagged with DataObjectMethod.
    /// </summary>
    [DataObject]
    public class PurchaseVisanet : DataObject
    {
        #region Constructor
            /// <summary>
            /// Default constructor.
            /// </summary>        
            public PurchaseVisanet()
                : base("purchase_visanet")
            {
            }

            /// <summary>
            /// Chaining to the default constructor first binds the instance to the purchase_visanet
            /// table, then SelectInternal loads the row whose id matches lngID into it.
            /// </summary>
            public PurchaseVisanet(Int64 lngID)
                : this()
            {
                // The single ? placeholder receives lngID, so the id is passed as a parameter and
                // never spliced into the SQL text.
                const string cSql = "SELECT * FROM purchase_visanet WHERE id=?";
                
                base.SelectInternal(cSql, lngID);
            }
        #endregion

        #region Fields
            /// <summary>
            /// ID has no DBNull guard, so Convert.ToInt64 throws InvalidCastException if the column
            /// holds DBNull.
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

            /// <summary>
            /// A NULL tid reads as an empty string, so callers cannot tell NULL apart from a stored
            /// empty value. Writing an empty string stores an empty string, not NULL.
            /// </summary>
            public string Tid
            {
                get
                {
                    if (this["tid"] == DBNull.Value)
                    {
                        return string.Empty;
                    }
                    return Convert.ToString(this["tid"]);
                }
                set
                {
                    this["tid"] = value;
                }
            }

            public string Ars
            {
                get
                {
                    if (this["ars"] == DBNull.Value)
                    {
                        return string.Empty;
                    }
                    return Convert.ToString(this["ars"]);
                }
                set
                {
                    this["ars"] = value;
                }
            }

            /// <summary>
            /// A NULL captured column reads as false, the same as an explicit false.
            /// </summary>
            public bool Captured
            {
                get
                {
                    if (this["captured"] == DBNull.Value)
                    {
                        return false;
                    }
                    return Convert.ToBoolean(this["captured"]);
                }
                set
                {
                    this["captured"] = value;
                }
            }

            /// <summary>
            /// Parcels and Lr both read NULL as 0.
            /// </summary>
            public int Parcels
            {
                get
                {
                    if (this["parcels"] == DBNull.Value)
                    {
                        return 0;
                    }
                    return Convert.ToInt32(this["parcels"]);
                }
                set
                {
                    this["parcels"] = value;
                }
            }

            public int Lr
            {
                get
                {
                    if (this["lr"] == DBNull.Value)
                    {
                        return 0;
                    }
                    return Convert.ToInt32(this["lr"]);
                }
                set
                {
                    this["lr"] = value;
                }
            }

            /// <summary>
            /// A NULL capture_date reads as DateTime.MinValue, so callers test for MinValue to
            /// detect a missing date. Writing MinValue back stores that date rather than NULL.
            /// </summary>
            public DateTime CaptureDate
            {
                get
                {
                    if (this["capture_date"] == DBNull.Value)
                    {
                        return DateTime.MinValue;
                    }
                    return Convert.ToDateTime(this["capture_date"]);
                }
                set
                {
                    this["capture_date"] = value;
                }
            }

        #endregion
        public override DataObject CreateNew()
        {
            return new PurchaseVisanet();
        }
        /// <summary>
        /// ID is listed both as read-only and as the single primary key below. Each call builds a
        /// new array.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                string[] sFieldsReadOnly = { "ID" };
                return sFieldsReadOnly;
            }
        }
        protected override string[] PrimaryKeyFields
        {
            get
            {
                string[] sPrimaryKeyFields = { "ID" };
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
                DataSet sDataSet = DataObjectRow.DataSource("select * from purchase_visanet");
                return sDataSet;
            }
            /// <summary>
            /// DataObject SelectByID.
            /// </summary>
            /// <param name="lngID">Parameter:ID</param>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static List<PurchaseVisanet> SelectByID(Int64 lngID)
            {
                const string cSql = "select * from purchase_visanet where id=?";
                PurchaseVisanet clPurchaseVisanet = new PurchaseVisanet();
                List<PurchaseVisanet> listPurchaseVisanet = new List<PurchaseVisanet>();
                // SelectInternal fills the empty list passed to it and returns it as an object, so
                // the cast back to List<PurchaseVisanet> depends on that same list being returned.
                return (List<PurchaseVisanet>)clPurchaseVisanet.SelectInternal(listPurchaseVisanet, cSql, lngID);
            }
            /// <summary>
            /// DataObject SelectByObject.
            /// </summary>
            /// <param name="objPurchaseVisanet">Parameter:PurchaseVisanet</param>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public static List<PurchaseVisanet> SelectByObject(object objPurchaseVisanet)
            {
                const string cSql = "select * from purchase_visanet where id=?";
                PurchaseVisanet clPurchaseVisanet = new PurchaseVisanet();
                List<PurchaseVisanet> listPurchaseVisanet = new List<PurchaseVisanet>();
                // Convert.ToInt64 accepts a boxed number or a numeric string. A null argument
                // converts to 0, so the query then looks for id 0.
                return (List<PurchaseVisanet>)clPurchaseVisanet.SelectInternal(listPurchaseVisanet, cSql, Convert.ToInt64(objPurchaseVisanet));
            }
            /// <summary>
            /// DataObject SelectByFind.
            /// </summary>
            /// <param name="strFindExpression">Expression to find.</param>

            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectByFind(string strFindExpression)
            {
                // -1 is the sentinel for "no status filter", which the overload below checks with
                // intStatus > -1.
                return SelectByFind(strFindExpression, -1);
            }

            [DataObjectMethod(DataObjectMethodType.Select)]
            public static DataSet SelectByFind(string strFindExpression, int intStatus)
            {
                // SQLFormat.SuperLike builds the where clause from the find expression over these
                // five customer columns, joined with the and/or logic passed to it.
                string[] sFieldsForFind = { "c.name", "c.email", "c.state", "c.city", "c.telephone" };
                string cQuery = @"select p.id as PurchaseID,p.purchase_date,p.status,c.name as customer_name ,pv.* as customer_name 
                              from purchase p inner join customer c on(c.id = p.customer_id) 
                                              inner join  purchase_visanet pv on(pv.purchase_id = p.id) 
                              where " + SQLFormat.SuperLike(sFieldsForFind, strFindExpression, SQLFormat.EnumSQLLogic.and, SQLFormat.EnumSQLLogic.or);

                // The status filter and the paymant_type_id=2 condition are added only together.
                // For example, SelectByFind("x", 3) binds 3 to p.status and keeps only payment
                // type 2, while SelectByFind("x") returns matching purchases of any payment type.
                if (intStatus > -1)
                {
                    cQuery += @" and p.status = ? and p.paymant_type_id=2 
                            order by p.id desc ";
                    return DataObjectRow.DataSource(cQuery, intStatus);
                }
                // The order by is appended in each branch, after any extra conditions, so newer
                // purchase ids always come first.
                cQuery += " order by p.id desc ";
                return DataObjectRow.DataSource(cQuery);
            }
            /// <summary>
            /// DataObject Update.
            /// </summary>
            /// <param name="objPurchaseVisanet">Parameter:PurchaseVisanet</param>
            [DataObjectMethod(DataObjectMethodType.Update)]
            public static void Update(PurchaseVisanet objPurchaseVisanet)
            {
                // Update, Insert and Delete are static wrappers so binding tools can call them;
                // each forwards to the base instance method.
                objPurchaseVisanet.Update();
            }
            /// <summary>
            /// DataObject Insert.
            /// </summary>
            /// <param name="objPurchaseVisanet">Parameter:PurchaseVisanet</param>
            [DataObjectMethod(DataObjectMethodType.Insert)]
            public static void Insert(PurchaseVisanet objPurchaseVisanet)
            {
                objPurchaseVisanet.Insert();
            }
            /// <summary>
            /// DataObject Delete.
            /// </summary>
            /// <param name="objPurchaseVisanet">Parameter:PurchaseVisanet</param>
            [DataObjectMethod(DataObjectMethodType.Delete)]
            public static void Delete(PurchaseVisanet objPurchaseVisanet)
            {
                objPurchaseVisanet.Delete();
            }

        #endregion Data Source Miracle

        /// <summary>
        /// Select Visanet information.
        /// </summary>
        public static PurchaseVisanet SelectByPurchaseID(Int64 lngPurchaseID)
        {
            PurchaseVisanet clPurchaseVisanet = new PurchaseVisanet();
            // This lookup filters on purchase_id, not on the row's own id, so it finds the row
            // that belongs to a given purchase.
            const string cSql ="SELECT * FROM purchase_visanet WHERE purchase_id=?";

            clPurchaseVisanet.SelectInternal(cSql, lngPurchaseID);
            // The instance is returned whatever SelectInternal loaded into it; no match check is
            // done here.
            return clPurchaseVisanet;
        }

    }
}
