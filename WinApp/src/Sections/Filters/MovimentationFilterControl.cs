/*
 * Adds a start date box and an end date box next to the search text of FilterControl. Filters
 * returns three entries, and Enter in either date box applies the filter just as in the search
 * box.
 */
using System;
using System.Windows.Forms;

namespace WinApp.Sections.Filters
{
	/// <summary>
	/// Filter of the movement sections: the search text and a date range. Filters[1] and
	/// Filters[2] are the start and end dates, or null when the box holds no whole date, which
	/// the sections read as the open bound.
	/// </summary>
	public class MovimentationFilterControl : FilterControl
	{
		private Label lblStartDate;
		private Label lblEndDate;
		private TalnoZa.HyperTextBox htbStartDate;
		private TalnoZa.HyperTextBox htbEndDate;

		public MovimentationFilterControl()
			: base()
		{
			InitializeComponent();
		}

		public override string[] Filters
		{
			get
			{
				// The order is fixed: the text, then the start date, then the end date.
				return new string[] { txtFilter.Text, GetDate(htbStartDate), GetDate(htbEndDate) };
			}
		}

		private static string GetDate(TalnoZa.HyperTextBox box)
		{
			// A half-typed mask, or a day IsDate rejects, gives null instead of the partial text.
			if (box.MaskCompleted && TalnoZa.CaldazoUtils.IsDate(box.Text))
				return box.Text;
			return null;
		}

		private void htbDate_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
				ApplyFilter();
			}
		}

		private void InitializeComponent()
		{
			this.lblStartDate = new System.Windows.Forms.Label();
			this.lblEndDate = new System.Windows.Forms.Label();
			this.htbStartDate = new TalnoZa.HyperTextBox();
			this.htbEndDate = new TalnoZa.HyperTextBox();
			this.SuspendLayout();
			// 
			// lblStartDate
			// 
			this.lblStartDate.AutoSize = true;
			this.lblStartDate.Location = new System.Drawing.Point(377, 10);
			this.lblStartDate.Name = "lblStartDate";
			this.lblStartDate.Text = "De";
			// 
			// htbStartDate
			// 
			this.htbStartDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbStartDate.IsDropDown = false;
			this.htbStartDate.Location = new System.Drawing.Point(380, 26);
			this.htbStartDate.Mask = "00/00/0000";
			this.htbStartDate.Name = "htbStartDate";
			this.htbStartDate.ShowPopDown = false;
			this.htbStartDate.Size = new System.Drawing.Size(75, 20);
			this.htbStartDate.TabIndex = 1;
			this.htbStartDate.ValidatingType = typeof(System.DateTime);
			this.htbStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.htbDate_KeyDown);
			// 
			// lblEndDate
			// 
			this.lblEndDate.AutoSize = true;
			this.lblEndDate.Location = new System.Drawing.Point(458, 10);
			this.lblEndDate.Name = "lblEndDate";
			this.lblEndDate.Text = "Até";
			// 
			// htbEndDate
			// 
			this.htbEndDate.CollectionBehavior = TalnoZa.HyperTextBox.CollectionFillingBehavior.Simple;
			this.htbEndDate.IsDropDown = false;
			this.htbEndDate.Location = new System.Drawing.Point(461, 26);
			this.htbEndDate.Mask = "00/00/0000";
			this.htbEndDate.Name = "htbEndDate";
			this.htbEndDate.ShowPopDown = false;
			this.htbEndDate.Size = new System.Drawing.Size(75, 20);
			this.htbEndDate.TabIndex = 2;
			this.htbEndDate.ValidatingType = typeof(System.DateTime);
			this.htbEndDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.htbDate_KeyDown);
			// 
			// MovimentationFilterControl
			// 
			this.Controls.Add(this.lblStartDate);
			this.Controls.Add(this.htbStartDate);
			this.Controls.Add(this.lblEndDate);
			this.Controls.Add(this.htbEndDate);
			this.Name = "MovimentationFilterControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
