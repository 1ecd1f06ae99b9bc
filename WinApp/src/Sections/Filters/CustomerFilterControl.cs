using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the customer section: one search text over the name and the document number.
	/// </summary>
	public class CustomerFilterControl : FilterControl
	{
		public CustomerFilterControl()
		{
			this.lblFilter.Text = "Nome ou documento do cliente";
			this.Name = "CustomerFilterControl";
		}
	}
}
