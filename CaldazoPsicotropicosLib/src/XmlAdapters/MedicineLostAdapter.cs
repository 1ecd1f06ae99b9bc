using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using System.Xml;
using Caldazo.Psicotropicos.Lib;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// Classe que encapsula as informações de 
    /// perda para a LIB
    /// </summary>
    public class MedicineLostAdapter : XmlAdapter
    {

        ///<summary>
        ///atributo de viewLostMedicine encapsulado
        ///</summary>  
        private ViewLostMedicine mobjViewLostMedicine;

        ///<summary>
        ///atributo de Lista viewLostMedicineList encapsulado
        ///</summary>  
        private List<ViewLostMedicine> mobjViewLostMedicineList;

        /// <summary>
        /// Cria uma nova instância de MedicineLostAdapter 
        /// </summary>  
        public MedicineLostAdapter(ViewLostMedicine viewLostMedicine, List<ViewLostMedicine> viewLostMedicineList)
        {
            // Both arguments are required; the single loss to write and the list it belongs to are
            // kept as given.
            if (viewLostMedicine == null)
            {
                throw new ArgumentNullException("viewLostMedicine");
            }

            if (viewLostMedicineList == null)
            {
                throw new ArgumentNullException("viewLostMedicineList");
            }

            mobjViewLostMedicine = viewLostMedicine;
            mobjViewLostMedicineList = viewLostMedicineList;
        }


        ///<summary>
        ///retorna se a perda tem a mesma data da outra passada por parametro
        ///</summary>  
        /// <param name="viewLostMedicine">a viewLostMedicine com a qual esta viewLostMedicine é comparada.</param>
        private bool IsSimilar(ViewLostMedicine viewLostMedicine)
        {
            if (mobjViewLostMedicine.LostDate == viewLostMedicine.LostDate)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Escreve a perda no formato XML da LIB.        
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Element order is fixed: reason, then the medicine block, then the loss date.
            xmlWriter.WriteStartElement("saidaMedicamentoPerda");
            xmlWriter.WriteElementString("motivoPerdaMedicamento", mobjViewLostMedicine.Motive.ToString());
            //removi o objeto inicial da lista para escrever os itens internos.
            mobjViewLostMedicineList.RemoveAt(0);

            xmlWriter.WriteStartElement("medicamentoPerda");

            // The MS registration has its symbols removed and is trimmed, and the batch number is
            // trimmed and upper-cased.
            xmlWriter.WriteElementString("registroMSMedicamento", Clean.RemoveSymbols(mobjViewLostMedicine.ProductMS).Trim());
            xmlWriter.WriteElementString("numeroLoteMedicamento", mobjViewLostMedicine.ManufactureGroupNumber.Trim().ToUpper());
            xmlWriter.WriteElementString("quantidadeMedicamento", mobjViewLostMedicine.LostLength.ToString());
          

            xmlWriter.WriteEndElement();

            // The date is written as year-month-day, so a loss on 5 March 2010 becomes 2010-03-05.
            xmlWriter.WriteElementString("dataPerdaMedicamento", mobjViewLostMedicine.LostDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteEndElement();

        }


    }
}
