/*
 * Maps rows of the PURCHASE table onto a data object whose properties read and write named columns
 * through the base indexer. Rows are loaded by id, or by ticket sale id together with purchase
 * date. The static Insert, Update and Delete wrappers carry DataObjectMethod attributes and call
 * the matching instance methods on the object they are given. MoveToTopMessage acts on the table
 * as a whole, setting one top message id on every purchase whose date falls inside a closed range.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Purchase : PsicoDataObject
    {
        #region "Constructor"

        public Purchase()
            : base("PURCHASE")
        {
            // Every new instance, including the one the id constructor builds through this(),
            // starts with top_message_id set to 0.
            this.TopMessageID = 0;
        }

        public Purchase(Int64 lngID)
            :
            this()
        {
            string strSQL = "SELECT * FROM purchase where id=?";

            // lngID is bound to the single ? placeholder of the query.
            base.SelectInternal(strSQL, lngID);
        }

        public static Purchase GetFromTicketSaleDate(Int64 lngTicketSaleID,
                                                     DateTime dtPurchaseDate)
        {
            Purchase SelectInstance = new Purchase();
            string strSQL = "SELECT * FROM purchase where ticket_sale_id=? and purchase_date=?";

            SelectInstance.SelectInternal(strSQL, new object[] { lngTicketSaleID, dtPurchaseDate });
            // An Id of 0 or below counts as no match, so the caller gets null instead of an empty
            // object. The purchase date must equal purchase_date exactly as the database compares
            // it.
            if (SelectInstance.Id > 0)
                return SelectInstance;
            else
                return null;
        }

        #endregion

        #region "Properties"

        public Int64 Id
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

        public Int64 TopMessageID
        {
            get
            {
                return Convert.ToInt64(this["top_message_id"]);
            }
            set
            {
                this["top_message_id"] = value;
            }
        }

        public Int64 TicketSaleId
        {
            get
            {
                return Convert.ToInt64(this["TICKET_SALE_ID"]);
            }
            set
            {
                this["TICKET_SALE_ID"] = value;
            }
        }

        public DateTime PurchaseDate
        {
            get
            {
                return Convert.ToDateTime(this["PURCHASE_DATE"]);
            }
            set
            {
                this["PURCHASE_DATE"] = value;
            }
        }

        #endregion

        #region "PsicoDataObject Methods"

        protected override String[] ReadOnlyFields
        {
            // id is the only column named here, and the same single column is the primary key
            // below.
            get { return new string[] { "id" }; }
        }
        protected override String[] PrimaryKeyFields
        {
            get
            {
                return new String[] { "id" };
            }
        }

        #endregion

        #region "Methods"
        public static void MoveToTopMessage(Int64 topMessageId,
                                            DateTime dateStart,
                                            DateTime dateEnd)
        {
            // This empty instance is created only so the instance method InternalExecuteNonQuery
            // can be called; its own row is never read.
            Purchase objData = new Purchase();

            // Both ends are inclusive, so a purchase stamped exactly at dateEnd is moved too. If
            // dateStart is later than dateEnd, no row matches and nothing changes.
            string strsql = "UPDATE PURCHASE SET TOP_MESSAGE_ID = ? WHERE ((PURCHASE_DATE >= ?) AND (PURCHASE_DATE <= ?))";

            objData.InternalExecuteNonQuery(strsql, topMessageId, dateStart, dateEnd);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Purchase> SelectAll()
        {
            Purchase objData = new Purchase();
            List<Purchase> objList = new List<Purchase>();

            // The as cast yields null if SelectInternal returns anything other than a
            // List<Purchase>.
            return objData.SelectInternal(objList, "select * from PURCHASE") as List<Purchase>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Purchase Insert(Purchase concentrator)
        {
            // The argument's own Insert is called, so a null argument throws
            // NullReferenceException. A result that is not a Purchase comes back as null.
            return concentrator.Insert() as Purchase;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Purchase Update(Purchase concentrator)
        {
            return concentrator.Update() as Purchase;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Purchase concentrator)
        {
            concentrator.Delete();
        }

        public override DataObject CreateNew()
        {
            // The new object already has top_message_id set to 0 by the constructor.
            return new Purchase();
        }
        #endregion

    }
}
