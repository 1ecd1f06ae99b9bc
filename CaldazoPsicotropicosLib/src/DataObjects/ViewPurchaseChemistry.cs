/*
 * Reads VW_PURCHASE_CHEMISTRY through getter-only properties. Each row carries the ticket sale
 * number, operation type, date and origin and destination CNPJs, together with the product DCB
 * code, manufacture group number, supplier CNPJ, and the purchased quantity, measure type and
 * date. SelectAll returns every row, and SelectByMessage keeps those whose PURCHASE_DATE falls
 * inside a TopMessage's period. No key or read-only columns are declared, and nothing here writes
 * to the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
    public class ViewPurchaseChemistry : PsicoDataObject
    {

        public ViewPurchaseChemistry()
            : base("VW_PURCHASE_CHEMISTRY")
        {
        }

        public long TopMessageID
        {
            get { return Convert.ToInt64(this["top_message_id"]); }
        }

        public long TicketSaleNumber
        {
            get { return Convert.ToInt64(this["TICKET_SALE_NUMBER"]); }
        }

        public long TicketSaleOperationType
        {
            get { return Convert.ToInt64(this["TICKET_SALE_OPERATION_TYPE"]); }
        }

        public DateTime TicketSaleDate
        {
            get { return Convert.ToDateTime(this["TICKET_SALE_DATE"]); }
        }

        /// <summary>
        /// CNPJ values are returned exactly as the view stores them, with no symbols removed.
        /// </summary>
        public string TicketSaleOriginCNPJ
        {
            get { return Convert.ToString(this["TICKET_SALE_ORIGIN_CNPJ"]); }
        }

        public string TicketSaleDestinyCNPJ
        {
            get { return Convert.ToString(this["TICKET_SALE_DESTINY_CNPJ"]); }
        }

        public string CodeDCB
        {
            get { return Convert.ToString(this["PRODUCT_CODE_DCB"]); }
        }

        public string ManufactureGroupNumber
        {
            get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); }
        }

        public string SupplierCNPJ
        {
            get { return Convert.ToString(this["SUPPLIER_COMPANY_CNPJ"]); }
        }

        /// <summary>
        /// The quantity is read as a double, so fractional amounts are kept.
        /// </summary>
        public double PurchaseLength
        {
            get { return Convert.ToDouble(this["PURCHASE_LENGTH"]); }
        }

        public long PurchaseMeasureType
        {
            get { return Convert.ToInt64(this["PURCHASE_MEASURE_TYPE"]); }
        }

        public DateTime PurchaseDate
        {
            get { return Convert.ToDateTime(this["PURCHASE_DATE"]); }
        }

        /// <summary>
        /// Retorna todas as compras de insumos farmaceuticos
        /// </summary>
        /// <returns>Lista de Compras</returns>
        public static List<ViewPurchaseChemistry> SelectAll()
        {
            string strSQL = @"SELECT * FROM VW_PURCHASE_CHEMISTRY";

            // The query runs with no parameters, so the whole view is returned.
            return new ViewPurchaseChemistry().SelectInternal(new List<ViewPurchaseChemistry>(), strSQL) as List<ViewPurchaseChemistry>;
        }

        /// <summary>
        /// Retorna todas as compras de insumos por mensagem
        /// </summary>
        /// <param name="topMessage">Mensagem que será objeto de pesquisa</param>
        /// <returns>Lista de Compras</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static List<ViewPurchaseChemistry> SelectByMessage(TopMessage topMessage)
        {
            ViewPurchaseChemistry medicinePurchase = new ViewPurchaseChemistry();
            List<ViewPurchaseChemistry> lstPurchase = new List<ViewPurchaseChemistry>();

            // Both ends of the period are inclusive, so a purchase dated exactly at EndDate is
            // kept. StartDate binds to the first placeholder and EndDate to the second.
            string strSQL = @"SELECT * FROM VW_PURCHASE_CHEMISTRY WHERE ((PURCHASE_DATE >= ?) AND (PURCHASE_DATE <= ?))";

            return medicinePurchase.SelectInternal(lstPurchase, strSQL, topMessage.StartDate, topMessage.EndDate) as List<ViewPurchaseChemistry>;
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ViewPurchaseChemistry();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields
        {
            // Empty arrays leave the view without any primary key or read-only column.
            get { return new string[] { }; }
        }
    }

}
