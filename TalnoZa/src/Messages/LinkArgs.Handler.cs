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
	public partial class LinkArgs : EventArgs
	{
		/// <summary>
		/// This constructor carries no data: LinkName and LinkText stay null.
		/// </summary>
		public LinkArgs()
		{
		}
	}
}
