/*
 * Maps rows of the SELL table, each tied to a customer and a sell date, to Sell objects that read
 * and write columns through the base indexer, with static select, insert, update and delete
 * wrappers. New instances start with top message id zero, and MoveToTopMessage later stamps an id
 * on every sell in a date range with a single UPDATE. GetFromDate loads one instance with
 * SelectInternal and counts it as found only when its Id is positive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{


    /// <summary>
    ///     Represents the a remaining sell of tickets to user.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Sell : PsicoDataObject
    {

        #region "Construtores"

        public Sell()
            : base("SELL")
        {
            // A new sell starts with top message id 0 until MoveToTopMessage assigns one.
            this.TopMessageID = 0;
        }

        public Sell(long id)
            : this()
        {
            // Loads the row whose ID equals id, with the number formatted into the SQL text.
            string objQuery = string.Format("SELECT * FROM SELL WHERE ID={0}", id);
            base.SelectInternal(objQuery);
        }

        #endregion

        #region "Propriedades"

        public long Id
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

        public long TopMessageID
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

        public long CustomerId
        {
            get
            {
                return Convert.ToInt64(this["CUSTOMER_ID"]);
            }
            set
            {
                this["CUSTOMER_ID"] = value;
            }
        }

        public DateTime SellDate
        {
            get
            {
                // There is no DBNull check, so a NULL sell date makes Convert.ToDateTime throw
                // InvalidCastException.
                return Convert.ToDateTime(this["SELL_DATE"]);
            }
            set
            {
                this["SELL_DATE"] = value;
            }
        }
        /// <summary>
        /// Apenas move para o Top Message.
        /// </summary>
        public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd)
        {
            Sell s = new Sell();
            // Both date bounds are inclusive, so an end bound at midnight leaves out sells timed
            // later that day. The parameters bind in the order id, start, end.
            string strQuery = "UPDATE SELL SET TOP_MESSAGE_ID = ? WHERE ((SELL_DATE >= ?) AND (SELL_DATE <= ?))";
            s.InternalExecuteNonQuery(strQuery, topMessageId, dateStart, dateEnd);
        }

        #endregion

        #region "Select"

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            StringBuilder strQueryCreator = new StringBuilder();
            string[] fields = { "ID" };
            strQueryCreator.Append(" SELECT * FROM sell ");
            // Filters on ID only and passes AND then OR to SuperLike, the reverse of the order
            // Doctor uses. There is no ORDER BY, so row order is up to the database.
            strQueryCreator.Append(" WHERE ").Append(
                SQLFormat.SuperLike(fields,
                    strFind,
                    SQLFormat.EnumSQLLogic.AND,
                    SQLFormat.EnumSQLLogic.OR));
            return DataObjectRow.DataSource(strQueryCreator.ToString());
        }


        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Sell> SelectAll()
        {
            // The as cast yields null if SelectInternal returns anything but a List<Sell>.
            return new Sell().SelectInternal(new List<Sell>(), "select * from SELL") as List<Sell>;
        }
        #endregion

        #region "Insert"

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Sell Insert(Sell s)
        {
            // The cast to Sell holds only if the base Insert returns a Sell instance.
            return (Sell)s.Insert();
        }

        #endregion

        #region "Update"

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Sell Update(Sell s)
        {
            return (Sell)s.Update();
        }

        #endregion

        #region "Delete"

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Sell s)
        {
            s.Delete();
        }

        #endregion

        #region "Sobrecargas"

        /// <summary>
        /// Não pode faltar.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            return new Sell();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        #endregion

        #region "Rotinas que não são do padrão"


        /// <summary>
        ///     A classe deve ser instânciada e carregada para esta rotina ser executada.
        /// </summary>
        /// <returns></returns>
        public static Sell GetFromDate(DateTime dtSellDate, long lngCustomerID)
        {
            Sell s = new Sell();
            s.SelectInternal("SELECT * FROM sell where sell_date=? and customer_id=?",
                        dtSellDate, lngCustomerID);
            // Matches the exact sell_date value together with the customer. A positive loaded Id
            // means a row was found; otherwise the method returns null.
            if (s.Id > 0)
            {
                return s;
            }
            return null;
        }

        #endregion
    }
}
