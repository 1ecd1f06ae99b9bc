/*
 * Writes the complete SNGPC message XML for one TopMessage. WriteXml first runs all eight view
 * queries with the same message, so every list is loaded before any output is written. It then
 * emits the declaration, a root mensagemSNGPC element in the urn:sngpc-schema namespace, a
 * cabecalho header, and a corpo body with medicamentos and insumos sections. Each section drains
 * its list with a loop that hands the head item and the list to a per-record adapter, relying on
 * that adapter to remove what it wrote.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
	/// <summary>
	/// Summary description for MessageAdapter.
	/// </summary>
	public class MessageAdapter : XmlAdapter
	{

		#region Members

		TopMessage mobjTopMessage;

		#endregion

		#region Constructors

		/// <summary>
		/// The message must be non-null because both the header fields and every query read from
		/// it.
		/// </summary>
		public MessageAdapter(TopMessage objTopMessage)
		{
			// error
			if (objTopMessage == null)
				throw new ArgumentNullException("objTopMessage");

			mobjTopMessage = objTopMessage;
		}
	
		#endregion

		public override void WriteXml(XmlWriter xmlWriter)
		{
			// get info
			List<ViewPurchaseMedicine> ViewPurchaseMedicineList = ViewPurchaseMedicine.SelectByMessage(mobjTopMessage);
			List<ViewSellMedicine> viewSellMedicineList = ViewSellMedicine.SelectByMessage(mobjTopMessage);
			List<ViewTransferMedicine> viewTransferMedicineList = ViewTransferMedicine.SelectByMessage(mobjTopMessage);
			List<ViewLostMedicine> viewLostMedicineList = ViewLostMedicine.SelectByMessage(mobjTopMessage);

			List<ViewPurchaseChemistry> viewPurchaseChemistryList = ViewPurchaseChemistry.SelectByMessage(mobjTopMessage);
			List<ViewSellChemistry> viewSellChemistryList = ViewSellChemistry.SelectByMessage(mobjTopMessage);
			List<ViewTransferChemistry> viewTransferChemistryList = ViewTransferChemistry.SelectByMessage(mobjTopMessage);
			List<ViewLostChemistry> viewLostChemistryList = ViewLostChemistry.SelectByMessage(mobjTopMessage);

			xmlWriter.WriteProcessingInstruction("xml","version=\"1.0\" encoding=\"UTF-8\"");
			xmlWriter.WriteStartElement("mensagemSNGPC", "urn:sngpc-schema");

			// cabecalho
			xmlWriter.WriteStartElement("cabecalho");
			// Document numbers are stripped of symbols and trimmed before being written.
			xmlWriter.WriteElementString("cnpjEmissor", Clean.RemoveSymbols(mobjTopMessage.DrugstoreCNPJ).Trim());
			xmlWriter.WriteElementString("cpfTransmissor", Clean.RemoveSymbols(mobjTopMessage.EmployeeCPF).Trim());
			// Header dates use yyyy-MM-dd and come from the same StartDate and EndDate that bound
			// the sell queries above.
			xmlWriter.WriteElementString("dataInicio", mobjTopMessage.StartDate.ToString("yyyy-MM-dd"));
			xmlWriter.WriteElementString("dataFim", mobjTopMessage.EndDate.ToString("yyyy-MM-dd"));
			xmlWriter.WriteEndElement();

			// corpo
			xmlWriter.WriteStartElement("corpo");
			
				// medicamentos
				xmlWriter.WriteStartElement("medicamentos");
				// Each loop stops only when the list is empty, so an adapter that removed nothing
				// would loop forever; ChemistryLostAdapter, for example, removes one item per
				// call.
				while(ViewPurchaseMedicineList.Count > 0)
				{
					MedicinePurchaseAdapter medicinePurchaseAdapter = new MedicinePurchaseAdapter(ViewPurchaseMedicineList[0], ViewPurchaseMedicineList);
					medicinePurchaseAdapter.WriteXml(xmlWriter);
				}
	
				while(viewSellMedicineList.Count > 0)
				{
					MedicineSellAdapter medicineSellAdapter = new MedicineSellAdapter(viewSellMedicineList[0], viewSellMedicineList);
					medicineSellAdapter.WriteXml(xmlWriter);
				}
				
				while(viewTransferMedicineList.Count > 0)
				{
					MedicineTransferAdapter medicineTransferAdapter = new MedicineTransferAdapter(viewTransferMedicineList[0], viewTransferMedicineList);
					medicineTransferAdapter.WriteXml(xmlWriter);
				}
			
				while(viewLostMedicineList.Count > 0)
				{
					MedicineLostAdapter medicineLostAdapter = new MedicineLostAdapter(viewLostMedicineList[0], viewLostMedicineList);
					medicineLostAdapter.WriteXml(xmlWriter);
				}
			
				// Closes medicamentos before the insumos section opens.
				xmlWriter.WriteEndElement();

				// insumos
				xmlWriter.WriteStartElement("insumos");				
				// Chemical records follow in the same order as medicines: purchases, sales,
				// transfers, then losses.
				while(viewPurchaseChemistryList.Count > 0)
				{
					ChemistryPurchaseAdapter chemistryPurchaseAdapter = new ChemistryPurchaseAdapter(viewPurchaseChemistryList[0], viewPurchaseChemistryList);
					chemistryPurchaseAdapter.WriteXml(xmlWriter);
				}
				
				while(viewSellChemistryList.Count > 0)
				{
					ChemistrySellAdapter chemistrySellAdapter = new ChemistrySellAdapter(viewSellChemistryList[0], viewSellChemistryList);
					chemistrySellAdapter.WriteXml(xmlWriter);
				}
				
				while(viewTransferChemistryList.Count > 0)
				{
					ChemistryTransferAdapter chemistryTransferAdapter = new ChemistryTransferAdapter(viewTransferChemistryList[0], viewTransferChemistryList);
					chemistryTransferAdapter.WriteXml(xmlWriter);
				}

				while(viewLostChemistryList.Count > 0)
				{
					ChemistryLostAdapter chemistryLostAdapter = new ChemistryLostAdapter(viewLostChemistryList[0], viewLostChemistryList);
					chemistryLostAdapter.WriteXml(xmlWriter);
				}

				xmlWriter.WriteEndElement();

			// This closes corpo; the final call below closes the root element.
			xmlWriter.WriteEndElement();
			
			// end
			xmlWriter.WriteEndElement();
		}
	}
}
