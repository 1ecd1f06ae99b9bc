using System;

namespace WinApp.Anvisa
{
	/// <summary>
	/// A failure talking to the ANVISA site, with a message meant for the user.
	/// </summary>
	public class WebAnvisaException : Exception
	{
		public WebAnvisaException(string message) : base(message)
		{
		}
	}
}
