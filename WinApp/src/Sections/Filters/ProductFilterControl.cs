using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the medicine, chemistry and stock sections: one search text.
	/// </summary>
	public class ProductFilterControl : FilterControl
	{
		public ProductFilterControl()
		{
			this.lblFilter.Text = "Nome do produto";
			this.Name = "ProductFilterControl";
		}
	}
}
