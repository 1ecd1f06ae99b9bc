/*
 * Writes one entradaInsumos element for a purchase invoice. The invoice header comes from a
 * reference ViewPurchaseChemistry, then one substanciaInsumoEntrada is written for each list item
 * from the same invoice, and the element ends with the reference's receipt date. The list is
 * shared with the caller and is consumed as it is written: matching items are removed and the rest
 * stay. Calling WriteXml with the same list for successive invoices therefore writes each item at
 * most once.
 */
using System;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    public class ChemistryPurchaseAdapter : XmlAdapter
    {
        private ViewPurchaseChemistry mobjViewPurchaseChemistry;
        private List<ViewPurchaseChemistry> mobjViewPurchaseChemistryList;

        public ChemistryPurchaseAdapter(ViewPurchaseChemistry viewPurchaseChemistry, List<ViewPurchaseChemistry> viewPurchaseChemistryList)
        {
            // Both constructor arguments are required. Null for either throws
            // ArgumentNullException naming that argument.
            if (viewPurchaseChemistry == null)
            {
                throw new ArgumentNullException("viewPurchaseChemistry");
            }
            if (viewPurchaseChemistryList == null)
            {
                throw new ArgumentNullException("viewPurchaseChemistryList");
            }
            this.mobjViewPurchaseChemistry = viewPurchaseChemistry;
            this.mobjViewPurchaseChemistryList = viewPurchaseChemistryList;
        }

        private bool IsSimilar(ViewPurchaseChemistry viewPurchaseChemistry)
        {
            // Two entries belong to the same invoice when purchase date, invoice date, invoice
            // number and origin CNPJ all match. Destination CNPJ and operation type are not
            // compared.
            if ((this.mobjViewPurchaseChemistry.PurchaseDate == viewPurchaseChemistry.PurchaseDate)
                && (this.mobjViewPurchaseChemistry.TicketSaleDate == viewPurchaseChemistry.TicketSaleDate)
                && (this.mobjViewPurchaseChemistry.TicketSaleNumber == viewPurchaseChemistry.TicketSaleNumber)
                && (this.mobjViewPurchaseChemistry.TicketSaleOriginCNPJ == viewPurchaseChemistry.TicketSaleOriginCNPJ))
            {
                return true;
            }
            return false;
        }

        public override void WriteXml(System.Xml.XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("entradaInsumos");
            xmlWriter.WriteStartElement("notaFiscalEntradaInsumo");

            // The invoice number is trimmed and upper-cased, dates use yyyy-MM-dd, and CNPJs pass
            // through Clean.RemoveSymbols and Trim.
            xmlWriter.WriteElementString("numeroNotaFiscal",
                mobjViewPurchaseChemistry.TicketSaleNumber.ToString().Trim().ToUpper());
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal",
                mobjViewPurchaseChemistry.TicketSaleOperationType.ToString());
            xmlWriter.WriteElementString("dataNotaFiscal",
                mobjViewPurchaseChemistry.TicketSaleDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteElementString("cnpjOrigem",
                Clean.RemoveSymbols(mobjViewPurchaseChemistry.TicketSaleOriginCNPJ).Trim());
            xmlWriter.WriteElementString("cnpjDestino",
                Clean.RemoveSymbols(mobjViewPurchaseChemistry.TicketSaleDestinyCNPJ).Trim());
            xmlWriter.WriteEndElement(); //notaFiscalEntradaInsumo

            // i holds the count taken before the loop, so exactly that many items are taken from
            // the front. Non-matching items are re-added at the back, which restores their
            // relative order once the loop ends. Example: for [A, B, C] where only B matches, B is
            // written and [A, C] remains.
            for (int i = this.mobjViewPurchaseChemistryList.Count, z = 0; z < i; z++)
            {
                ViewPurchaseChemistry obj = this.mobjViewPurchaseChemistryList[0];
                this.mobjViewPurchaseChemistryList.RemoveAt(0);

                if (IsSimilar(obj))
                {
                    xmlWriter.WriteStartElement("substanciaInsumoEntrada");
                    xmlWriter.WriteStartElement("insumoEntrada");
                    xmlWriter.WriteElementString("codigoInsumo",
                        Clean.RemoveSymbols(obj.CodeDCB).Trim());
                    xmlWriter.WriteElementString("numeroLoteInsumo",
                        obj.ManufactureGroupNumber.Trim().ToUpper());
                    xmlWriter.WriteElementString("insumoCNPJFornecedor",
                        Clean.RemoveSymbols(obj.SupplierCNPJ).Trim());
                    xmlWriter.WriteEndElement(); //insumoEntrada

                    // The quantity is formatted by the base class's FormatDouble, and the unit
                    // type is written with its ToString.
                    xmlWriter.WriteElementString("quantidadeInsumoEntrada",
                        FormatDouble(obj.PurchaseLength));
                    xmlWriter.WriteElementString("tipoUnidadeEntrada",
                        obj.PurchaseMeasureType.ToString());

                    xmlWriter.WriteEndElement(); //substanciaInsumoEntrada
                }
                else
                {
                    this.mobjViewPurchaseChemistryList.Add(obj);
                }
            }
            
            // The receipt date follows all the substance elements inside entradaInsumos, and it is
            // taken from the reference entry rather than from the list items.
            xmlWriter.WriteElementString("dataRecebimentoInsumo",
                mobjViewPurchaseChemistry.PurchaseDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteEndElement(); //entradaInsumos
        }
    }
}
