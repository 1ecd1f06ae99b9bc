using System;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the doctor section: one search text over the name and the professional register.
	/// </summary>
	public class DoctorFilterControl : FilterControl
	{
		public DoctorFilterControl()
		{
			this.lblFilter.Text = "Nome ou registro do médico";
			this.Name = "DoctorFilterControl";
		}
	}
}
