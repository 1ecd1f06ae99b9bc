using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Summary description for ViewPurchaseMedicine
    /// </summary>
    [DataObject()]
    public class ViewPurchaseMedicine : PsicoDataObject
    {
        /// <summary>
        /// This is a read-only view row with no primary key. The update and delete support of the
        /// base class is not meant for it; only the selects below are.
        /// </summary>
        public ViewPurchaseMedicine() : base("VW_PURCHASE_MEDICINE") { }

        #region Propriedades do Objeto

        /// <summary>
        /// Obtém o Top_Message_id do quadro de mensagem
        /// </summary>
        public long TopMessageID
        {
            // Convert.ToInt64 throws on DBNull, so a null in any numeric or date column of the
            // view fails in the getter instead of returning zero.
            get { return Convert.ToInt64(this["top_message_id".ToString()]); }
        }

        /// <summary>
        /// Obtém o número de omissa, de acordo com o tipo de operação.
        /// </summary>
        public long TicketSaleNumber
        {
            get { return Convert.ToInt64(this["TICKET_SALE_NUMBER".ToString()]); }
        }

        /// <summary>
        /// Obtém a operação referente a nota, se é nota de Venda ou Nota de Compra
        /// </summary>
        public long TicketSaleOperationType
        {
            get { return Convert.ToInt64(this["TICKET_SALE_OPERATION_TYPE".ToString()]); }
        }

        /// <summary>
        /// Obtém a data de lançamento da nota
        /// </summary>
        public DateTime TicketSaleDate
        {
            get { return Convert.ToDateTime(this["TICKET_SALE_DATE".ToString()]); }
        }

        /// <summary>
        /// Obtém o CNPJ de origem da Nota fiscal
        /// </summary>
        public string TicketSaleOriginCNPJ
        {
            // Convert.ToString returns an empty string for DBNull, so the text properties never
            // throw on null columns.
            get { return Convert.ToString(this["TICKET_SALE_ORIGIN_CNPJ".ToString()]); }
        }

        /// <summary>
        /// Obtém o CNPJ de destino da nota fiscal
        /// </summary>
        public string TicketSaleDestinyCNPJ
        {
            get { return Convert.ToString(this["TICKET_SALE_DESTINY_CNPJ".ToString()]); }
        }

        /// <summary>
        /// Obtém o registro de MS
        /// </summary>
        public string ProductMS
        {
            get { return Convert.ToString(this["PRODUCT_MS".ToString()]); }
        }

        /// <summary>
        /// Obtém o lote do produto.
        /// </summary>
        public string ManufactureGroupNumber
        {
            get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER".ToString()]); }
        }

        /// <summary>
        /// Obtém a quantidade total adquirida.
        /// </summary>
        public long PurchaseLength
        {
            get { return Convert.ToInt64(this["PURCHASE_LENGTH".ToString()]); }
        }

        /// <summary>
        /// Obtém a data da aquisição
        /// </summary>
        public DateTime PurchaseDate
        {
            get { return Convert.ToDateTime(this["PURCHASE_DATE".ToString()]); }
        }
        #endregion

        #region Operações com de objeto

        /// <summary>
        /// Obtém todas as aquisições de medicamentos.
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewPurchaseMedicine> SelectAll()
        {
            return (new ViewPurchaseMedicine()).SelectInternal(new List<ViewPurchaseMedicine>(), "SELECT * FROM VW_PURCHASE_MEDICINE") as List<ViewPurchaseMedicine>;
        }

        /// <summary>
        /// Obtém os dados referentes ao quadro de mensagens
        /// </summary>
        /// <param name="topMessage"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewPurchaseMedicine> SelectByMessage(TopMessage topMessage)
        {
            // Both bounds are inclusive. If PURCHASE_DATE also carries a time, purchases made
            // later on the EndDate day fall outside the range unless EndDate itself holds that
            // time.
            return (new ViewPurchaseMedicine()).SelectInternal(
                new List<ViewPurchaseMedicine>(),
                "SELECT * FROM VW_PURCHASE_MEDICINE WHERE (PURCHASE_DATE >= ?) AND (PURCHASE_DATE <= ?)",
                topMessage.StartDate, topMessage.EndDate) as List<ViewPurchaseMedicine>;
        }

        /// <summary>
        /// Não usado por esta classe;
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // The row-loading code of the base class calls this factory to build one object per
            // row.
            return (new ViewPurchaseMedicine());
        }

        #endregion

        #region Propriedades e métodos auxiliares para o NxDataObject

        /// <summary>
        /// Not used in this class
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] {}; 
                
            }
        }

        /// <summary>
        /// Not used in this class
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] {}; }
        }
        #endregion
    }
}
