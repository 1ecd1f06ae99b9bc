using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the prescription section: one search text over the doctor's name.
	/// </summary>
	public class PrescriptionFilterControl : FilterControl
	{
		public PrescriptionFilterControl()
		{
			this.lblFilter.Text = "Nome do médico";
			this.Name = "PrescriptionFilterControl";
		}
	}
}
