/*
 * Reads rows of the VW_TRANSFER_CHEMISTRY view as objects with getter-only properties, each
 * converting one named column. Rows come back either all at once or filtered by the start and end
 * dates of a TopMessage. The empty key and read-only lists declare no key columns for the view. It
 * parallels ViewTransferMedicine, but names the product by a DCB code, adds supplier and
 * measure-type columns, and converts the transfer length to Double.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewTransferChemistry : PsicoDataObject
    {
        #region "Constructor"

        public ViewTransferChemistry()
            : base("VW_TRANSFER_CHEMISTRY")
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

        public String CodeDCB
        {
            get
            {
                return Convert.ToString(this["PRODUCT_CODE_DCB"]);
            }
        }

        public String ManufactureGroupNumber
        {
            get
            {
                return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]);
            }
        }

        public String SupplierCNPJ
        {
            get
            {
                return Convert.ToString(this["SUPPLIER_CNPJ"]);
            }
        }

        /// <summary>
        /// Converted to Double, so a value such as 2.5 comes back unchanged, whereas the medicine
        /// view converts its length to Int64.
        /// </summary>
        public Double TransferLength
        {
            get
            {
                return Convert.ToDouble(this["TRANSFER_LENGTH"]);
            }
        }

        public Int64 TransferMeasureType
        {
            get
            {
                return Convert.ToInt64(this["TRANSFER_MEASURE_TYPE"]);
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

        public static List<ViewTransferChemistry> SelectAll()
        {
            // No filter and no ORDER BY, so rows arrive in whatever order the database returns the
            // view.
            return new ViewTransferChemistry().SelectInternal(new List<ViewTransferChemistry>(), "SELECT * FROM VW_TRANSFER_CHEMISTRY") as List<ViewTransferChemistry>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewTransferChemistry> SelectByMessage(TopMessage topMessage)
        {
            ViewTransferChemistry dataobject = new ViewTransferChemistry();
            List<ViewTransferChemistry> datalist = new List<ViewTransferChemistry>();
            // Both bounds come from the TopMessage and are inclusive. A null topMessage throws
            // NullReferenceException when its dates are read.
            string strsql = "SELECT * FROM VW_TRANSFER_CHEMISTRY WHERE ((TRANSFER_DATE >= ?) AND (TRANSFER_DATE <= ?))";

            return dataobject.SelectInternal(datalist,
                                             strsql,
                                             topMessage.StartDate, topMessage.EndDate) as List<ViewTransferChemistry>;
        }

        public override DataObject CreateNew()
        {
            // A new, empty view object with no columns set.
            return new ViewTransferChemistry();
        }

        #endregion

        #region "PsicoDataObject Methods"

        protected override String[] ReadOnlyFields
        {
            // Empty arrays: the view declares no read-only or key columns, matching its
            // getter-only properties.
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
