using System;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Contains the medicine information about something we are trying
	/// to find in our database.
	/// </summary>
	[System.Serializable()]
	public class MedicineInfo
	{
		private string mstrName;
		private string mstrManufacturer;
		private string mstrRegMs;
		private string mstrManGroup;
		private int mintLen;
		private long mlngSequence;
		private string mstrChemistry;

		/// <summary>
		/// Gets or sets the chemistry.
		/// </summary>
		/// <value>The chemistry.</value>
		public string Chemistry
		{
			get
			{
				return this.mstrChemistry;
			}
			set
			{
				this.mstrChemistry = value;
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
		/// Gets or sets the manufacturer.
		/// </summary>
		/// <value>The manufacturer.</value>
		public string Manufacturer
		{
			get
			{
				return mstrManufacturer;
			}

			set
			{
				mstrManufacturer = value;
			}
		}

		/// <summary>
		/// Gets or sets the register ms.
		/// </summary>
		/// <value>The register ms.</value>
		public string RegisterMs
		{
			get
			{
				return mstrRegMs;
			}

			set
			{
				mstrRegMs = value;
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
				return this.mstrManGroup;
			}
			set
			{
				this.mstrManGroup = value;
			}
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length
		{
			get
			{
				return this.mintLen;
			}
			set
			{
				this.mintLen = value;
			}
		}

		/// <summary>
		/// Converts to numbers.
		/// </summary>
		/// <param name="input">The input text to convert.</param>
		/// <returns>
		/// A numeric string.
		/// </returns>
		private string ToNumbers(string input)
		{
			// Keeps only characters Char.IsNumber accepts, so "1.2345.6789-01" becomes
			// "12345678901"; an empty or digit-free input yields an empty string, and a null input
			// throws.
			System.Text.StringBuilder objBuilder = new System.Text.StringBuilder();
			foreach (char ch in input)
			{
				if (Char.IsNumber(ch))
				{
					objBuilder.Append(ch);
				}
			}

			return objBuilder.ToString();
		}

		/// <summary>
		/// Determines whether the specified med info is similar.
		/// </summary>
		/// <param name="medInfo">The med info to compare.</param>
		/// <returns>
		/// <c>true</c> if the med info is similar; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSimilar(MedicineInfo medInfo)
		{
			// Manufacturer group is compared trimmed and ignoring case; registration numbers are
			// compared on their digits alone, so punctuation and spacing differences do not
			// matter. Any null group or registration on either side throws.
			if (string.Compare(medInfo.ManufactureGroup.Trim(), this.ManufactureGroup.Trim(), true) == 0
				&& string.Compare(this.ToNumbers(medInfo.RegisterMs.Trim()), this.ToNumbers(this.RegisterMs.Trim()), true) == 0
				&& (medInfo.Length == this.Length))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether the specified med info is similar.
		/// </summary>
		/// <param name="medInfo">The med info to compare.</param>
		/// <returns>
		/// <c>true</c> if the med info is similar; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSimilarSimple(MedicineInfo medInfo)
		{
			// Same test as IsSimilar without the Length check, for matching where package size is
			// not known or not relevant.
			if (string.Compare(medInfo.ManufactureGroup.Trim(), this.ManufactureGroup.Trim(), true) == 0
				&& string.Compare(this.ToNumbers(medInfo.RegisterMs.Trim()), this.ToNumbers(this.RegisterMs.Trim()), true) == 0)
			{
				return true;
			}

			return false;
		}
	}
}
