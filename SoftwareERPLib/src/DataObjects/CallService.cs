/*
 * Maps a call_service row to typed properties and exposes static select, insert, update and delete
 * methods marked with DataObjectMethod. Reads go either to a DataSet built from raw SQL through
 * DataObjectRow.DataSource, or to a list of CallService instances filled by SelectInternal with a
 * positional '?' parameter. The three date getters turn a DBNull column into DateTime.MinValue,
 * while the other getters convert directly. Writes delegate to the Insert, Update and Delete the
 * instance inherits from the base.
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
    public  class CallService : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
    {
        #region Construtor

        /// <summary>
        /// The name passed to the base matches the table that the SQL in this class reads.
        /// </summary>
        public CallService() : base("call_service")
        {
        }

        #endregion

        #region Propriedades

        public Int64 ID
        {
            get {return System.Convert.ToInt64(this["id"]); }
            set { this["id"] = value; }
        }

        public String Email
        {
            get {return System.Convert.ToString(this["email"]); }
            set { this["email"] = value; }
        }

        public Int32 CategoryId
        {
            get {return System.Convert.ToInt32(this["category_id"]); }
            set { this["category_id"] = value; }
        }

        public String Title
        {
            get {return System.Convert.ToString(this["title"]); }
            set { this["title"] = value; }
        }

        public System.DateTime CreateDate
        {
            // A null create_date reads as DateTime.MinValue, so callers test for that value rather
            // than for null; FinishDate and EstimateFinishDate follow the same rule.
            get 
            { 
                if (this["create_date"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }

                return System.Convert.ToDateTime(this["create_date"]);
            }
            set { this["create_date"] = value; }
        }

        public System.DateTime FinishDate
        {
            get
            {
                if (this["finish_date"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }

                return System.Convert.ToDateTime(this["finish_date"]);
            }
            set { this["finish_date"] = value; }
        }

        public System.DateTime EstimateFinishDate
        {
            get 
            {
                if (this["estimate_finish_date"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }

                return System.Convert.ToDateTime(this["estimate_finish_date"]);
            }
            set { this["estimate_finish_date"] = value; }
        }

        public Int32 MyType
        {
            get {return System.Convert.ToInt32(this["type"]); }
            set { this["type"] = value; }
        }

        public String ContactName
        {
            get {return System.Convert.ToString(this["contact_name"]); }
            set { this["contact_name"] = value; }
        }

        public Int32 CustomerID
        {
            get {return System.Convert.ToInt32(this["customer_id"]); }
            set { this["customer_id"] = value; }
        }

        public String Telephone
        {
            get {return System.Convert.ToString(this["telephone"]); }
            set { this["telephone"] = value; }
        }

        /// <summary>
        /// The value is compared against Constants.EnumCallServiceStatus values in SelectByFind.
        /// </summary>
        public Int32 Status
        {
            get {return System.Convert.ToInt32(this["status"]); }
            set { this["status"] = value; }
        }


        #endregion

        #region Sobrescrita
        override public Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new CallService();
        }



        override protected string[] ReadOnlyFields
        {
            get
            {
                string[] oKeys = new string[] { "id" };
                return oKeys;
            }
        }

        override protected string[] PrimaryKeyFields
        {
            get
            {
                string[] oKeys = new string[] { "id" };
                return oKeys;
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Builds a customer-joined search from the SQLFormat.SuperLike condition over the listed
        /// customer and title columns, adds optional status filters, and sorts newest id first. For
        /// example, intStatus -1 with blnHideFinish true returns every matching call except the two
        /// finished statuses.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectByFind(string strFindExpression, int intStatus, bool blnHideFinish)
        {
            string[] oFields = new string[]{
                            "c.id",
                            "c.name",
                            "c.document",
                            "c.email",
                            "c.state",
                            "c.city",
                            "c.telephone",
                            "cs.title"
                            };

            string strSql;
            // The left join keeps calls that have no matching customer; for those calls,
            // CustomerName and CustomerCity come back as database nulls.
            strSql = @" select cs.*, c.name as CustomerName,c.city as CustomerCity
                               from call_service cs left join Customer c on(c.id = cs.customer_id) 
                               where " + SQLFormat.SuperLike(oFields, strFindExpression);

            // Only a negative intStatus skips the exact-status test; 0 still filters on status 0.
            if (intStatus >= 0)
            {
                strSql += string.Format("   AND cs.status={0}", intStatus);
            }
            // Each finished status is excluded separately, so if intStatus equals one of them as
            // well, the result is empty.
            if (blnHideFinish)
            {
                strSql += string.Format("   AND cs.status<>{0}", (int)Constants.EnumCallServiceStatus.FINISH_BY_SYSTEM);
                strSql += string.Format("   AND cs.status<>{0}", (int)Constants.EnumCallServiceStatus.FINISH_BY_CUSTOMER);
            }

            strSql += " order by cs.id desc ";

            return DataObjectRow.DataSource(strSql);
        }

        /// <summary>
        /// The temporary instance only serves to call SelectInternal, which fills the list passed
        /// in; lngID binds to the single '?' placeholder.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static List<CallService> SelectByID(Int64 lngID)
        {
            string strSql;

            strSql = "select * from call_service where id=?";

            CallService oTmp = new CallService();
            return (List<CallService>)oTmp.SelectInternal(new List<CallService>(), strSql, new object[] { lngID });
        }

        #endregion

        #region Metodos de atualizacao do objeto
        /// <summary>
        /// Returns the base Update result cast with as, which yields null whenever that result is
        /// not a CallService.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static CallService Update(CallService objCallService)
        {
            return objCallService.Update() as CallService;
        }

        /// <summary>
        /// Returns the same instance it was given, after the base Insert has run on it.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static CallService Insert(CallService objCallService)
        {

            objCallService.Insert();
            return objCallService;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(CallService objCallService)
        {
            objCallService.Delete();
        }
        #endregion

    }
}
