/*
 * Assigning Row rebuilds the whole list: the stored bytes are decoded as UTF-8 and split into
 * lines, and each non-blank trimmed line becomes a red label. When SuggestionsManager returns a
 * suggestion for a line, that suggestion's control follows the label. ErrorsCount is the number of
 * lines kept by the last load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using WinApp.Sections.Suggestions;

namespace WinApp.Sections
{
	/// <summary>
	/// Lists the errors the agency returned for a sent period (the VALIDATION_RESULT of a
	/// TOP_MESSAGE row, one error per line), each followed by the registered suggestion that
	/// matches it, if any.
	/// </summary>
	public class ValidationErrorControl : UserControl
	{
		private DataRow mobjRow;
		private List<string> mobjErrors = new List<string>();
		private FlowLayoutPanel pnlErrors;

		public ValidationErrorControl()
		{
			InitializeComponent();
		}

		public DataRow Row
		{
			get { return mobjRow; }
			set
			{
				mobjRow = value;
				LoadErrors();
			}
		}

		public int ErrorsCount
		{
			get { return mobjErrors.Count; }
		}

		private void LoadErrors()
		{
			mobjErrors.Clear();
			// The old labels are removed and the new ones added while layout is suspended, so the
			// panel arranges them only once, at ResumeLayout.
			pnlErrors.SuspendLayout();
			pnlErrors.Controls.Clear();

			// A null row or a null VALIDATION_RESULT leaves the panel empty and ErrorsCount at
			// zero; otherwise the column must hold a byte array.
			if ((mobjRow != null) && !mobjRow.IsNull("VALIDATION_RESULT"))
			{
				string response = Encoding.UTF8.GetString((byte[])mobjRow["VALIDATION_RESULT"]);
				// For the lines "A", a line of spaces and "B " the list is "A", "B": the spaces
				// line survives RemoveEmptyEntries but is empty after Trim.
				foreach (string line in response.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
				{
					string error = line.Trim();
					if (error.Length > 0)
						mobjErrors.Add(error);
				}
			}

			foreach (string error in mobjErrors)
			{
				Label lblError = new Label();
				lblError.AutoSize = false;
				lblError.Width = 600;
				lblError.Height = 30;
				lblError.ForeColor = System.Drawing.Color.DarkRed;
				lblError.Text = error;
				pnlErrors.Controls.Add(lblError);

				ISuggestion suggestion = SuggestionsManager.Instance.GetSugestionByError(error);
				if (suggestion != null)
					pnlErrors.Controls.Add(suggestion.CreateSuggestionControl(error));
			}
			pnlErrors.ResumeLayout();
		}

		private void InitializeComponent()
		{
			this.pnlErrors = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// pnlErrors
			// 
			this.pnlErrors.AutoScroll = true;
			this.pnlErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlErrors.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.pnlErrors.Name = "pnlErrors";
			this.pnlErrors.TabIndex = 0;
			this.pnlErrors.WrapContents = false;
			// 
			// ValidationErrorControl
			// 
			this.Controls.Add(this.pnlErrors);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Name = "ValidationErrorControl";
			this.Size = new System.Drawing.Size(640, 150);
			this.ResumeLayout(false);
		}
	}
}
