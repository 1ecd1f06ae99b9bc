using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the pharmacist section: one search text over the name.
	/// </summary>
	public class EmployeeFilterControl : FilterControl
	{
		public EmployeeFilterControl()
		{
			this.lblFilter.Text = "Nome do farmacêutico";
			this.Name = "EmployeeFilterControl";
		}
	}
}
