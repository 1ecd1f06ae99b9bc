using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the lot sections: one search text over the lot number, the product and its manufacturer.
	/// </summary>
	public class ManufactureGroupFilterControl : FilterControl
	{
		public ManufactureGroupFilterControl()
		{
			this.lblFilter.Text = "Lote, produto ou fabricante";
			this.Name = "ManufactureGroupFilterControl";
		}
	}
}
