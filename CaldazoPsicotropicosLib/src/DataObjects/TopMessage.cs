using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	[System.ComponentModel.DataObject]
	public class TopMessage : PsicoDataObject
	{
		//PRIVATE STATIC GLOBAL VARIABLES
		static private Regex mobjHashRegex =
			new Regex("[0-9A-F]{32}$", RegexOptions.IgnoreCase |
									   RegexOptions.Compiled |
									   RegexOptions.Singleline);

		//PRIVATE GLOBAL VARIABLES
		private bool mblnDataChanged;

		//CONSTRUCTORS
		public TopMessage() : base("TOP_MESSAGE")
		{
		}

		public TopMessage(long lngID) : base("TOP_MESSAGE")
		{
			string strSQL = "SELECT * FROM top_message WHERE id=?";
			SelectInternal(strSQL, lngID);
		}


		//PROPERTIES
		public long Id
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public bool HasSuccess
		{
		   get
			{
				// Any positive stored value reads as true. This getter has no DBNull check, unlike
				// Validated and Accepted, so it depends on the column always holding a value.
				int sucesso = Convert.ToInt16(this["HAS_SUCCESS"]);
				return (sucesso > 0);
			}
		   set { this["HAS_SUCCESS"] = (value?(object)1:(object)0); }
		}

		public bool HasMedicines()
		{
			// With unset dates, both bounds are DateTime.MinValue, and the interval query runs
			// with those values.
			List<ViewMedicine> lstViewMedicine = ViewMedicine.SelectByInterval(StartDate, EndDate);
			return (lstViewMedicine.Count > 0);
		}
		
		public bool HasChemistries()
		{
			List<ViewChemistry> lstViewChemistry = ViewChemistry.SelectByInterval(StartDate, EndDate);
			return (lstViewChemistry.Count > 0);
		}

		public string DrugstoreCNPJ
		{
			get { return Convert.ToString(this["DRUGSTORE_CNPJ"]); }
			set
			{
				// Only setters that compare against the current value raise DataChanged. XMLFile,
				// SendResult, Hash and the status flags never touch it.
				if (DrugstoreCNPJ != value)
				{
					mblnDataChanged = true;
				}
				this["DRUGSTORE_CNPJ"] = value;
			}
		}

		public string EmployeeCPF
		{
			get { return Convert.ToString(this["EMPLOYEE_CPF"]); }
			set
			{
				if (EmployeeCPF != value)
				{
					mblnDataChanged = true;
				}
				this["EMPLOYEE_CPF"] = value;
			}
		}

		public byte[] XMLFile
		{
			get { return (this["XML_FILE"] as byte[]); }
			set { this["XML_FILE"] = value; }
		}

		public byte[] SendResult
		{
			get { return (this["SEND_RESULT"] as byte[]); }
			set { this["SEND_RESULT"] = value; }
		}
		
		//Quando o startdate for nulo, datetime.tominvalue eh retornado. Assim a aplicacao nao eh estourada
		//por nao podder converter null para datetime
		public DateTime StartDate
		{
			get
			{
				// DBNull is returned as DateTime.MinValue, so callers must treat MinValue as "not
				// set". The setter stores MinValue as a real date rather than writing null back.
				if (this["START_DATE"] == DBNull.Value)
				{
					return DateTime.MinValue;
				}
				else
				{
					return Convert.ToDateTime(this["START_DATE"]);
				}
			}
			set
			{
				if (StartDate != value)
				{
					mblnDataChanged = true;
				}
				this["START_DATE"] = value;
			}
		}
		//Quando o enddate for nulo, datetime.tominvalue eh retornado. Assim a aplicacao nao eh estourada
		//por nao podder converter null para datetime
		public DateTime EndDate
		{
			get
			{
				if (this["END_DATE"] == DBNull.Value)
				{
					return DateTime.MinValue;
				}
				else
				{
					return Convert.ToDateTime(this["END_DATE"]);
				}
			}
			set
			{
				if (EndDate != value)
				{
					mblnDataChanged = true;
				}
				this["END_DATE"] = value;
			}
		}

		//Quando o senddate for nulo, datetime.tominvalue eh retornado. Assim a aplicacao nao eh estourada
		//por nao podder converter null para datetime
		public DateTime SendDate
		{
			get
			{
				if (this["SEND_DATE"] == DBNull.Value)
				{
					return DateTime.MinValue;
				}
				else
				{
					return Convert.ToDateTime(this["SEND_DATE"]);
				}
			}
			set
			{
				if (SendDate != value)
				{
					mblnDataChanged = true;
				}
				this["SEND_DATE"] = value;
			}
		}

		//Quando o validationdate for nulo, datetime.tominvalue eh retornado. Assim a aplicacao nao eh estourada
		//por nao podder converter null para datetime
		public DateTime ValidationDate
		{
			get
			{
				if (this["VALIDATION_DATE"] == DBNull.Value)
				{
					return DateTime.MinValue;
				}
				else
				{
					return Convert.ToDateTime(this["VALIDATION_DATE"]);
				}
			}
			set
			{
				if (ValidationDate != value)
				{
					mblnDataChanged = true;
				}
				this["VALIDATION_DATE"] = value;
			}
		}

		public string Hash
		{
			get { return Convert.ToString(this["HASH"]); }
			set { this["HASH"] = value; }
		}

		public byte[] ValidationResponse
		{
			get { return (this["VALIDATION_RESULT"] as byte[]); }
			set { this["VALIDATION_RESULT"] = value; }
		}

		public bool Validated
		{
			get
			{
				// A null column reads as false, the same as a stored 0.
				if (this["VALIDATED"] == DBNull.Value)
				{
					return false;
				}

				return (Convert.ToInt32(this["VALIDATED"]) > 0);
			}
			set { this["VALIDATED"] = (value ? (object)1 : (object)0); }
		}

		public bool Accepted
		{
			get
			{
				if (this["ACCEPTED"] == DBNull.Value)
				{
					return false;
				}

				return (Convert.ToInt32(this["ACCEPTED"]) > 0);
			}
			set { this["ACCEPTED"] = (value ? (object)1 : (object)0); }
		}

		public bool ValidationError
		{
			get
			{
				if (this["VALIDATION_ERROR"] == DBNull.Value)
				{
					return false;
				}

				return (Convert.ToInt32(this["VALIDATION_ERROR"]) > 0);
			}
			set { this["VALIDATION_ERROR"] = (value ? (object)1 : (object)0); }
		}

		public bool DataChanged
		{
			get { return mblnDataChanged; }
		}

		//STATIC METHODS
		public static string ExtractHashFromResponse(string response)
		{
			string responseCopy = response;

			//hash de 32 caracteres no final da string.
			Match responseMatch = mobjHashRegex.Match(responseCopy);
			if (responseMatch.Success)
			{
				return responseMatch.Value;
			}
			return null;
		}

		#region Métodos SelectAll
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
		public static List<TopMessage> SelectAll()
		{
			TopMessage topMessage = new TopMessage();
			return topMessage.SelectInternal(new List<TopMessage>(), "SELECT * FROM TOP_MESSAGE") as List<TopMessage>;
		}

		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
		public static List<TopMessage> SelectByHash(string hash)
		{
			TopMessage topMessage = new TopMessage();
			List<TopMessage> lstTopMessage = new List<TopMessage>();
			string strSQL = "SELECT * FROM TOP_MESSAGE WHERE HASH = ?";

			return (topMessage.SelectInternal(lstTopMessage, strSQL, hash) as List<TopMessage>);
		}

		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
		public static List<TopMessage> SelectNotValidated()
		{
		   TopMessage topMessage = new TopMessage();
			// Returns only rows whose VALIDATED column is null or not positive, matching the
			// Validated getter.
			return topMessage.SelectInternal(new List<TopMessage>(), "SELECT * FROM TOP_MESSAGE WHERE VALIDATED IS NULL OR VALIDATED <= 0") as List<TopMessage>;
		}

		public static System.Data.DataSet SelectAllToGridView()
		{
			// The constant 0 AS STATUS column is added for grid binding. Newest sends are listed
			// first.
			return DataObjectRow.DataSource("SELECT  0 AS STATUS, t.* FROM TOP_MESSAGE t ORDER BY t.SEND_DATE DESC");
		}
		#endregion Métodos SelectAll

		#region Métodos Insert/Update/Delete
		//Sobrecarga do método Insert
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
		new public static TopMessage Insert(TopMessage t)
		{
			// Saving through this overload resets the change flag, so DataChanged reports only
			// edits made after the last insert, update or delete.
			t.mblnDataChanged = false;
			return (TopMessage)t.Insert();
		}

		//Sobrecarga do método Update
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
		new public static TopMessage Update(TopMessage t)
		{
			t.mblnDataChanged = false;
			return (TopMessage)t.Update();
		}

		//Sobrecarga do método Delete
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
		new public static void Delete(TopMessage t)
		{
			t.mblnDataChanged = false;
			t.Delete();
		}
		#endregion Métodos Insert/Update/Delete

		#region Retornando periodo de datas no top_message

		//Este metodo retorna o ultimo enddate da tabela top_message
		//quando este valor for nulo a data do inventario confirmado eh retornada.
		public static DateTime SelectLastEndDate()
		{
			TopMessage topMessage = new TopMessage();
			// Only the first row of the descending order is used, so this is the latest END_DATE.
			// A null END_DATE is not turned into a DateTime here; only an empty table falls
			// through to the inventory rules.
			object lastEndDate = topMessage.InternalExecuteScalar("SELECT END_DATE FROM TOP_MESSAGE ORDER BY END_DATE DESC");
			if (lastEndDate != null)
			{
				return Convert.ToDateTime(lastEndDate);
			}

			#region Inventário

			// Consulta se existe um inventário aberto. caso haja devemos exigir a sua confirmação de modo a cadastrar os medicamentos em questão com o confirmed=true.
			if (Inventory.HasOpenInventory())
			{
				throw new InvalidOperationException("Existe um inventário aberto." + Environment.NewLine
				                                   + "Confirme o seu inventário antes de enviar movimentações." +
				                                   Environment.NewLine
				                                   + "Suas movimentações não foram enviadas.");
			}

			// Sem inventário confirmado não é possível buscar as movimentações que não foram enviadas,
			// desde o inventário até a data de hoje.
			long idInventory = Inventory.SelectInventoryConfirmed();
			// -1 is the value checked for "no confirmed inventory"; without one there is no date
			// to count the first period from.
			if (idInventory == -1)
			{
				throw new InvalidOperationException("Para enviar movimentações é necessário ter um inventário confirmado." + Environment.NewLine
				                                    + "Cadastre e confirme um inventário na seção de inventários e tente novamente." + Environment.NewLine
				                                    + "Suas movimentações não foram enviadas.");
			}

			// Eh retornada a data do inventario confirmado
			Inventory inventory = new Inventory(idInventory);
			return inventory.InventoryDate;

			#endregion
		}

		//Retorna a ultima data de envio do top_message
		public static DateTime SelectLastSendDate()
		{
			TopMessage topMessage = new TopMessage();
			object lastSendDate = topMessage.InternalExecuteScalar("SELECT SEND_DATE FROM TOP_MESSAGE ORDER BY SEND_DATE DESC");
			if (lastSendDate != null)
			{
				return Convert.ToDateTime(lastSendDate);
			}

			// Caso a ultima data de envio do TOP seja nulo, a data maxima do ticks da maquina eh retornada
			return DateTime.MaxValue;
		}
		#endregion Retornando periodo de datas no top_message

		public override void Delete()
		{
			// Linked movements are detached by setting their TOP_MESSAGE_ID to 0 before the row is
			// removed. Deleting first would leave purchases, sells, transfers and losses pointing
			// at an id that no longer exists.
			string sqlPurchase = "UPDATE PURCHASE SET TOP_MESSAGE_ID = 0 WHERE TOP_MESSAGE_ID = ?";
			DataObjectRow.ExecuteNonQuery(sqlPurchase, Id);

			string sqlSell = "UPDATE sell set top_message_id=0 WHERE top_message_id=?";
			DataObjectRow.ExecuteNonQuery(sqlSell, Id);

			string sqlTransfer = "UPDATE transfer set top_message_id=0 WHERE top_message_id=?";
			DataObjectRow.ExecuteNonQuery(sqlTransfer, Id);

			string sqlLost = "UPDATE lost set top_message_id=0 WHERE top_message_id=?";
			DataObjectRow.ExecuteNonQuery(sqlLost, Id);

			// The base delete runs only after all four detaching updates have been issued.
			base.Delete();
		}

		public static bool HaveMovimentations(TopMessage topMessage)
		{
			// Returns false only when none of the eight views has a row linked to this message.
			// The check stops at the first view that has rows.
			if ((ViewPurchaseMedicine.SelectByMessage(topMessage).Count == 0)
				&& (ViewSellMedicine.SelectByMessage(topMessage).Count == 0)
				&& (ViewTransferMedicine.SelectByMessage(topMessage).Count == 0)
				&& (ViewLostMedicine.SelectByMessage(topMessage).Count == 0)
				&& (ViewPurchaseChemistry.SelectByMessage(topMessage).Count == 0)
				&& (ViewSellChemistry.SelectByMessage(topMessage).Count == 0)
				&& (ViewTransferChemistry.SelectByMessage(topMessage).Count == 0)
				&& (ViewLostChemistry.SelectByMessage(topMessage).Count == 0))
			{
				return false;
			}
			return true;
		}

		public static bool HaveIntersections(DateTime objDateTime)
		{
			// True when any stored period contains the given date, end points included. A date
			// equal to START_DATE or END_DATE counts as inside the period.
			string sqlQuerry = @"SELECT count(id) FROM TOP_MESSAGE where start_date<=? AND end_date>=?";
			object resultado = DataObjectRow.ExecuteScalar(sqlQuerry, objDateTime, objDateTime);
			if ((resultado != null) && (Convert.ToInt64(resultado) > 0))
			{
				return true;
			}
			return false;
		}

		public static long GetTopMessageIDIntersection(DateTime objDateTime)
		{
			string sqlQuerry = @"SELECT ID FROM TOP_MESSAGE WHERE START_DATE <= ? AND END_DATE >= ?";
			// If more than one period contains the date, only the first returned id is used. -1
			// means no period contains it.
			object resultado = DataObjectRow.ExecuteScalar(sqlQuerry, objDateTime, objDateTime);
			if (resultado != null)
			{
				return (Convert.ToInt64(resultado));
			}
			return -1;
		}

		public override DataObject CreateNew()
		{
			return new TopMessage();
		}

		//PROTECTED/PRIVATE METHODS
		protected override string[] ReadOnlyFields
		{
			// "id" cannot be written on save and is the only key field used for updates and
			// deletes.
			get { return new string[] {"id"}; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] {"id"}; }
		}
	}
}
