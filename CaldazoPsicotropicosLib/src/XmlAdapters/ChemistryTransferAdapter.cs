using System;
using System.Xml;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// Writes one transfer note and every transfer of the same day as a saidaInsumoTransferencia
    /// element.
    /// </summary>
    public class ChemistryTransferAdapter : XmlAdapter
    {
        #region variables
        /// <summary>
        /// Referencia a um objeto do tipo ViewTransferChemistry
        /// </summary>
        private ViewTransferChemistry mobjViewTransferChemistry;

        /// <summary>
        /// Lista de objetos do tipo ViewTransferChemistry 
        /// </summary>
        private List<ViewTransferChemistry> mobjViewTransferChemistryList;
        #endregion

        #region constructor
        /// <param name="viewTransferChemistry">transferencia de insumo a ser enviada</param>
        /// <param name="viewTransferChemistryList">lista de transferencias de insumo</param>
        public ChemistryTransferAdapter(ViewTransferChemistry viewTransferChemistry, List<ViewTransferChemistry> viewTransferChemistryList)
        {
            // Both arguments are required, and the list is changed during WriteXml.
            if (viewTransferChemistry == null)
                throw new ArgumentNullException("viewTransferChemistry");

            if (viewTransferChemistryList == null)
                throw new ArgumentNullException("viewTransferChemistryList");

            /* Objeto corrente */
            this.mobjViewTransferChemistry = viewTransferChemistry;

            /* Lista de objetos*/
            this.mobjViewTransferChemistryList = viewTransferChemistryList;
        }
        #endregion

        #region private method
        /// <summary>
        /// Verifica se a transferencia é igual a anterior.
        /// </summary>
        private bool IsSimilar(ViewTransferChemistry viewTransferChemistry)
        {
            /* a nota e do mesmo dia */
            if (this.mobjViewTransferChemistry.TransferDate == viewTransferChemistry.TransferDate)
                return true;
            else
                return false;
        }
        #endregion

        #region implemented WriteXML()
        /// <summary>
        /// Implementacao dos métodos de serialização do XML de insumos
        /// </summary>
        /// <param name="xmlWriter">Escritor do XML</param>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            // The order of elements below follows the regulator's schema, so reordering them
            // changes the document.
            xmlWriter.WriteStartElement("saidaInsumoTransferencia");

            /* <notaFiscalTransferenciaInsumo> */
            xmlWriter.WriteStartElement("notaFiscalTransferenciaInsumo");

            /* numero da nota fiscal de transferencia */
            xmlWriter.WriteElementString("numeroNotaFiscal", this.mobjViewTransferChemistry.TicketSaleNumber.ToString().Trim().ToUpper());

            /* tipo de operacao da nota fiscal de transferencia */
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", this.mobjViewTransferChemistry.TicketSaleOperationType.ToString());

            /* data da nota fiscal de transferencia */
            xmlWriter.WriteElementString("dataNotaFiscal", this.mobjViewTransferChemistry.TicketSaleDate.ToString("yyyy-MM-dd"));

            /* CNPJ FARMACIA */
            /* cnpj de origem da nota fiscal de transferencia */
            xmlWriter.WriteElementString("cnpjOrigem", Clean.RemoveSymbols(this.mobjViewTransferChemistry.TicketSaleOriginCNPJ).Trim());

            /* cnpj de destino da nota fiscal de transferencia */
            xmlWriter.WriteElementString("cnpjDestino", Clean.RemoveSymbols(this.mobjViewTransferChemistry.TicketSaleDestinyCNPJ).Trim());

            xmlWriter.WriteEndElement();
            /* </notaFiscalTransferenciaInsumo> */

            /* verificar se a nota é do mesmo dia */
            for (int i = 0, iCount = this.mobjViewTransferChemistryList.Count; i < iCount; i++)
            {
                // Index 0 is correct because the entry just read is removed before the next
                // iteration.
                ViewTransferChemistry viewTransferChemistry = this.mobjViewTransferChemistryList[0];
                this.mobjViewTransferChemistryList.RemoveAt(0);

                /* <substanciaInsumoTransferencia> */
                if (this.IsSimilar(viewTransferChemistry))
                {
                    xmlWriter.WriteStartElement("substanciaInsumoTransferencia");

                    /* <insumoTransferencia> */
                    xmlWriter.WriteStartElement("insumoTransferencia");

                    /* INSUMO */

                    /* codigo DCB do produto */
                    xmlWriter.WriteElementString("codigoInsumo", Clean.RemoveSymbols(viewTransferChemistry.CodeDCB).Trim());

                    /* numero do grupo de fabricacao */
                    xmlWriter.WriteElementString("numeroLoteInsumo", viewTransferChemistry.ManufactureGroupNumber.Trim().ToUpper());

                    /* CNPJ do FORNECEDOR */
                    xmlWriter.WriteElementString("insumoCNPJFornecedor", Clean.RemoveSymbols(viewTransferChemistry.SupplierCNPJ).Trim());

                    xmlWriter.WriteEndElement();
                    /* </insumoTransferencia> */

                    /* TRANSFERENCIA */

                    /* quantidade do insumo */
                    xmlWriter.WriteElementString("quantidadeInsumoTransferencia", FormatDouble(viewTransferChemistry.TransferLength));

                    /* tipo de unidade */
                    xmlWriter.WriteElementString("tipoUnidadeTransferencia", viewTransferChemistry.TransferMeasureType.ToString());

                    xmlWriter.WriteEndElement();
                    /* </substanciaInsumoTransferencia> */
                }
                else
                    this.mobjViewTransferChemistryList.Add(viewTransferChemistry);
            }

            /* data da operacao de transferencia */
            xmlWriter.WriteElementString("dataTransferenciaInsumo", this.mobjViewTransferChemistry.TransferDate.ToString("yyyy-MM-dd"));

            xmlWriter.WriteEndElement();
            /* </saidaInsumoTransferencia> */
        }
        #endregion
    }
}
