using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the invoice section: one search text.
	/// </summary>
	public class TicketSaleFilterControl : FilterControl
	{
		public TicketSaleFilterControl()
		{
			this.lblFilter.Text = "Nº da nota, origem ou destino";
			this.Name = "TicketSaleFilterControl";
		}
	}
}
