/*
 * Registers numbered one-time data corrections with DatabaseUpdater and implements them against
 * the product, manufacture group, supplier, doctor and message tables. Run binds five instance
 * methods to the numbers 1 to 5. UpdateTylexError corrects one product register and then calls
 * GroupProducts. Most merge routines share one scan: rows are read in key order, a blank record
 * whose key is the string "NULL" starts the scan, and each row whose key equals the kept row's key
 * is folded into it. Folding means adding its ProductLength, pointing the rel_*_manufacture_group
 * link tables at the kept id, and deleting the row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using System.Text.RegularExpressions;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Updater;

namespace WinApp.Data {
	class DatabaseUpdates {
		/// <summary>
		/// Corrige os dados na partida: cada passo corre uma vez só, na ordem da sua versão.
		/// </summary>
		public static void Run() {
			// One instance supplies all five delegates, and the integer passed with each is that
			// step's number.
			DatabaseUpdates updates = new DatabaseUpdates();
			DatabaseUpdater.Instance.AddMethod(1, updates.UpdateTylexError);
			DatabaseUpdater.Instance.AddMethod(2, updates.UpdateInventoryError);
			DatabaseUpdater.Instance.AddMethod(3, updates.UpdateTopMessages);
			DatabaseUpdater.Instance.AddMethod(4, updates.UpdateMessageHash);
			DatabaseUpdater.Instance.AddMethod(5, updates.UpdateTopMessageValidationError);
		}

		/// <summary>
		/// Opens DatabaseUpdatesForm modally and returns only when the dialog closes.
		/// </summary>
		private void UpdateChemistryData() {
			DatabaseUpdatesForm dForm = new DatabaseUpdatesForm();
			dForm.ShowDialog();
		}

		//Houve erro do Tylenex exibindo o mesmo produto para NULL nas telas
		private void UpdateTylexError() {
			// Acts only when a row with this exact register string exists and has a positive Id.
			// The register is then rewritten and products are regrouped.
			Product product = Product.SelectByRegisterMs("1.1236.3322.002-2");
			if (product != null && product.Id > 0) {
				product.RegisterMS = "1.1236.3332.002-2";
				product.Update();
				// After the rewrite, the product may share a register with another product and be
				// merged into it.
				GroupProducts();
			}
		}

		//Houve erro que o primeiro inventario não estava marcado confirmado
		private void UpdateInventoryError() {
			// Inserts an inventory with Confirmed = 0 only when the table is empty; with any
			// existing inventory nothing changes.
			if (Inventory.SelectAll().Count == 0) {
				Inventory inventory = new Inventory();
				inventory.Confirmed = 0;
				inventory.Insert();
			}
		}

		//Pera liberar a exportacao de todos as mensagem em 2.0.1
		private void UpdateTopMessages() {
			// The hash is computed from the stored XML bytes decoded as UTF-8, and both flags are
			// cleared so every message counts as neither validated nor accepted.
			foreach (TopMessage topMessage in TopMessage.SelectAll()) {
				string xml = Encoding.UTF8.GetString(topMessage.XMLFile);
				string hash = CaldazoUtils.GenerateHash(xml);
				topMessage.Hash = hash;
				topMessage.Validated = false;
				topMessage.Accepted = false;
				topMessage.Update();
			}
		}

		/// <summary>
		/// Repeats until SelectDuplicated returns no rows. The first group seen for each
		/// Number@ProductId key becomes the survivor, and dic keeps that choice across passes.
		/// Example: groups 7 and 9 both with Number "A" and ProductId 3 share key "A@3", which maps
		/// to 7. For 7 the updates rewrite 7 to 7 and nothing is merged. For 9, links move to 7,
		/// its length is added to 7, and 9 is deleted.
		/// </summary>
		public static void GroupManufactureGroups() {
			Dictionary<String, ManufactureGroup> dic = new Dictionary<String, ManufactureGroup>();
			List<ManufactureGroup> mgrList = ManufactureGroup.SelectDuplicated();
			while (mgrList.Count > 0) {
				String key;
				ManufactureGroup manufactureGroup;
				foreach (ManufactureGroup mgr in mgrList) {
					key = mgr.Number + "@" + mgr.ProductId;
					if (!dic.ContainsKey(key)) {
						dic[key] = mgr;
					}
					manufactureGroup = dic[key];
					DataObjectRow.ExecuteNonQuery("UPDATE REL_SELL_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", manufactureGroup.Id, mgr.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_INVENTORY_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", manufactureGroup.Id, mgr.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_LOST_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", manufactureGroup.Id, mgr.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_PURCHASE_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", manufactureGroup.Id, mgr.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_TRANSFER_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", manufactureGroup.Id, mgr.Id);
					if (mgr.Id != manufactureGroup.Id) {
						manufactureGroup.ProductLength += mgr.ProductLength;
						manufactureGroup.Update();
						// Chemistry rows of the duplicate go before the duplicate row itself.
						ManufactureGroupChemistry.DeleteByManufactureGroupId(mgr.Id);
						mgr.Delete();
					}
				}
				mgrList = ManufactureGroup.SelectDuplicated();
			}
		}

		//Movendo os produtos medicinais para novos quadrantes na 2.0.1
		public static void GroupProducts() {
			// Each product is compared only with the last kept one, so duplicates merge only when
			// equal registers are adjacent in the list. Example: registers A, A, B keep the first
			// A, move the second A's manufacture groups to it and delete the second A, then keep
			// B.
			List<Product> prdList = Product.SelectMedicineList("REGISTER_MS");
			Product product = new Product();
			product.RegisterMS = "NULL";
			foreach (Product prd in prdList) {
				if (prd.RegisterMS == product.RegisterMS) {
					DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PRODUCT_ID = ? WHERE PRODUCT_ID = ? ", product.Id, prd.Id);
					prd.Delete();
				} else { product = prd; }
			}

			// Same scan for chemistry products, keyed on the DCB code.
			prdList = Product.SelectChemistryList("CODE_DCB");
			product = new Product();
			product.CodeDCB = "NULL";
			foreach (Product prd in prdList) {
				if (prd.CodeDCB == product.CodeDCB) {
					DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PRODUCT_ID = ? WHERE PRODUCT_ID = ? ", product.Id, prd.Id);
					prd.Delete();
				} else { product = prd; }
			}

			//Juntando manufacture groups da 2.0.1

			List<ManufactureGroup> mgrList = ManufactureGroup.SelectMedicineList("NUMBER, PRODUCT_ID");
			ManufactureGroup mgr = new ManufactureGroup();
			mgr.Number = "NULL";
			// A group merges only when both Number and ProductId equal the kept group's. The kept
			// group is saved after every addition.
			foreach (ManufactureGroup mg in mgrList) {
				//Removendo duplicados com mesmo numero e mesmo produto
				if (mg.Number == mgr.Number && mg.ProductId == mgr.ProductId) {
					mgr.ProductLength += mg.ProductLength;
					mgr.Update();
					DataObjectRow.ExecuteNonQuery("UPDATE REL_SELL_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", mgr.Id, mg.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_INVENTORY_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", mgr.Id, mg.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_LOST_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", mgr.Id, mg.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_PURCHASE_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", mgr.Id, mg.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE REL_TRANSFER_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ? WHERE MANUFACTURE_GROUP_ID = ? ", mgr.Id, mg.Id);
					mg.Delete();
				} else {
					mgr = mg;
				}
			}

			//Remover duplicados na tabela de fornecedores atualizando os relacionamentos
			foreach (Supplier supplier in Supplier.SelectAll()) {
				// The first supplier returned for a CNPJ is kept. Chemistry rows, ticket origins
				// and ticket destinations of every supplier with that CNPJ are repointed to it,
				// and the others are deleted. When the outer loop later visits the same CNPJ, only
				// one row remains and nothing happens.
				List<Supplier> supCnpjList = Supplier.SelectByCnpj(supplier.CNPJ);
				if (supCnpjList.Count > 1) {
					long RealSupplierID = supCnpjList[0].Id;
					foreach (Supplier sup in supCnpjList) {
						List<ManufactureGroupChemistry> mgcList = ManufactureGroupChemistry.SelectBySupplierId(sup.Id);
						foreach (ManufactureGroupChemistry mgc in mgcList) {
							mgc.SupplierID = RealSupplierID;
							mgc.Update();
						}
						List<TicketSale> tckList = TicketSale.SelectByOriginCompanyId(sup.Id);
						foreach (TicketSale tckO in tckList) {
							tckO.OriginCompanyID = RealSupplierID;
							tckO.Update();
						}
						tckList = TicketSale.SelectByDestinyCompanyId(sup.Id);
						foreach (TicketSale tckD in tckList) {
							tckD.DestinyCompanyID = RealSupplierID;
							tckD.Update();
						}
						if (sup.Id != RealSupplierID) {
							sup.Delete();
						}
					}
				}
			}

			// Chemistry groups merge only when number, product, supplier and measure type all
			// match the kept one.
			List<ManufactureGroupChemistry> cmglist = ManufactureGroupChemistry.SelectChemistryList("number,product_id,supplier_company_id,measure_type");
			ManufactureGroupChemistry cmg = new ManufactureGroupChemistry();
			cmg.Number = "NULL";
			foreach (ManufactureGroupChemistry cmgTemp in cmglist) {
				if (cmgTemp.Number == cmg.Number && cmgTemp.ProductId == cmg.ProductId && cmgTemp.SupplierID == cmg.SupplierID && cmgTemp.MeasureType == cmg.MeasureType) {
					cmg.ProductLength += cmgTemp.ProductLength;
					cmg.Update();
					DataObjectRow.ExecuteNonQuery("UPDATE rel_sell_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ", cmg.Id, cmgTemp.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE rel_inventory_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ", cmg.Id, cmgTemp.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE rel_lost_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ", cmg.Id, cmgTemp.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE rel_purchase_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ", cmg.Id, cmgTemp.Id);
					DataObjectRow.ExecuteNonQuery("UPDATE rel_transfer_manufacture_group set manufacture_group_id=? WHERE manufacture_group_id=? ", cmg.Id, cmgTemp.Id);
					cmgTemp.Delete();
				} else {
					cmg = cmgTemp;
				}
			}
		}

		// Atualizando a derivação do MD5
		private void UpdateMessageHash() {
			foreach (TopMessage topMessage in TopMessage.SelectAll()) {
				String sendResult = Encoding.UTF8.GetString(topMessage.SendResult);
				// A case-insensitive substring test on the decoded send result. The hash is
				// replaced only on success; otherwise the stored hash is kept while the flags are
				// reset.
				bool hasSuccess = (sendResult.ToLower().IndexOf("arquivo recebido com sucesso") != -1);
				topMessage.HasSuccess = hasSuccess;
				topMessage.Validated = false;
				topMessage.Accepted = false;
				topMessage.ValidationError = false;
				if (hasSuccess) {
					topMessage.Hash = TopMessage.ExtractHashFromResponse(sendResult);
				}
				topMessage.Update();
			}
		}

		private void UpdateTopMessageValidationError() {
			// Saves each message back with no field changed here, so whatever TopMessage.Update
			// writes is stored for every row.
			foreach (TopMessage topMessage in TopMessage.SelectAll()) {
				topMessage.Update();
			}
		}

		private void ExportarInsumos() {
			// The file is overwritten. Each product with ProductType 1 adds three lines: DCB code,
			// name and List.
			StreamWriter sw = new StreamWriter("z:\\psicotropicos\\dcb_completo.txt");
			List<Product> productList = Product.SelectAll();
			foreach (Product product in productList) {
				if (product.ProductType == 1) {
					sw.WriteLine(product.CodeDCB);
					sw.WriteLine(product.Name);
					sw.WriteLine(product.List);
				}
			}
			sw.Close();
		}

		private void ImportDoctors() {
			StreamReader sr = new StreamReader("t:\\medicos\\total.txt", Encoding.UTF8);
			// Matches lines shaped "number - state - name - word - status", for example "12345 -
			// SP - NOME EXEMPLO - X - ATIVO". Lines that do not match are skipped.
			Regex regEx = new Regex("(?<crc_number>([0-9]+))\\s+\\-\\s+(?<state>[A-Z]+)\\s+\\-\\s+(?<name>[A-Z\\sÀÁÃÄÂEÉÊËIÍÎÏOÓÔÖÕUÚÛÜCÇ]+)\\s+\\-\\s+[A-ZÀÁÃÄÂEÉÊËIÍÎÏOÓÔÖÕUÚÛÜCÇ]+\\s+\\-\\s(?<status>([A-ZÀÁÃÄÂEÉÊËIÍÎÏOÓÔÖÕUÚÛÜCÇ]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
			String line = null;
			while ((line = sr.ReadLine()) != null) {
				Match match = regEx.Match(line);
				if (match.Success) {
					String crcNumber = match.Groups["crc_number"].Value;
					String state = match.Groups["state"].Value;
					String name = match.Groups["name"].Value;
					String status = match.Groups["status"].Value;
					// Only doctors with status "ativo" in any letter case are inserted, and only
					// when GetFromCRM finds none for that state and number. A digit run too long
					// for Int64 throws OverflowException.
					if (status.ToLower() == "ativo") {
						if (Doctor.GetFromCRM(state, Convert.ToInt64(crcNumber)) == null) {
							Doctor doctor = new Doctor();
							doctor.ConcilState = state;
							doctor.Name = name;
							doctor.ProfessionalConcil = "CRM";
							doctor.ProfessionalRegister = Convert.ToInt64(crcNumber);
							doctor.Insert();
						}
					}
				}
			}
			sr.Close();
		}
	}
}
