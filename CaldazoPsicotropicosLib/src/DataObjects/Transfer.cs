/*
 * Maps rows of the TRANSFER table, each linked to a ticket sale and a transfer date, to Transfer
 * objects that read and write columns through the base indexer. Static wrappers pass select,
 * insert, update and delete to the base class. MoveToTopMessage stamps a top message id on every
 * transfer in a date range, and GetFromTicketSale finds the transfer for one ticket sale. New
 * instances start with top message id zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data.Odbc;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    ///     Represents a Transfer of tickets from one customer to another.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Transfer : PsicoDataObject
    {

        #region "Construtores"

        public Transfer()
            : base("TRANSFER")
        {
            // A new transfer starts with top message id 0 until MoveToTopMessage assigns one.
            this.TopMessageID = 0;
        }

        public Transfer(long lngID)
            : this()
        {
            string objQuery = "SELECT * FROM transfer where id=?";
            // Loads the row whose id equals lngID, bound as a positional parameter.
            base.SelectInternal(objQuery, lngID);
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

        public long TicketSaleId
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

        public DateTime TransferDate
        {
            get
            {
                // There is no DBNull check, so a NULL transfer date makes Convert.ToDateTime throw
                // InvalidCastException.
                return Convert.ToDateTime(this["TRANSFER_DATE"]);
            }
            set
            {
                this["TRANSFER_DATE"] = value;
            }
        }

        #endregion

        #region "TopMessage, move to"
        /// <summary>
        /// Apenas move para o Top Message.
        /// </summary>
        public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd)
        {
            Transfer tf = new Transfer();
            // Both date bounds are inclusive, and the parameters bind in the order id, start, end,
            // the same as in Sell.MoveToTopMessage.
            string strQuery = "UPDATE TRANSFER SET TOP_MESSAGE_ID = ? WHERE ((TRANSFER_DATE >= ?) AND (TRANSFER_DATE <= ?))";
            tf.InternalExecuteNonQuery(strQuery, topMessageId, dateStart, dateEnd);
        }

        #endregion

        #region "Select"

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Transfer> SelectAll()
        {
            // The as cast yields null if SelectInternal returns anything but a List<Transfer>.
            return new Transfer().SelectInternal(new List<Transfer>(), "select * from TRANSFER") as List<Transfer>;
        }
        #endregion

        #region "Insert"

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Transfer Insert(Transfer t)
        {
            // The cast to Transfer holds only if the base Insert returns a Transfer instance.
            return (Transfer)t.Insert();
        }

        #endregion

        #region "Update"

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Transfer Update(Transfer t)
        {
            return (Transfer)t.Update();
        }

        #endregion

        #region "Delete"

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Transfer t)
        {
            t.Delete();
        }

        #endregion

        #region "Sobrecargas"

        /// <summary>
        /// Não pode faltar.
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            return new Transfer();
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

        #region "fora do padrão"

        /// <summary>
        ///     Obtém um objeto transfer, from Ticket sale
        /// </summary>
        /// <param name="lngTicketSaleID"></param>
        /// <returns>Type Null se ele não encontrar nada.
        /// type Transfer se for encontrado o registro </returns>
        public static Transfer GetFromTicketSale(long lngTicketSaleID)
        {
            Transfer t = new Transfer();
            t.SelectInternal("SELECT * FROM transfer where ticket_sale_id=?", lngTicketSaleID);
            // A positive loaded Id means a transfer exists for that ticket sale; otherwise the
            // method returns null.
            if (t.Id > 0)
            {
                return t;
            }
            return null;
        }

        #endregion
    }
}
