using System;

namespace WinApp.Anvisa
{
	/// <summary>
	/// One problem found by <see cref="MessageValidator"/>: its text, the data object it is about
	/// (a movement, a prescription's sale or an invoice) and which of them it is.
	/// </summary>
	public class ValidationError
	{
		public enum ErrorTypes
		{
			Movimentation,
			Prescription,
			TicketSale
		}

		private string mstrErrorDescription = string.Empty;
		private object mobjErrorDataObject = null;
		private ErrorTypes menErrorType = ErrorTypes.Movimentation;

		public string ErrorDescription
		{
			get { return mstrErrorDescription; }
			set { mstrErrorDescription = value; }
		}

		public object ErrorDataObject
		{
			get { return mobjErrorDataObject; }
			set { mobjErrorDataObject = value; }
		}

		public ErrorTypes ErrorType
		{
			get { return menErrorType; }
			set { menErrorType = value; }
		}

		public override string ToString()
		{
			return mstrErrorDescription;
		}
	}
}
