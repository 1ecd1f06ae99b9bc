using System;
using System.Collections.Generic;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Contains specific information about a medicine from our database.
	/// </summary>
	[System.Serializable()]
	public class ChemistryInfo : ICloneable
	{
		private List<SupplierInfo> mobjSuppliers = new List<SupplierInfo>();
		private string mstrCnpj;
		private string mstrName;
		private string mstrDcb;
		private string mstrManGroup;
		private decimal mdblLen;
		private long mlngSequence;
		private ChemistryMeasureType mobjMeasureType;

		/// <summary>
		/// Gets the suppliers.
		/// </summary>
		/// <value>The suppliers.</value>
		public List<SupplierInfo> Suppliers
		{
			get
			{
				return this.mobjSuppliers;
			}
		}

		/// <summary>
		/// Gets or sets the CNPJ.
		/// </summary>
		/// <value>The CNPJ.</value>
		public string Cnpj
		{
			get
			{
				return mstrCnpj;
			}
			set
			{
				mstrCnpj = value;
			}
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return mstrName;
			}
			set
			{
				mstrName = value;
			}
		}

		/// <summary>
		/// Gets or sets the DCB.
		/// </summary>
		/// <value>The DCB.</value>
		public string Dcb
		{
			get
			{
				return mstrDcb;
			}
			set
			{
				mstrDcb = value;
			}
		}

		/// <summary>
		/// Gets or sets the manufacture group.
		/// </summary>
		/// <value>The manufacture group.</value>
		public string ManufactureGroup
		{
			get
			{
				return mstrManGroup;
			}
			set
			{
				mstrManGroup = value;
			}
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		public decimal Length
		{
			get
			{
				return mdblLen;
			}
			set
			{
				mdblLen = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the measure.
		/// </summary>
		/// <value>The type of the measure.</value>
		public ChemistryMeasureType MeasureType
		{
			get
			{
				return this.mobjMeasureType;
			}
			set
			{
				this.mobjMeasureType = value;
			}
		}

		/// <summary>
		/// Gets or sets the sequence.
		/// </summary>
		/// <value>The sequence.</value>
		public long Sequence
		{
			get
			{
				return this.mlngSequence;
			}
			set
			{
				this.mlngSequence = value;
			}
		}

        /// <summary>
        /// Parses the length.
        /// </summary>
        /// <param name="input">The input.</param>
        public void ParseLength(string input)
        {
            // Only the last two characters decide the unit, ignoring case and surrounding spaces;
            // any other ending, including "G" or "UI", falls back to Unidade.
            if (input.Trim().ToUpper().EndsWith("ML"))
            {
                this.MeasureType = ChemistryMeasureType.Mililitro;
            }
            else if (input.Trim().ToUpper().EndsWith("MG"))
            {
                MeasureType = ChemistryMeasureType.Miligrama;
            }
            else
            {
                MeasureType = ChemistryMeasureType.Unidade;
            }

            var objBuilder = new System.Text.StringBuilder();

            foreach (var ch in input)
            {
				// Punctuation is kept so a decimal separator survives, but so are other marks such
				// as hyphens or a second separator, which make the decimal conversion throw.
				if (Char.IsNumber(ch) || Char.IsPunctuation(ch))
				{
					objBuilder.Append(ch);
				}
            }

            // Uses the current culture, so "2,5" and "2.5" parse differently depending on the
            // machine settings. Input with no digits gives an empty string, which throws a
            // FormatException; the measure type has already been set by then.
            this.Length = Convert.ToDecimal(objBuilder.ToString());
        }

        /// <summary>
        /// Clones this chemistry info.
        /// </summary>
        /// <returns>
        /// A copy of this chemistry info.
        /// </returns>
        public object Clone()
        {
            var objChem = new ChemistryInfo();

            // Sequence is not copied, so the clone always starts with 0.
            objChem.mstrCnpj = this.mstrCnpj;
            objChem.mstrName = this.mstrName;
            objChem.mstrDcb = this.mstrDcb;
            objChem.mstrManGroup = this.mstrManGroup;
            objChem.mdblLen = this.mdblLen;
            objChem.mobjMeasureType = this.mobjMeasureType;
            // Copies the list itself so adding or removing suppliers on the clone leaves the
            // original unchanged; the SupplierInfo items inside are the same instances in both.
            objChem.mobjSuppliers = new List<SupplierInfo>(this.mobjSuppliers);

            return objChem;
        }
	}
}
