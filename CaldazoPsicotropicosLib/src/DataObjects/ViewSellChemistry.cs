/*
 * Maps one row of the VW_SELL_CHEMISTRY view to typed read-only properties and loads lists of such
 * rows. Each property reads a column through the base indexer and converts it with System.Convert,
 * so a DBNull value becomes an empty string for text properties while the numeric and date
 * conversions throw. SelectByMessage filters rows by the sell date window of a TopMessage. Both
 * selects hand a new empty list and a SQL string to SelectInternal and cast its result back to the
 * typed list.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	/// <summary>
	/// Summary description for ViewSellChemistryDataObject.
	/// </summary>
	[DataObject()]
	public class ViewSellChemistry : PsicoDataObject
	{
		/// <summary>
		/// The view name passed to the base ties this object to VW_SELL_CHEMISTRY.
		/// </summary>
		public ViewSellChemistry(): base("VW_SELL_CHEMISTRY")
		{}

		#region Properties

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
				return Convert.ToString(base["PRESCRIPTION_NUMBER"]);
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

		/// <summary>
		/// Exposed as CodeDCB but read from the PRODUCT_CODE_DCB column.
		/// </summary>
		public string CodeDCB
		{
			get
			{
				return Convert.ToString(base["PRODUCT_CODE_DCB"]);
			}
		}

		public string ManufactureGroupNumber
		{
			get
			{
				return Convert.ToString(base["MANUFACTURE_GROUP_NUMBER"]);
			}
		}

		public string SupplierCNPJ
		{
			get
			{
				return Convert.ToString(base["SUPPLIER_CNPJ"]);
			}
		}

		/// <summary>
		/// Quantities are read as double, so fractional amounts from PRODUCT_LENGTH and
		/// PRODUCT_SUB_LENGTH keep their decimals.
		/// </summary>
		public double SellLength
		{
			get
			{
				return Convert.ToDouble(base["PRODUCT_LENGTH"]);
			}
		}

		public long SellMeasureType
		{
			get
			{
				return Convert.ToInt64(base["PRODUCT_MEASURE_TYPE"]);
			}
		}

		public double SellSubLength
		{
			get
			{
				return Convert.ToDouble(base["PRODUCT_SUB_LENGTH"]);
			}
		}

		public long SellSubMeasureType
		{
			get
			{
				return Convert.ToInt64(base["PRODUCT_SUB_MEASURE_TYPE"]);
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

		public static List<ViewSellChemistry> SelectAll()
		{
			return (new ViewSellChemistry()).SelectInternal(new List<ViewSellChemistry>(),"SELECT * FROM VW_SELL_CHEMISTRY") as List<ViewSellChemistry>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<ViewSellChemistry> SelectByMessage(TopMessage topMessage)
		{
			ViewSellChemistry viewSellChemistry = new ViewSellChemistry();
			List<ViewSellChemistry> viewSellChemistryList = new List<ViewSellChemistry>();

			// quey
			string query = "SELECT * FROM VW_SELL_CHEMISTRY WHERE ((SELL_DATE >= ?) AND (SELL_DATE <= ?))";

			// The two values fill the ? placeholders by position, start date then end date, and
			// both bounds are inclusive, so a sale dated on either boundary is returned.
			return viewSellChemistry.SelectInternal(viewSellChemistryList,query, topMessage.StartDate, topMessage.EndDate) as List<ViewSellChemistry>;
		}
	
		#endregion


		#region DataObject Overrides Members

		/// <summary>
		/// Returns a fresh, empty instance of this view type to the base DataObject.
		/// </summary>
		public override DataObject CreateNew()
		{
			return new ViewSellChemistry();
		}

		protected override string[] ReadOnlyFields
		{
			get
			{
				return new string[]{};
			}
		}

		/// <summary>
		/// No primary key fields are declared for this view, and the read-only list is likewise
		/// empty.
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
