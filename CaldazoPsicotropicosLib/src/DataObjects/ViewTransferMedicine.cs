/*
 * Reads rows of the VW_TRANSFER_MEDICINE view as objects with getter-only properties, each
 * converting one named column. SelectAll returns the whole view. SelectByMessage returns only rows
 * whose transfer date lies between a TopMessage's start and end dates, both included.
 * MedicineTransferAdapter groups these rows by transfer and ticket sale fields and writes one XML
 * element per group.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewTransferMedicine : PsicoDataObject
    {
        #region "Constructor"

        public ViewTransferMedicine()
            : base("VW_TRANSFER_MEDICINE")
        {
        }

        #endregion

        #region "Properties"

        public Int64 TopMessageID
        {
            get
            {
                return Convert.ToInt64(this["top_message_id"]);
            }
        }

        public Int64 TicketSaleNumber
        {
            get
            {
                return Convert.ToInt64(this["TICKET_SALE_NUMBER"]);
            }
        }

        public Int64 TicketSaleOperationType
        {
            get
            {
                return Convert.ToInt64(this["TICKET_SALE_OPERATION_TYPE"]);
            }
        }

        public DateTime TicketSaleDate
        {
            get
            {
                return Convert.ToDateTime(this["TICKET_SALE_DATE"]);
            }
        }

        public String TicketSaleOriginCNPJ
        {
            get
            {
                return Convert.ToString(this["TICKET_SALE_ORIGIN_CNPJ"]);
            }
        }

        public String TicketSaleDestinyCNPJ
        {
            get
            {
                return Convert.ToString(this["TICKET_SALE_DESTINY_CNPJ"]);
            }
        }

        public String ProductMS
        {
            get
            {
                return Convert.ToString(this["PRODUCT_MS"]);
            }
        }

        public String ManufactureGroupNumber
        {
            get
            {
                return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]);
            }
        }

        public Int64 TransferLength
        {
            get
            {
                // Convert.ToInt64 rounds a fractional column value to the nearest integer, with
                // halves going to the even neighbour: 2.5 becomes 2 and 3.5 becomes 4.
                return Convert.ToInt64(this["TRANSFER_LENGTH"]);
            }
        }

        public DateTime TransferDate
        {
            get
            {
                return Convert.ToDateTime(this["TRANSFER_DATE"]);
            }
        }

        #endregion

        #region "Methods"

        public static List<ViewTransferMedicine> SelectAll()
        {
            // Unfiltered and unordered.
            return new ViewTransferMedicine().SelectInternal(new List<ViewTransferMedicine>(), "SELECT * FROM VW_TRANSFER_MEDICINE") as List<ViewTransferMedicine>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewTransferMedicine> SelectByMessage(TopMessage topMessage)
        {
            ViewTransferMedicine dataobject = new ViewTransferMedicine();
            List<ViewTransferMedicine> datalist = new List<ViewTransferMedicine>();
            // Inclusive range. If StartDate equals EndDate, only rows at that exact instant match;
            // if StartDate is after EndDate, none do.
            string strsql = "SELECT * FROM VW_TRANSFER_MEDICINE WHERE ((TRANSFER_DATE >= ?) AND (TRANSFER_DATE <= ?))";

            return dataobject.SelectInternal(datalist,
                                             strsql,
                                             topMessage.StartDate, topMessage.EndDate) as List<ViewTransferMedicine>;
        }

        public override DataObject CreateNew()
        {
            return new ViewTransferMedicine();
        }

        #endregion

        #region "PsicoDataObject Methods"

        protected override String[] ReadOnlyFields
        {
            // No read-only or key columns are declared for the view.
            get { return new string[] { }; }
        }
        protected override String[] PrimaryKeyFields
        {
            get
            {
                return new String[] { };
            }
        }

        #endregion
    }
}
