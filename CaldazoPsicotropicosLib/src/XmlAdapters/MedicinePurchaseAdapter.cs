/*
 * Writes one incoming medicine invoice as XML. The header comes from a reference
 * ViewPurchaseMedicine. Then comes one item for each list entry with the same purchase date,
 * invoice number and origin CNPJ, and finally the receipt date. WriteXml consumes the shared list:
 * matching entries are removed, and the others are moved to the back. The list that remains holds
 * only other invoices' entries, in their original order.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters {
    /// <summary>
    /// Adapta estrutura de xml para ViewPurchaseMedicine
    /// </summary>
    public class MedicinePurchaseAdapter : XmlAdapter {


        /// <summary>
        /// Reference entry: supplies the header fields and is the key that IsSimilar compares each
        /// list entry against.
        /// </summary>
        private ViewPurchaseMedicine mobjViewPurchaseMedicine;
        /// <summary>
        /// Caller-owned list that WriteXml changes in place.
        /// </summary>
        private List<ViewPurchaseMedicine> mobjViewPurchaseMedicineList;

        /// <summary>
        /// Both arguments are required; a null one throws ArgumentNullException naming it.
        /// </summary>
        public MedicinePurchaseAdapter(ViewPurchaseMedicine viewPurchaseMedicine,List<ViewPurchaseMedicine> viewPurchaseMedicineList) {
            if (viewPurchaseMedicine == null) {
                throw new ArgumentNullException("viewPurchaseMedicine");
            }

            if (viewPurchaseMedicineList == null) {
                throw new ArgumentNullException("viewPurchaseMedicineList");
            }

            mobjViewPurchaseMedicine = viewPurchaseMedicine;
            mobjViewPurchaseMedicineList = viewPurchaseMedicineList;
        }


        /// <summary>
        /// define se a nota fiscal passada é similiar
        /// </summary>
        private bool IsSimilar(ViewPurchaseMedicine viewPurchaseMedicine) {
            // Only purchase date, invoice number and origin CNPJ are compared. Entries that differ
            // only in invoice date or destination CNPJ still count as the same invoice.
            if (viewPurchaseMedicine.PurchaseDate == mobjViewPurchaseMedicine.PurchaseDate && viewPurchaseMedicine.TicketSaleNumber == mobjViewPurchaseMedicine.TicketSaleNumber
              && viewPurchaseMedicine.TicketSaleOriginCNPJ == mobjViewPurchaseMedicine.TicketSaleOriginCNPJ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The outer entradaMedicamentos element wraps the invoice header, the item elements and
        /// the receipt date. The final WriteEndElement closes it.
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter) {

            xmlWriter.WriteStartElement("entradaMedicamentos");
            xmlWriter.WriteStartElement("notaFiscalEntradaMedicamento");
            // The invoice number is trimmed and upper-cased, and both CNPJs go through
            // Clean.RemoveSymbols before being trimmed.
            xmlWriter.WriteElementString("numeroNotaFiscal", mobjViewPurchaseMedicine.TicketSaleNumber.ToString().Trim().ToUpper());
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", mobjViewPurchaseMedicine.TicketSaleOperationType.ToString());
            xmlWriter.WriteElementString("dataNotaFiscal", mobjViewPurchaseMedicine.TicketSaleDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteElementString("cnpjOrigem", Clean.RemoveSymbols(mobjViewPurchaseMedicine.TicketSaleOriginCNPJ).Trim());
            xmlWriter.WriteElementString("cnpjDestino", Clean.RemoveSymbols(mobjViewPurchaseMedicine.TicketSaleDestinyCNPJ).Trim());
            xmlWriter.WriteEndElement();

            // obtem o tamanho da lista
            int lngViewPurchaseMedicineSize = mobjViewPurchaseMedicineList.Count;

            // percorre a lista de products
            for (int i = 0; i < lngViewPurchaseMedicineSize; i++) {
                // obtem o primeiro registro..
                ViewPurchaseMedicine psicoPurchaseMedicine = mobjViewPurchaseMedicineList[0];

                // removido da lista
                mobjViewPurchaseMedicineList.RemoveAt(0);

                // caso for similiar, então adiciona na NF
                if (IsSimilar(psicoPurchaseMedicine)) {
                    // Item for a matching entry. The loop count was taken before the loop, so
                    // entries re-added at the back are not visited twice. For [A, B, A2] with A
                    // and A2 matching, A is written, B moves back giving [A2, B], then A2 is
                    // written, leaving [B].
                    xmlWriter.WriteStartElement("medicamentoEntrada");
                    xmlWriter.WriteElementString("registroMSMedicamento", Clean.RemoveSymbols(psicoPurchaseMedicine.ProductMS).Trim());
                    xmlWriter.WriteElementString("numeroLoteMedicamento", psicoPurchaseMedicine.ManufactureGroupNumber.Trim().ToUpper());
                    xmlWriter.WriteElementString("quantidadeMedicamento", psicoPurchaseMedicine.PurchaseLength.ToString());
                    xmlWriter.WriteEndElement();
                // caso contrario add no final da lista
                } else {
                    // A non-matching entry goes back to the end, so later invoices keep their
                    // entries.
                    mobjViewPurchaseMedicineList.Add(psicoPurchaseMedicine);
                }
            }
            // The receipt date is the reference entry's PurchaseDate, in yyyy-MM-dd form like
            // dataNotaFiscal.
            xmlWriter.WriteElementString("dataRecebimentoMedicamento", mobjViewPurchaseMedicine.PurchaseDate.ToString("yyyy-MM-dd"));            
            xmlWriter.WriteEndElement();
        }
    }
}
