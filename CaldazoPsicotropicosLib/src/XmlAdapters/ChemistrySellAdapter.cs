/*
 * Writes one consumer-sale element of the chemistry XML. The prescription, prescriber, buyer and
 * sale date come from a single sale record. Each record in the shared list that IsSimilar matches
 * to that sale becomes a substance entry. WriteXml consumes the list it was given: it removes the
 * records that match and keeps the records of other sales in their original order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// Classe para com os dados para criar um XML para o Mapa de balanco dinamico.
    /// </summary>
    public class ChemistrySellAdapter : XmlAdapter
    {
        /// <summary>
        /// This sale supplies the header fields, and list records are matched against it.
        /// </summary>
        private Caldazo.Psicotropicos.Lib.DataObjects.ViewSellChemistry mobjViewSellChemistry;
        /// <summary>
        /// The caller's list is stored by reference, so the removals done in WriteXml show up in
        /// the caller's list.
        /// </summary>
        private List<Caldazo.Psicotropicos.Lib.DataObjects.ViewSellChemistry> mobjViewSellChemistryList;

        public ChemistrySellAdapter(ViewSellChemistry viewSellChemistry, List<ViewSellChemistry> viewSellChemistryList)
        {
            // Both arguments are required, and a null throws ArgumentNullException with the
            // parameter's name.
            if (viewSellChemistry == null)
            {
                throw new ArgumentNullException("viewSellChemistry");
            }

            if (viewSellChemistryList == null)
            {
                throw new ArgumentNullException("viewSellChemistryList");
            }

            this.mobjViewSellChemistry = viewSellChemistry;
            this.mobjViewSellChemistryList = viewSellChemistryList;
        }

        private bool IsSimilar(ViewSellChemistry viewSellChemistry)
        {
            // Two records count as the same sale when sale date, prescription number and type, and
            // the buyer's name and document fields all match; prescriber and prescription date are
            // not compared.
            if (this.mobjViewSellChemistry.SellDate == viewSellChemistry.SellDate
                && this.mobjViewSellChemistry.PrescriptionNumber == viewSellChemistry.PrescriptionNumber 
                && this.mobjViewSellChemistry.PrescriptionType == viewSellChemistry.PrescriptionType 
                && this.mobjViewSellChemistry.CustomerDispatcher == viewSellChemistry.CustomerDispatcher 
                && this.mobjViewSellChemistry.CustomerDocumentNumber == viewSellChemistry.CustomerDocumentNumber
                && this.mobjViewSellChemistry.CustomerDocumentState == viewSellChemistry.CustomerDocumentState 
                && this.mobjViewSellChemistry.CustomerDocumentType == viewSellChemistry.CustomerDocumentType 
                && this.mobjViewSellChemistry.CustomerName == viewSellChemistry.CustomerName)
                return true;

            return false;
        }

        public override void WriteXml(XmlWriter xmlWriter)
        {   
            xmlWriter.WriteStartElement("saidaInsumoVendaAoConsumidor");
            xmlWriter.WriteElementString("tipoReceituarioInsumo", this.mobjViewSellChemistry.PrescriptionType.ToString());
            xmlWriter.WriteElementString("numeroNotificacaoInsumo", this.mobjViewSellChemistry.PrescriptionNumber.ToString().Trim());
            // Dates are written as yyyy-MM-dd, with no time part.
            xmlWriter.WriteElementString("dataPrescricaoInsumo", this.mobjViewSellChemistry.PrescriptionDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteStartElement("prescritorInsumo");
            xmlWriter.WriteElementString("nomePrescritor", this.mobjViewSellChemistry.DoctorName.Trim());
            xmlWriter.WriteElementString("numeroRegistroProfissional", this.mobjViewSellChemistry.DoctorProfessionalRegister.ToString().Trim());
            xmlWriter.WriteElementString("conselhoProfissional", this.mobjViewSellChemistry.DoctorProfessionalConcil.Trim());
            xmlWriter.WriteElementString("UFConselho", this.mobjViewSellChemistry.DoctorConcilState.Trim());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteElementString("usoInsumo", this.mobjViewSellChemistry.UseType.ToString());
            xmlWriter.WriteStartElement("compradorInsumo");
            xmlWriter.WriteElementString("nomeComprador", this.mobjViewSellChemistry.CustomerName.Trim());
            xmlWriter.WriteElementString("tipoDocumento", this.mobjViewSellChemistry.CustomerDocumentType.ToString());
            xmlWriter.WriteElementString("numeroDocumento", this.mobjViewSellChemistry.CustomerDocumentNumber.Trim());
            xmlWriter.WriteElementString("orgaoExpedidor", XmlAdapter.TrimToLetters(this.mobjViewSellChemistry.CustomerDispatcher.Trim()));
            xmlWriter.WriteElementString("UFEmissaoDocumento", this.mobjViewSellChemistry.CustomerDocumentState.Trim());
            xmlWriter.WriteEndElement();

            // The count is taken before the loop because the list shrinks and grows inside it;
            // each record present at the start is taken from the front exactly once.
            int intRegistros = this.mobjViewSellChemistryList.Count;
            
            ViewSellChemistry viewSellChemistry;
            
            for (int count = 0; count < intRegistros; count++)
            {
                // Example: with list [A, B, C] where A and C match, A is written and dropped, B is
                // moved to the end, C is written and dropped, and [B] is left.
                viewSellChemistry = (ViewSellChemistry)this.mobjViewSellChemistryList[0];
                this.mobjViewSellChemistryList.RemoveAt(0);
                
                if (IsSimilar(viewSellChemistry))
                {
                    xmlWriter.WriteStartElement("substanciaInsumoVendaAoConsumidor");
                    xmlWriter.WriteStartElement("insumoVendaAoConsumidor");
                    xmlWriter.WriteElementString("codigoInsumo", Utils.Clean.RemoveSymbols(viewSellChemistry.CodeDCB).Trim());
                    xmlWriter.WriteElementString("numeroLoteInsumo", viewSellChemistry.ManufactureGroupNumber.Trim().ToUpper());
                    xmlWriter.WriteElementString("insumoCNPJFornecedor", Utils.Clean.RemoveSymbols(viewSellChemistry.SupplierCNPJ).Trim());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteElementString("quantidadeDeInsumoPorUnidadeFarmacotecnica", XmlAdapter.FormatDouble(viewSellChemistry.SellLength));
                    xmlWriter.WriteElementString("unidadeDeMedidaDoInsumo", viewSellChemistry.SellMeasureType.ToString());
                    xmlWriter.WriteElementString("unidadeFarmacotecnica", viewSellChemistry.SellSubMeasureType.ToString());
                    // The unit count uses the "0.0" pattern, while the per-unit quantity above
                    // uses FormatDouble's default.
                    xmlWriter.WriteElementString("quantidadeDeUnidadesFarmacotecnicas", XmlAdapter.FormatDouble(viewSellChemistry.SellSubLength, @"0.0"));
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    this.mobjViewSellChemistryList.Add(viewSellChemistry);
                }
            }
            
            // The sale date follows all the substance entries, and the final WriteEndElement
            // closes the saidaInsumoVendaAoConsumidor element opened at the start.
            xmlWriter.WriteElementString("dataVendaInsumo", this.mobjViewSellChemistry.SellDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteEndElement();
        }    
    }
}
