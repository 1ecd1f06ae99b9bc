using System;

namespace TalnoZa.Messages
{
	/// <summary>
	/// Delegate for LinkEventHander
	/// </summary>
	public delegate void LinkEventHandler(object sender, LinkArgs e);

	/// <summary>
	/// Summary description for LinkArgs.
	/// </summary>
	public class LinkArgs : EventArgs
	{
		/// <summary>
		/// This class carries no data. Handlers get only the sender.
		/// </summary>
		public LinkArgs()
		{
		}
	}
}
