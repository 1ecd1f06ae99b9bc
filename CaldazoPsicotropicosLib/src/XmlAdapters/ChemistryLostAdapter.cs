/*
 * Writes one chemical loss record as a saidaInsumoPerda XML element. The caller passes the current
 * record together with the shared list it came from. WriteXml removes the head of that list, which
 * is how the loop in MessageAdapter advances through all loss records. Text fields are stripped of
 * symbols or trimmed and upper-cased before writing.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;


namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
	/// <summary>
	/// Summary description for ChemistryLostAdapter.
	/// </summary>
	public class ChemistryLostAdapter : XmlAdapter
	{

		private ViewLostChemistry mobjViewLostChemistry;
		private List<ViewLostChemistry> mobjViewLostChemistryList;
		
		public ChemistryLostAdapter(ViewLostChemistry viewLostChemistry, List<ViewLostChemistry> viewLostChemistryList)
		{
			
			// error
			if (viewLostChemistry == null)
				throw new ArgumentNullException("viewLostChemistry");

			// error
			if (viewLostChemistryList == null)
				throw new ArgumentNullException("viewLostChemistryList");

			mobjViewLostChemistry = viewLostChemistry;
			mobjViewLostChemistryList = viewLostChemistryList;
		}
	
		private bool IsSimilar(ViewLostChemistry viewLostChemistry)
		{
			return false;
		}

		public override void WriteXml(XmlWriter xmlWriter)
		{
			// saidaInsumoPerda
			xmlWriter.WriteStartElement("saidaInsumoPerda");
				xmlWriter.WriteElementString("motivoPerdaInsumo", mobjViewLostChemistry.Motive.ToString());
				// Assumes the record being written sits at index 0; without this removal the
				// caller's while loop would never end, and an empty list throws
				// ArgumentOutOfRangeException.
				mobjViewLostChemistryList.RemoveAt(0);
				// substanciaInsumoPerda
				xmlWriter.WriteStartElement("substanciaInsumoPerda");
					// insumoPerda
					xmlWriter.WriteStartElement("insumoPerda");
						xmlWriter.WriteElementString("codigoInsumo", Clean.RemoveSymbols(mobjViewLostChemistry.CodeDCB));
						// Lot numbers are trimmed and upper-cased so the same lot is written the
						// same way regardless of case or surrounding spaces.
						xmlWriter.WriteElementString("numeroLoteInsumo", mobjViewLostChemistry.ManufactureGroupNumber.Trim().ToUpper());
						xmlWriter.WriteElementString("insumoCNPJFornecedor", Clean.RemoveSymbols(mobjViewLostChemistry.SupplierCNPJ).Trim());
					xmlWriter.WriteEndElement();
	
					xmlWriter.WriteElementString("quantidadeInsumoPerda", FormatDouble(mobjViewLostChemistry.LostLength));
					xmlWriter.WriteElementString("tipoUnidadePerda", mobjViewLostChemistry.LostMeasureType.ToString());
				xmlWriter.WriteEndElement();

				xmlWriter.WriteElementString("dataPerdaInsumo", mobjViewLostChemistry.LostDate.ToString("yyyy-MM-dd"));
				// The same cleaned supplier CNPJ also appears inside insumoPerda.
				xmlWriter.WriteElementString("cnpjFornecedorInsumo", Clean.RemoveSymbols(mobjViewLostChemistry.SupplierCNPJ).Trim());
			xmlWriter.WriteEndElement();
		}		
	}
}
