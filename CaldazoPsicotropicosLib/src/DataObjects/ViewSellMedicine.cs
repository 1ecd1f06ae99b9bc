/*
 * Maps one row of the VW_SELL_MEDICINE view to typed read-only properties and offers three ways to
 * query it. Properties read columns through the base indexer and convert them with System.Convert,
 * except PrescriptionNumber, which checks for DBNull itself. SelectAll and SelectByMessage pass a
 * new empty list and SQL text to SelectInternal and cast the result to the typed list.
 * SelectToGridView instead returns an untyped DataSet built by DataObjectRow.DataSource for
 * data-bound grids.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	/// <summary>
	/// Summary description for ViewSellMedicineDataObject.
	/// </summary>
	[DataObject()]
	public class ViewSellMedicine : PsicoDataObject
	{
		public ViewSellMedicine(): base("VW_SELL_MEDICINE")
		{}
		
		#region Propriedades
		public long TopMessageID
		{
			get
			{	
				return Convert.ToInt64(base["top_message_id"]);
			}
		}

		public long PrescriptionType
		{
			get
			{
				return Convert.ToInt64(base["PRESCRIPTION_TYPE"]);
			}
		}
	
		public string PrescriptionNumber
		{
			get
			{
				// A null prescription number maps to an empty string; otherwise the direct cast
				// requires the column to hold a string and throws InvalidCastException for any
				// other type.
				if(base["PRESCRIPTION_NUMBER"] == DBNull.Value)
				{
					return string.Empty;
				}
				return (string)base["PRESCRIPTION_NUMBER"];
			}
		}

		public DateTime PrescriptionDate
		{
			get
			{
				return Convert.ToDateTime(base["PRESCRIPTION_DATE"]);
			}
		}

		public string DoctorName
		{
			get
			{
				return Convert.ToString(base["DOCTOR_NAME"]);
			}
		}

		public long DoctorProfessionalRegister
		{
			get
			{
				return Convert.ToInt64(base["DOCTOR_PROFESSIONAL_REGISTER"]);
			}
		}

		public string DoctorProfessionalConcil
		{
			get
			{
				return Convert.ToString(base["DOCTOR_PROFESSIONAL_CONCIL"]);
			}
		}

		public string DoctorConcilState
		{
			get
			{
				return Convert.ToString(base["DOCTOR_CONCIL_STATE"]);
			}
		}

		public long UseType
		{
			get
			{
				return Convert.ToInt64(base["USE_TYPE"]);
			}
		}

		public string CustomerName
		{
			get
			{
				return Convert.ToString(base["CUSTOMER_NAME"]);
			}
		}

		public long CustomerDocumentType
		{
			get
			{
				return Convert.ToInt64(base["CUSTOMER_DOCUMENT_TYPE"]);
			}
		}

		public string CustomerDocumentNumber
		{
			get
			{
				return Convert.ToString(base["CUSTOMER_DOCUMENT_NUMBER"]);
			}
		}
		
		public string CustomerDispatcher
		{
			get
			{
				return Convert.ToString(base["CUSTOMER_DISPATCHER"]);
			}
		}

		public string CustomerDocumentState
		{
			get
			{
				return Convert.ToString(base["CUSTOMER_DOCUMENT_STATE"]);
			}
		}


		public string ProductMS
		{
			get
			{
				return Convert.ToString(base["PRODUCT_REGISTER_MS"]);
			}
		}

		public string ManufactureGroupNumber
		{
			get
			{
				return Convert.ToString(base["MANUFACTURE_GROUP_NUMBER"]);
			}
		}

		/// <summary>
		/// Unlike the chemistry view, quantity is read as a whole number here, so Convert.ToInt64
		/// rounds any fractional value to the nearest integer.
		/// </summary>
		public long SellLength
		{
			get
			{
				return Convert.ToInt64(base["PRODUCT_LENGTH"]);
			}
		}

		public DateTime SellDate
		{
			get
			{
				return Convert.ToDateTime(base["SELL_DATE"]);
			}
		}
	
		#endregion

		#region Business Methods

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectToGridView(string strFind)
		{
			StringBuilder strCommandText = new StringBuilder();
			// Only the top_message_id column is matched against the search text.
			string[] fields = new string[] { "top_message_id" };

			// get only products using this prescription
			strCommandText.Append(" SELECT * FROM VW_SELL_MEDICINE ");
			// The whole WHERE condition comes from SQLFormat.SuperLike, given the field list, the
			// search text and the two logic operators; the method adds no other filter.
			strCommandText.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
			
			return DataObjectRow.DataSource(strCommandText.ToString());
		}

		public static List<ViewSellMedicine> SelectAll()
		{
			return (new ViewSellMedicine()).SelectInternal(new List<ViewSellMedicine>(),"SELECT * FROM VW_SELL_MEDICINE") as List<ViewSellMedicine>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<ViewSellMedicine> SelectByMessage(TopMessage topMessage)
		{
			ViewSellMedicine viewSellMedicine = new ViewSellMedicine();
			List<ViewSellMedicine> viewSellMedicineList = new List<ViewSellMedicine>();

			// quey
			string query = "SELECT * FROM VW_SELL_MEDICINE WHERE ((SELL_DATE >= ?) AND (SELL_DATE <= ?))";

			// Placeholders are filled by position with the message start and end dates, and both
			// bounds are inclusive.
			return viewSellMedicine.SelectInternal(viewSellMedicineList,query, topMessage.StartDate, topMessage.EndDate) as List<ViewSellMedicine>;
		}
		#endregion

		#region DataObject Overrides Members

		public override DataObject CreateNew()
		{
			return new ViewSellMedicine();
		}

		protected override string[] ReadOnlyFields
		{
			get
			{
				return new string[]{};
			}
		}

		/// <summary>
		/// Both the key and the read-only field lists are empty for this view.
		/// </summary>
		protected override string[] PrimaryKeyFields
		{
			get
			{
				return new string[]{};
			}
		}
	
		#endregion
	}
}
