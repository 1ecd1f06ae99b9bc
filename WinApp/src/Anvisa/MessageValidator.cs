/*
 * Checks a reporting period's controlled-medicine and chemical movements against the inventory
 * imported through WebAnvisa and collects every problem in one shared ValidationError list.
 * Validate loads the period's movements and the inventory, clears the list, and builds one
 * running-balance state per product-and-lot key from the inventory. Only if no lot key clashes in
 * capitalisation does it replay each movement through those states, checking invoices and
 * prescriptions along the way. Warnings from WebAnvisa reach the same list through the OnWarning
 * subscription, and OnTrace reports progress text. The inventory arrays and state dictionaries are
 * filled by Validate, so the private checks depend on it having run first.
 */
using System;
using System.Collections.Generic;

using Caldazo.Psicotropicos.Lib;
using WinApp.Anvisa;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Anvisa
{
	public class MessageValidator
	{
		#region Members
		
		public delegate void TraceHandler(string trace);
		public event TraceHandler OnTrace;
		/// <summary>
		/// Shared by every check and by the WebAnvisa warning handler; Validate empties it once per
		/// run, after the inventory import.
		/// </summary>
		private List<ValidationError> mobjErrorsList = new List<ValidationError>();
		private TopMessage mobjTopMessage;
		private WebAnvisa mobjWebAnvisa;
		private MedicineInfo[] mobjMedicines;
		private ChemistryInfo[] mobjChemistries;
		
		/// <summary>
		/// Keyed by "code@lot" in upper case, so lots that differ only in capitalisation share one
		/// entry; rebuilt by each Validate call.
		/// </summary>
		private Dictionary<string, MedicineState> mobjMedStates;
		private Dictionary<string, ChemistryState> mobjChemStates;
		
		/// <summary>
		/// Labels for the message text, picked with Operation_Type minus one, so a code outside 1
		/// to 4 would index past the array; used only for outgoing operations.
		/// </summary>
		private static readonly string[] mstrOpText = { "COMPRA", "VENDA", "TRANSFERÊNCIA", "PERDA" };

		#endregion

		#region Internal classes

		/// <summary>
		/// Running quantity of one medicine lot, started from the inventory quantity and moved by
		/// each movement in turn; keeps only the most recent error found.
		/// </summary>
		private class MedicineState
		{
			private string mstrError = string.Empty;
			private MedicineInfo mobjMedInfo;
			private int miLen;
			private bool mblnNoLen = false;
			private bool mblnNotOnInventory = false;
			private DateTime mdtLenErrorDate = DateTime.MinValue;
			private ViewMedicine mobjErrorMedicine = null;
			
			public MedicineInfo MedInfo { get { return mobjMedInfo; } }
			public string Error { get { return mstrError; } }
			public ViewMedicine ErrorMedicine { get { return mobjErrorMedicine; } }

			public MedicineState(MedicineInfo medInfo)
			{
				if (medInfo == null)
					throw new ArgumentNullException("medInfo");

				mobjMedInfo = medInfo;
				miLen = mobjMedInfo.Length;
				// A zero starting quantity selects the "not in the ANVISA inventory" wording. This
				// covers lots created on the fly with Length 0 and also inventory lots recorded
				// with quantity 0.
				mblnNotOnInventory = (miLen == 0);
			}

			/// <summary>
			/// Purchases add to the balance and sales, transfers and losses subtract; other
			/// operation codes leave it unchanged. Example: start 5, sale of 8 gives -3, flags the
			/// shortage and records "insufficient quantity (5)" with the sale date. A later
			/// purchase of 4 gives 1, and because the flag is still set, the error is replaced by a
			/// message asking to move that purchase to no later than the recorded date.
			/// </summary>
			public void SendMovimentation(ViewMedicine vwMedicine)
			{
				// ProductLength is converted to a whole number, so medicine quantities are counted
				// in units.
				int iLen = Convert.ToInt32(vwMedicine.ProductLength);

				switch (Convert.ToInt32(vwMedicine.Operation_Type))
				{
					case (int)ViewMedicine.OperationType.Purchase:
						miLen += iLen;
						if ((miLen >= 0) && mblnNoLen)
						{
							mobjErrorMedicine = vwMedicine;
							mstrError = string.Format("Existe uma movimentação de entrada do medicamento '{0}' do lote '{1}' " +
								"na data de {2} que irá causar erros de quantidade se não for alterada para no máximo a data de {3}, " +
								"isto é, existem saidas antes de entradas de medicamentos.",
								vwMedicine.ProductName,
								vwMedicine.ManufactureGroupNumber.ToUpper(),
								vwMedicine.Operation_Date.ToString("dd/MM/yyyy"),
								mdtLenErrorDate.ToString("dd/MM/yyyy"));
						}
						break;
					case (int)ViewMedicine.OperationType.Sell:
					case (int)ViewMedicine.OperationType.Transfer:
					case (int)ViewMedicine.OperationType.Lost:
						int iOldLen = miLen;
						miLen -= iLen;
						if (miLen < 0)
						{
							// Never cleared, so every later purchase that brings the balance back
							// to zero or above rewrites the error.
							mblnNoLen = true;
							mobjErrorMedicine = vwMedicine;
							if (mblnNotOnInventory)
								mstrError =	string.Format("O medicamento '{0}' de lote '{1}' não está cadastrado no seu inventário da ANVISA, " + 
										"não sendo possível efetuar a movimentação de [{2}] de {3} quantidade(s) do dia '{4}'.",
										vwMedicine.ProductName,
										vwMedicine.ManufactureGroupNumber.ToUpper(),
										mstrOpText[Convert.ToInt32(vwMedicine.Operation_Type) - 1],
										iLen,
										vwMedicine.Operation_Date.ToString("dd/MM/yyyy"));
							else
								mstrError =	string.Format("O medicamento '{0}' de lote '{1}' não possui quantidade suficiente ({2}) para efetuar a movimentação " + 
										"de [{3}] de ({4}) quantidade(s) do dia '{5}'.",
										vwMedicine.ProductName,
										vwMedicine.ManufactureGroupNumber.ToUpper(),
										iOldLen,
										mstrOpText[Convert.ToInt32(vwMedicine.Operation_Type) - 1],
										iLen,
										vwMedicine.Operation_Date.ToString("dd/MM/yyyy"));
							// Remembered so that a later purchase message can name the date its
							// entry should be moved to.
							mdtLenErrorDate = vwMedicine.Operation_Date;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Same running-balance logic as MedicineState, but over decimal quantities taken from
		/// ProductLength without conversion.
		/// </summary>
		private class ChemistryState
		{
			private string mstrError = string.Empty;
			private ChemistryInfo mobjChemInfo;
			private decimal mdecLen;
			private bool mblnNoLen = false;
			private bool mblnNotOnInventory = false;
			private DateTime mdtLenErrorDate = DateTime.MinValue;
			private ViewChemistry mobjErrorChemistry = null;
			
			public ChemistryInfo ChemInfo { get { return mobjChemInfo; } }
			public string Error { get { return mstrError; } }
			public ViewChemistry ErrorChemistry { get { return mobjErrorChemistry; } }

			public ChemistryState(ChemistryInfo chemInfo)
			{
				if (chemInfo == null)
					throw new ArgumentNullException("chemInfo");

				mobjChemInfo = chemInfo;
				mdecLen = mobjChemInfo.Length;
				mblnNotOnInventory = (mdecLen == 0);
			}

			public void SendMovimentation(ViewChemistry vwChemistry)
			{
				decimal decLen = vwChemistry.ProductLength;

				switch (Convert.ToInt32(vwChemistry.Operation_Type))
				{
					case (int)ViewChemistry.OperationType.Purchase:
						mdecLen += decLen;
						if ((mdecLen >= 0) && mblnNoLen)
						{
							mobjErrorChemistry = vwChemistry;
							mstrError = string.Format("Existe uma movimentação de entrada do insumo '{0}' do lote '{1}' " +
								"na data de {2} que irá causar erros de quantidade se não for alterada para no máximo a data de {3}, " +
								"isto é, existem saidas antes de entradas de insumos.",
								vwChemistry.ProductName,
								vwChemistry.ManufactureGroupNumber.ToUpper(),
								vwChemistry.Operation_Date.ToString("dd/MM/yyyy"),
								mdtLenErrorDate.ToString("dd/MM/yyyy"));
						}
						break;
					case (int)ViewChemistry.OperationType.Sell:
					case (int)ViewChemistry.OperationType.Transfer:
					case (int)ViewChemistry.OperationType.Lost:
						decimal decOldLen = mdecLen;
						mdecLen -= decLen;
						if (mdecLen < 0)
						{
							mblnNoLen = true;
							mobjErrorChemistry = vwChemistry;
							if (mblnNotOnInventory)
								mstrError =	string.Format("O insumo '{0}' de lote '{1}' não está cadastrado no seu inventário da ANVISA, " + 
										"não sendo possível efetuar a movimentação de [{2}] de {3} quantidade(s) do dia '{4}'.",
										vwChemistry.ProductName,
										vwChemistry.ManufactureGroupNumber.ToUpper(),
										mstrOpText[Convert.ToInt32(vwChemistry.Operation_Type) - 1],
										decLen,
										vwChemistry.Operation_Date.ToString("dd/MM/yyyy"));
							else
								mstrError =	string.Format("O insumo '{0}' de lote '{1}' não possui quantidade suficiente ({2}) para efetuar a movimentação " + 
										"de [{3}] de ({4}) quantidade(s) do dia '{5}'.",
										vwChemistry.ProductName,
										vwChemistry.ManufactureGroupNumber.ToUpper(),
										decOldLen,
										mstrOpText[Convert.ToInt32(vwChemistry.Operation_Type) - 1],
										decLen,
										vwChemistry.Operation_Date.ToString("dd/MM/yyyy"));
							mdtLenErrorDate = vwChemistry.Operation_Date;
						}
						break;
				}
			}
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Subscribing here makes every WebAnvisa warning become an entry in the error list.
		/// </summary>
		public MessageValidator(WebAnvisa webAnvisa, TopMessage topMessage)
		{
			if (webAnvisa == null)
				throw new ArgumentNullException("webAnvisa");

			if (topMessage == null)
				throw new ArgumentNullException("topMessage");
			
			mobjWebAnvisa = webAnvisa;
			mobjTopMessage = topMessage;
			mobjWebAnvisa.OnWarning += new WebAnvisa.WarningHandler(mobjWebAnvisa_OnWarning);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the list of errors.
		/// </summary>
		public List<ValidationError> Errors
		{
			get { return mobjErrorsList; }
		}

		/// <summary>
		/// Returns or sets the WebAnvisa component.
		/// </summary>
		public WebAnvisa Anvisa
		{
			// Subscribes the handler on the new component; any subscription on the component it
			// replaces stays in place.
			set
			{
				mobjWebAnvisa = value;
				mobjWebAnvisa.OnWarning += new WebAnvisa.WarningHandler(mobjWebAnvisa_OnWarning);
			}
			get { return mobjWebAnvisa; }
		} 
		#endregion

		#region Events

		/// <summary>
		/// Only the description is kept; the title is discarded and no error type or data object is
		/// set.
		/// </summary>
		private void mobjWebAnvisa_OnWarning(string title, string description)
		{
			ValidationError error = new ValidationError();
			error.ErrorDescription = description;
			mobjErrorsList.Add(error);
		}
		#endregion

		#region Private members

		private void WriteTrace(string line)
		{
			if (OnTrace != null)
				OnTrace(line);
		}

		/// <summary>
		/// Builds one MedicineState per distinct "RegisterMs@lot" key from the inventory and
		/// reports lots written with different capitalisation.
		/// </summary>
		private bool ValidateMedicineManufactureGroups()
		{
			string strName;
			MedicineState state;
			ValidationError error;

			foreach (MedicineInfo medicine in mobjMedicines)
			{
				// Register code and lot joined and then upper-cased and trimmed; this must match
				// the key built from each movement in ValidateMedicineMovimentations.
				strName = medicine.RegisterMs + "@" + medicine.ManufactureGroup;
				strName = strName.ToUpper().Trim();
				if (mobjMedStates.ContainsKey(strName))
				{
					state = mobjMedStates[strName];
					// The keys are already equal ignoring case, so differing trimmed lot text
					// means the two lots differ only in capitalisation; exact duplicates are
					// ignored, and the first entry's quantity is kept.
					if (state.MedInfo.ManufactureGroup.Trim() != medicine.ManufactureGroup.Trim())
					{
						error = new ValidationError();
						error.ErrorDescription = string.Format("Foi encontrado um lote com diferenças de letras minusculas e maiusculas (capitalização) com os valores '{0}' e '{1}'.", 
											state.MedInfo.ManufactureGroup.Trim(), medicine.ManufactureGroup.Trim());
						mobjErrorsList.Add(error);
						// Dropping the key leaves neither spelling with an inventory state. A
						// third entry with the same key would then start a fresh state.
						mobjMedStates.Remove(strName);
					}
				}
				else
					mobjMedStates[strName] = new MedicineState(medicine);
			}
			// Checks the whole shared list, so errors already in it also make this return false.
			return (mobjErrorsList.Count == 0);
		}

		/// <summary>
		/// For each movement, loads its lot through the relation matching its operation type, runs
		/// the per-type checks, and feeds the movement into the lot's balance. It then reports
		/// balance errors and asks WebAnvisa to verify the collected register codes.
		/// </summary>
		private bool ValidateMedicineMovimentations(List<ViewMedicine> mobjMedicineList)
		{
			// Register codes, with dots removed, to be checked with WebAnvisa at the end.
			// Duplicates are skipped.
			List<string> invalidList = new List<string>();

			WriteTrace("Verificando movimentações de medicamentos...");
			ManufactureGroup batch;
			long entryId;

			foreach (ViewMedicine item in mobjMedicineList)
			{
				// Every item must have one of the four operation types; otherwise batch is still
				// null when its ProductId is read below.
				batch = null;
				// get manufacture group
				entryId = item.ID;

				switch (Convert.ToInt32(item.Operation_Type))
				{
					case (int)ViewMedicine.OperationType.Purchase:
						RelPurchaseManufactureGroup rel1 = new RelPurchaseManufactureGroup(entryId);
						Purchase purchase = new Purchase(rel1.PurchaseId);
						TicketSale sale1 = new TicketSale(purchase.TicketSaleId);
						Company company1 = new Company(sale1.OriginCompanyID);
						Company company2 = new Company(sale1.DestinyCompanyID);
						// An invoice whose origin and destination companies share a CNPJ is
						// reported with the invoice itself as the error object.
						if (company1.CNPJ == company2.CNPJ)
						{
							ValidationError error = new ValidationError();
							error.ErrorDescription = string.Format("A nota fiscal n. '{0}' está com o CNPJ de origem igual " + 
								"ao CNPJ de destino. O CNPJ de origem não pode ser igual ao CNPJ de destino.", sale1.Number);
							error.ErrorDataObject = sale1;
							error.ErrorType = ValidationError.ErrorTypes.TicketSale;
							mobjErrorsList.Add(error);
						}
						batch = new ManufactureGroup(rel1.ManufactureGroupId);
						Product prod = new Product(batch.ProductId);
						string dots = WebAnvisa.CleanDots(prod.RegisterMS);
						// Every purchased product's register code is verified, even when its lot
						// is in the inventory.
						if (!invalidList.Contains(dots))
							invalidList.Add(dots);
						break;
					case (int)ViewMedicine.OperationType.Sell:
						RelSellManufactureGroup rel2 = new RelSellManufactureGroup(entryId);
						Sell sell = new Sell(rel2.SellId);
						Prescription prescription = new Prescription(rel2.PrescriptionId);
						TimeSpan interval = sell.SellDate - prescription.PrescriptionDate;
						// Example: prescription on day 0 and sale on day 31 gives 31 days, which
						// is reported; a sale on day 30 passes this test.
						if (interval > TimeSpan.FromDays(30))
						{
							ValidationError error = new ValidationError();
							error.ErrorDescription = "Intervalo entre data de prescrição e data de venda supera 30 dias.";
							error.ErrorDataObject = item;
							error.ErrorType = ValidationError.ErrorTypes.Prescription;
							mobjErrorsList.Add(error);
						}
						else if (prescription.PrescriptionDate > sell.SellDate)
						{
							ValidationError error = new ValidationError();
							error.ErrorDescription = string.Format("A data da prescrição ({0}) é maior que a data de saida ({1}).", 
															prescription.PrescriptionDate.ToString("dd/MM/yyyy"), sell.SellDate.ToString("dd/MM/yyyy"));
							error.ErrorDataObject = item;
							error.ErrorType = ValidationError.ErrorTypes.Prescription;
							mobjErrorsList.Add(error);
						}
						batch = new ManufactureGroup(rel2.ManufactureGroupId);
						break;
					case (int)ViewMedicine.OperationType.Lost:
						RelLostManufactureGroup rel3 = new RelLostManufactureGroup(entryId);
						batch = new ManufactureGroup(rel3.ManufactureGroupId);
						break;
					case (int)ViewMedicine.OperationType.Transfer:
						RelTransferManufactureGroup rel4 = new RelTransferManufactureGroup(entryId);
						Transfer transfer = new Transfer(rel4.TransferId);
						TicketSale sale2 = new TicketSale(transfer.TicketSaleId);
						Company company3 = new Company(sale2.OriginCompanyID);
						Company company4 = new Company(sale2.DestinyCompanyID);
						if (company3.CNPJ == company4.CNPJ)
						{
							ValidationError error = new ValidationError();
							error.ErrorDescription = string.Format("A nota fiscal n. '{0}' está com o CNPJ de origem igual " + 
								"ao CNPJ de destino. O CNPJ de origem não pode ser igual ao CNPJ de destino.", sale2.Number);
							error.ErrorDataObject = sale2;
							error.ErrorType = ValidationError.ErrorTypes.TicketSale;
							mobjErrorsList.Add(error);
						}
						batch = new ManufactureGroup(rel4.ManufactureGroupId);
						break;
				}

				// get product
				Product product = new Product(batch.ProductId);
				string ms = WebAnvisa.CleanDots(product.RegisterMS);
				// Same "code@lot" format as the inventory key, built from the dot-free register
				// code. It matches only if the inventory's RegisterMs is written the same way.
				string strName = ms + "@" + batch.Number;
				strName = strName.ToUpper().Trim();

				MedicineState state = null;
				if (mobjMedStates.ContainsKey(strName))
				{
					state = mobjMedStates[strName];
				}
				else
				{
					// A lot missing from the inventory also gets its register code verified and
					// starts from zero. Its first outgoing movement then produces the "not in the
					// inventory" message.
					if (!invalidList.Contains(ms))
						invalidList.Add(ms);
					MedicineInfo medInfo = new MedicineInfo();
					medInfo.Length = 0;
					medInfo.ManufactureGroup = item.ManufactureGroupNumber;
					medInfo.RegisterMs = ms;
					state = new MedicineState(medInfo);
					mobjMedStates[strName] = state;
				}

				// The balance follows the order in which SelectByInterval returned the movements.
				state.SendMovimentation(item);
			}

			// At most one movement error per lot: the last one its state kept.
			foreach (MedicineState state in mobjMedStates.Values)
			{
				if (state.Error != string.Empty)
				{
					ValidationError error = new ValidationError();
					error.ErrorDescription = state.Error;
					error.ErrorDataObject = state.ErrorMedicine;
					error.ErrorType = ValidationError.ErrorTypes.Movimentation;
					mobjErrorsList.Add(error);
				}
			}

			List<MedicineInfo> medList = new List<MedicineInfo>();

			WriteTrace("Verificando registros MS...");
			foreach (string ms in invalidList)
			{
				MedicineInfo item = new MedicineInfo();
				item.RegisterMs = ms;
				medList.Add(item);
			}
			// Problems reported by WebAnvisa arrive through OnWarning into the same error list.
			mobjWebAnvisa.VerifyAllMedicines(medList.ToArray());
			return (mobjErrorsList.Count == 0);
		}

		/// <summary>
		/// Chemistry counterpart of ValidateMedicineManufactureGroups, keyed by "Dcb@lot"
		/// upper-cased without trimming the joined string.
		/// </summary>
		private bool ValidateChemistryManufactureGroups()
		{
			string strName;
			ChemistryState state;
			ValidationError error;

			foreach (ChemistryInfo chemistry in mobjChemistries)
			{
				strName = chemistry.Dcb + "@" + chemistry.ManufactureGroup;
				strName = strName.ToUpper();
				if (mobjChemStates.ContainsKey(strName))
				{
					state = mobjChemStates[strName];
					if (state.ChemInfo.ManufactureGroup.Trim() != chemistry.ManufactureGroup.Trim())
					{
						error = new ValidationError();
						error.ErrorDescription = "Foi encontrado um lote com diferenças de letras minusculas e maiusculas (capitalização) com os valores " + 
												string.Format("'{0}' e '{1}'.",state.ChemInfo.ManufactureGroup.Trim(), chemistry.ManufactureGroup.Trim());
						mobjErrorsList.Add(error);
						mobjMedStates.Remove(strName);
					}
				}
				else
					mobjChemStates[strName] = new ChemistryState(chemistry);
			}
			return (mobjErrorsList.Count == 0);
		}

		/// <summary>
		/// Same replay as for medicines, but only sales get extra checks (the prescription dates).
		/// There is no CNPJ check and no register verification.
		/// </summary>
		private bool ValidateChemistryMovimentations(List<ViewChemistry> mobjChemistryList)
		{
			WriteTrace("Verificando movimentações de insumos...");
			ManufactureGroup batch;
			long entryId;

			foreach (ViewChemistry item in mobjChemistryList)
			{
				batch = null;
				// get manufacture group
				entryId = item.ID;

				switch (Convert.ToInt32(item.Operation_Type))
				{
					case (int)ViewChemistry.OperationType.Purchase:
						RelPurchaseManufactureGroup rel1 = new RelPurchaseManufactureGroup(entryId);
						batch = new ManufactureGroup(rel1.ManufactureGroupId);
						break;
					case (int)ViewChemistry.OperationType.Sell:
						RelSellManufactureGroup rel2 = new RelSellManufactureGroup(entryId);
						Sell sell = new Sell(rel2.SellId);
						Prescription prescription = new Prescription(rel2.PrescriptionId);
						TimeSpan interval = sell.SellDate - prescription.PrescriptionDate;
						if (interval > TimeSpan.FromDays(30))
						{
							ValidationError error = new ValidationError();
							error.ErrorDescription = "Intervalo entre data de prescrição e data de venda supera 30 dias.";
							error.ErrorDataObject = item;
							error.ErrorType = ValidationError.ErrorTypes.Prescription;
							mobjErrorsList.Add(error);
						}
						else if (prescription.PrescriptionDate > sell.SellDate)
						{
							ValidationError error = new ValidationError();
							error.ErrorDescription = string.Format("A data da prescrição ({0}) é maior que a data de saida ({1}).",
															prescription.PrescriptionDate.ToString("dd/MM/yyyy"), 
															sell.SellDate.ToString("dd/MM/yyyy"));
							error.ErrorDataObject = item;
							error.ErrorType = ValidationError.ErrorTypes.Prescription;
							mobjErrorsList.Add(error);
						}
						batch = new ManufactureGroup(rel2.ManufactureGroupId);
						break;
					case (int)ViewChemistry.OperationType.Lost:
						RelLostManufactureGroup rel3 = new RelLostManufactureGroup(entryId);
						batch = new ManufactureGroup(rel3.ManufactureGroupId);
						break;
					case (int)ViewChemistry.OperationType.Transfer:
						RelTransferManufactureGroup rel4 = new RelTransferManufactureGroup(entryId);
						batch = new ManufactureGroup(rel4.ManufactureGroupId);
						break;
				}

				// get product
				Product product = new Product(batch.ProductId);
				string strDCB = product.CodeDCB;
				string strName = strDCB + "@" + batch.Number;
				// Must produce the same form as the key built in
				// ValidateChemistryManufactureGroups so that movements find their inventory lot.
				strName = strName.ToUpper();

				ChemistryState state = null;
				if (mobjChemStates.ContainsKey(strName))
				{
					state = mobjChemStates[strName];
				}
				else
				{
					// A lot missing from the inventory starts at zero, so its first outgoing
					// movement gets the "not in the inventory" message.
					ChemistryInfo chemInfo = new ChemistryInfo();
					chemInfo.Length = 0;
					chemInfo.ManufactureGroup = item.ManufactureGroupNumber;
					chemInfo.Dcb = strDCB;
					state = new ChemistryState(chemInfo);
					mobjChemStates[strName] = state;
				}

				state.SendMovimentation(item);
			}

			foreach (ChemistryState state in mobjChemStates.Values)
			{
				if (state.Error != string.Empty)
				{
					ValidationError error = new ValidationError();
					error.ErrorDescription = state.Error;
					error.ErrorDataObject = state.ErrorChemistry;
					error.ErrorType = ValidationError.ErrorTypes.Movimentation;
					mobjErrorsList.Add(error);
				}
			}

			return (mobjErrorsList.Count == 0);
		}

		/// <summary>
		/// Loads one Product per movement row, medicines first and then chemicals. Repeated
		/// products are kept once per row.
		/// </summary>
		private List<Product> ExtractProducts(List<ViewMedicine> medicineList, List<ViewChemistry> chemistryList)
		{
			List<Product> list = new List<Product>();

			foreach(ViewMedicine medicine in medicineList)
			{
				Product prod = new Product(medicine.Product_Id);
				list.Add(prod);
			}

			foreach (ViewChemistry chemistry in chemistryList)
			{
				Product prod = new Product(chemistry.Product_Id);
				list.Add(prod);
			}

			return list;
		} 
		#endregion

		#region Public members

		/// <summary>
		/// Runs the full check for the period in TopMessage and returns true only when no error was
		/// collected; Errors holds the details afterwards.
		/// </summary>
		public bool Validate()
		{
			DateTime refBeginDate = DateTime.MinValue;

			WriteTrace("Verificando seu inventário de medicamentos...");
			List<ViewMedicine> medicineList = ViewMedicine.SelectByInterval(mobjTopMessage.StartDate, mobjTopMessage.EndDate);
			List<ViewChemistry> chemistryList = ViewChemistry.SelectByInterval(mobjTopMessage.StartDate, mobjTopMessage.EndDate);
			InventoryCache invCache = new InventoryCache(mobjWebAnvisa);
			// Fills the inventory arrays that the lot checks read; refBeginDate is received but
			// not used afterwards.
			invCache.Import(out refBeginDate, out mobjMedicines, out mobjChemistries, mobjTopMessage.StartDate, 
									mobjTopMessage.EndDate);

			// Cleared after the import, so warnings WebAnvisa raised before this point are dropped
			// and only later ones are kept.
			mobjErrorsList.Clear();

			WriteTrace("Verificando lotes dos medicamentos...");
			mobjMedStates = new Dictionary<string,MedicineState>();
			mobjChemStates = new Dictionary<string,ChemistryState>();
			bool blnFound = true;

			// Both lot checks run even when the first fails, so capitalisation clashes of both
			// kinds are reported together.
			if (!ValidateMedicineManufactureGroups())
			{
				WriteTrace("Diagnóstico concluído, foram encontrados " + mobjErrorsList.Count.ToString() + " erros.");
				blnFound = false;
			}

			
			if (!ValidateChemistryManufactureGroups())
			{
				WriteTrace("Diagnóstico concluído, foram encontrados " + mobjErrorsList.Count.ToString() + " erros.");
				blnFound = false;
			}

			// Lot clashes stop the run before any balance is replayed, because the affected keys
			// were removed from the state dictionaries.
			if (!blnFound)
				return blnFound;

			// The boolean results are ignored here; the final error count decides the return
			// value.
			ValidateMedicineMovimentations(medicineList);

			ValidateChemistryMovimentations(chemistryList);

			WriteTrace("Diagnóstico concluído, foram encontrados " + mobjErrorsList.Count.ToString() + " erros.");

			return (mobjErrorsList.Count == 0); 
		}
		#endregion
	}
}
