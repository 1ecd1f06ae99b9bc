/*
 * Writes one transfer element to an XmlWriter. The invoice header comes from one main
 * ViewTransferMedicine row. An item element follows for each row of a shared list that matches it
 * on transfer date, ticket sale number, ticket sale date and origin CNPJ, and the transfer date
 * comes last. Matched rows are removed from the caller's list, so later readers of that list see
 * only the rows that remain.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    public class MedicineTransferAdapter : XmlAdapter
    {
        private ViewTransferMedicine mobjViewTransferMedicine;
        /// <summary>
        /// Held by reference; WriteXml removes the matched rows from it.
        /// </summary>
        private List<ViewTransferMedicine> mobjViewTransferMedicineList;

        public MedicineTransferAdapter(ViewTransferMedicine viewTransferMedicine, List<ViewTransferMedicine> viewTransferMedicineList)
        {
            // check parameters
            if (viewTransferMedicine == null)
                throw new ArgumentNullException("viewTransferMedicine");

            if (viewTransferMedicineList == null)
                throw new ArgumentNullException("viewTransferMedicineList");

            // keep local
            this.mobjViewTransferMedicine = viewTransferMedicine;
            this.mobjViewTransferMedicineList = viewTransferMedicineList;
        }

        private bool IsSimilar(ViewTransferMedicine viewTransferMedicine)
        {
            // Only these four fields decide a match. Destination CNPJ and operation type are not
            // compared, so the header always shows the main row's values for them.
            if ((mobjViewTransferMedicine.TransferDate == viewTransferMedicine.TransferDate) &&
                (mobjViewTransferMedicine.TicketSaleNumber == viewTransferMedicine.TicketSaleNumber) &&
                (mobjViewTransferMedicine.TicketSaleDate == viewTransferMedicine.TicketSaleDate) &&
                (mobjViewTransferMedicine.TicketSaleOriginCNPJ == viewTransferMedicine.TicketSaleOriginCNPJ))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A second call repeats the header and date but writes no items, since the first call took
        /// every matching row out of the list.
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            // base tag
            xmlWriter.WriteStartElement("saidaMedicamentoTransferencia");
            xmlWriter.WriteStartElement("notaFiscalTransferenciaMedicamento");
            xmlWriter.WriteElementString("numeroNotaFiscal", this.mobjViewTransferMedicine.TicketSaleNumber.ToString().Trim().ToUpper());
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", this.mobjViewTransferMedicine.TicketSaleOperationType.ToString());
            xmlWriter.WriteElementString("dataNotaFiscal", this.mobjViewTransferMedicine.TicketSaleDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteElementString("cnpjOrigem", Utils.Clean.RemoveSymbols(this.mobjViewTransferMedicine.TicketSaleOriginCNPJ).Trim());
            xmlWriter.WriteElementString("cnpjDestino", Utils.Clean.RemoveSymbols(this.mobjViewTransferMedicine.TicketSaleDestinyCNPJ).Trim());
            xmlWriter.WriteEndElement();

            // find similar
            int length = this.mobjViewTransferMedicineList.Count, index;
            ViewTransferMedicine viewTransferMedicine;
            // length is fixed before the loop, so each starting row is examined once even though
            // unmatched rows are appended. Matching rows at the head are written and removed;
            // others rotate to the tail. Example: for [A, B] with only B matching, A moves to the
            // end, B is written, and [A] remains.
            for (index = 0; index < length; index += 1)
            {
                // take top
                viewTransferMedicine = this.mobjViewTransferMedicineList[0];

                // remove from top until list is empty
                this.mobjViewTransferMedicineList.RemoveAt(0);

                // check
                if (IsSimilar(viewTransferMedicine))
                {
                    xmlWriter.WriteStartElement("medicamentoTransferencia");
                    xmlWriter.WriteElementString("registroMSMedicamento", Utils.Clean.RemoveSymbols(viewTransferMedicine.ProductMS).Trim());
                    xmlWriter.WriteElementString("numeroLoteMedicamento", viewTransferMedicine.ManufactureGroupNumber.Trim().ToUpper());
                    // TransferLength comes from an Int64 conversion, so the quantity is written as
                    // a whole number.
                    xmlWriter.WriteElementString("quantidadeMedicamento", viewTransferMedicine.TransferLength.ToString());
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    this.mobjViewTransferMedicineList.Add(viewTransferMedicine);
                }
            }

            // end date
            xmlWriter.WriteElementString("dataTransferenciaMedicamento", this.mobjViewTransferMedicine.TransferDate.ToString("yyyy-MM-dd"));
            // Closes the transfer element, after the transfer date that follows the items.
            xmlWriter.WriteEndElement();
        }
    }
}
