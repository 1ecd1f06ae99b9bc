using System;
using System.Windows.Forms;

namespace WinApp.Sections
{
	/// <summary>
	/// Base of every section of the main window's right panel. Subclasses lay their controls out
	/// inside pnlUserArea.
	/// </summary>
	public class SectionControl : UserControl
	{
		protected Panel pnlUserArea;

		public SectionControl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.pnlUserArea = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlUserArea
			// 
			this.pnlUserArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlUserArea.Location = new System.Drawing.Point(0, 0);
			this.pnlUserArea.Name = "pnlUserArea";
			this.pnlUserArea.TabIndex = 0;
			// 
			// SectionControl
			// 
			this.Controls.Add(this.pnlUserArea);
			this.Name = "SectionControl";
			this.ResumeLayout(false);
		}
	}
}
