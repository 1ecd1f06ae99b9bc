/*
 * Orange-titled notice, larger than its base, whose Validator setter refills the list with each
 * error description and writes the error count above it.
 */
using System;
using System.Windows.Forms;

using WinApp.Anvisa;

namespace WinApp.Notifications
{
	/// <summary>
	/// Notice raised by the background pre-validation when the next period has errors; it lists
	/// the validator's errors.
	/// </summary>
	public class PopupPreValidationError : PopupBase
	{
		private Label lblMessage;
		private ListBox lstErrors;
		private MessageValidator mobjValidator;

		public PopupPreValidationError()
		{
			InitializeComponent();
		}

		public MessageValidator Validator
		{
			get { return mobjValidator; }
			set
			{
				mobjValidator = value;
				lstErrors.Items.Clear();
				// A null validator empties the list but keeps whatever count text was shown
				// before.
				if (value == null)
					return;
				// For example, a validator holding three errors shows "encontrou 3 erro(s)".
				lblMessage.Text = string.Format("A pré-validação encontrou {0} erro(s) nas próximas movimentações a enviar:", value.Errors.Count);
				foreach (ValidationError error in value.Errors)
					lstErrors.Items.Add(error.ErrorDescription);
			}
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.lstErrors = new System.Windows.Forms.ListBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.panel1.Controls.Add(this.lstErrors);
			this.panel1.Controls.Add(this.lblMessage);
			this.label1.BackColor = System.Drawing.Color.DarkOrange;
			this.label1.Text = "Erros na Pré-Validação";
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(247, 30);
			this.lblMessage.TabIndex = 0;
			// 
			// lstErrors
			// 
			this.lstErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstErrors.HorizontalScrollbar = true;
			this.lstErrors.IntegralHeight = false;
			this.lstErrors.Name = "lstErrors";
			this.lstErrors.TabIndex = 1;
			// 
			// PopupPreValidationError
			// 
			this.ClientSize = new System.Drawing.Size(320, 180);
			this.Name = "PopupPreValidationError";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
