using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the supplier section: one search text over the name.
	/// </summary>
	public class SupplierFilterControl : FilterControl
	{
		public SupplierFilterControl()
		{
			this.lblFilter.Text = "Nome do fornecedor";
			this.Name = "SupplierFilterControl";
		}
	}
}
