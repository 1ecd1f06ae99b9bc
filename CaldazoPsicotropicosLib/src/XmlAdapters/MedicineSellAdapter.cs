/*
 * Writes one consumer-sale element to an XmlWriter. Prescription, prescriber and buyer details
 * come from one main ViewSellMedicine row. An item element follows for each row of a shared list
 * that matches that row on sale date, prescription and buyer fields. Matching rows are removed
 * from that list in place, so only rows belonging to other groups remain in it. The sale date
 * closes the element after the items.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    public class MedicineSellAdapter : XmlAdapter
    {
        private ViewSellMedicine mobjViewSellMedicine;
        /// <summary>
        /// The caller's own list, held by reference rather than copied; WriteXml removes the rows
        /// it writes from it.
        /// </summary>
        private List<ViewSellMedicine> mobjViewSellMedicineList;

        public MedicineSellAdapter(ViewSellMedicine viewSellMedicine, List<ViewSellMedicine> viewSellMedicineList)
        {
            // check parameters
            if (viewSellMedicine == null)
                throw new ArgumentNullException("viewSellMedicine");

            if (viewSellMedicineList == null)
                throw new ArgumentNullException("viewSellMedicineList");

            // keep local
            this.mobjViewSellMedicine = viewSellMedicine;
            this.mobjViewSellMedicineList = viewSellMedicineList;
        }

        private bool IsSimilar(ViewSellMedicine viewSellMedicine)
        {
            // Rows belong together only when all eight sale, prescription and buyer fields are
            // equal. Strings compare by value and dates must match to the tick. Prescriber and
            // product fields are not compared.
            if ((mobjViewSellMedicine.SellDate == viewSellMedicine.SellDate) &&
                (mobjViewSellMedicine.PrescriptionNumber == viewSellMedicine.PrescriptionNumber) &&
                (mobjViewSellMedicine.PrescriptionType == viewSellMedicine.PrescriptionType) &&
                (mobjViewSellMedicine.CustomerName == viewSellMedicine.CustomerName) &&
                (mobjViewSellMedicine.CustomerDocumentNumber == viewSellMedicine.CustomerDocumentNumber) &&
                (mobjViewSellMedicine.CustomerDocumentState == viewSellMedicine.CustomerDocumentState) &&
                (mobjViewSellMedicine.CustomerDocumentType == viewSellMedicine.CustomerDocumentType) &&
                (mobjViewSellMedicine.CustomerDispatcher == viewSellMedicine.CustomerDispatcher))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A second call writes the header and date again but no items, because the first call
        /// removed every matching row.
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            // base tag
            xmlWriter.WriteStartElement("saidaMedicamentoVendaAoConsumidor");
            xmlWriter.WriteElementString("tipoReceituarioMedicamento", this.mobjViewSellMedicine.PrescriptionType.ToString());
            xmlWriter.WriteElementString("numeroNotificacaoMedicamento", XmlAdapter.RemoveSymbols(this.mobjViewSellMedicine.PrescriptionNumber.Trim()));
            xmlWriter.WriteElementString("dataPrescricaoMedicamento", this.mobjViewSellMedicine.PrescriptionDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteStartElement("prescritorMedicamento");
            xmlWriter.WriteElementString("nomePrescritor", this.mobjViewSellMedicine.DoctorName.Trim());
            xmlWriter.WriteElementString("numeroRegistroProfissional", this.mobjViewSellMedicine.DoctorProfessionalRegister.ToString().Trim());
            xmlWriter.WriteElementString("conselhoProfissional", this.mobjViewSellMedicine.DoctorProfessionalConcil.Trim());
            xmlWriter.WriteElementString("UFConselho", this.mobjViewSellMedicine.DoctorConcilState.Trim());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteElementString("usoMedicamento", this.mobjViewSellMedicine.UseType.ToString());
            xmlWriter.WriteStartElement("compradorMedicamento");
            xmlWriter.WriteElementString("nomeComprador", this.mobjViewSellMedicine.CustomerName.Trim());
            xmlWriter.WriteElementString("tipoDocumento", this.mobjViewSellMedicine.CustomerDocumentType.ToString().Trim());
            xmlWriter.WriteElementString("numeroDocumento", this.mobjViewSellMedicine.CustomerDocumentNumber.Trim());
            xmlWriter.WriteElementString("orgaoExpedidor", XmlAdapter.TrimToLetters(this.mobjViewSellMedicine.CustomerDispatcher.Trim()));
            xmlWriter.WriteElementString("UFEmissaoDocumento", this.mobjViewSellMedicine.CustomerDocumentState.Trim());
            xmlWriter.WriteEndElement();

            // find similar
            int length = this.mobjViewSellMedicineList.Count, index;
            ViewSellMedicine viewSellMedicine;
            // The count is fixed before the loop, so each row present at the start is taken from
            // index 0 exactly once: a matching row is written and dropped, any other is moved to
            // the end. Example: for [A, B, C] where A and C match, A is written, B goes to the
            // back giving [C, B], C is written, and [B] remains with its order kept.
            for (index = 0; index < length; index += 1)
            {
                // take top
                viewSellMedicine = this.mobjViewSellMedicineList[0];

                // remove from top until list is empty
                this.mobjViewSellMedicineList.RemoveAt(0);

                // check
                if (IsSimilar(viewSellMedicine))
                {
                    // One element per matching row. If nothing matches, the sale element is
                    // written with no items.
                    xmlWriter.WriteStartElement("medicamentoVenda");
                    xmlWriter.WriteElementString("registroMSMedicamento", Utils.Clean.RemoveSymbols(viewSellMedicine.ProductMS).Trim());
                    xmlWriter.WriteElementString("numeroLoteMedicamento", viewSellMedicine.ManufactureGroupNumber.Trim().ToUpper());
                    xmlWriter.WriteElementString("quantidadeMedicamento", viewSellMedicine.SellLength.ToString());
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    this.mobjViewSellMedicineList.Add(viewSellMedicine);
                }
            }

            // end date
            xmlWriter.WriteElementString("dataVendaMedicamento", this.mobjViewSellMedicine.SellDate.ToString("yyyy-MM-dd"));
            // Closes the element opened first, after the sale date that follows the items.
            xmlWriter.WriteEndElement();
        }
    }
}
