using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the drugstore section: one search text over the name.
	/// </summary>
	public class DrugstoreFilterControl : FilterControl
	{
		public DrugstoreFilterControl()
		{
			this.lblFilter.Text = "Nome da farmácia";
			this.Name = "DrugstoreFilterControl";
		}
	}
}
