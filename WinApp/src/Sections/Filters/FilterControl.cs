using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Base of the filter panels of the sections. Filters[0] is the search text; ENTER applies
	/// the filter by refreshing the owner section.
	/// </summary>
	public class FilterControl : UserControl
	{
		protected Label lblFilter;
		protected TextBox txtFilter;
		private TableSectionControl mobjSectionOwner;

		public FilterControl()
		{
			InitializeComponent();
		}

		public TableSectionControl SectionOwner
		{
			get { return mobjSectionOwner; }
			set { mobjSectionOwner = value; }
		}

		/// <summary>
		/// The filter values; [0] is the search text.
		/// </summary>
		public virtual string[] Filters
		{
			get { return new string[] { txtFilter.Text }; }
		}

		/// <summary>
		/// Focuses the search box and selects its text, so typing replaces the last filter.
		/// </summary>
		public virtual void SelectAll()
		{
			txtFilter.Focus();
			txtFilter.SelectAll();
		}

		protected void ApplyFilter()
		{
			if (mobjSectionOwner != null)
				mobjSectionOwner.RefreshTable();
		}

		private void txtFilter_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
				ApplyFilter();
			}
		}

		private void InitializeComponent()
		{
			this.lblFilter = new System.Windows.Forms.Label();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.Location = new System.Drawing.Point(17, 10);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Text = "Pesquisar";
			// 
			// txtFilter
			// 
			this.txtFilter.Location = new System.Drawing.Point(20, 26);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(350, 20);
			this.txtFilter.TabIndex = 0;
			this.txtFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
			// 
			// FilterControl
			// 
			this.Controls.Add(this.txtFilter);
			this.Controls.Add(this.lblFilter);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "FilterControl";
			this.Size = new System.Drawing.Size(625, 56);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
