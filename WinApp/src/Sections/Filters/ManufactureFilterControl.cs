using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the manufacturer section: one search text over the name.
	/// </summary>
	public class ManufactureFilterControl : FilterControl
	{
		public ManufactureFilterControl()
		{
			this.lblFilter.Text = "Nome do fabricante";
			this.Name = "ManufactureFilterControl";
		}
	}
}
