/*
 * Shows the progress and then the outcome of a send in a fixed-size dialog. Setting SendingState
 * runs UpdateState, which rewrites the status text and color and hides the marquee bar once the
 * state leaves Sending. Response writes straight into the read-only text box. A user close is
 * cancelled in OnFormClosing until CloseEnabled becomes true, and that setter also enables the
 * Close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Sections
{
	/// <summary>
	/// Modal "sending..." dialog shown while a period's XML goes to the agency. The sender section
	/// sets the outcome (SendingState, Response) from the send result and enables closing; until
	/// then the dialog cannot be closed.
	/// </summary>
	public class DlgSendMessage : Form
	{
		public enum SendingStates
		{
			Sending,
			Sucess,
			Error
		}

		/// <summary>
		/// Starts as Sending, so the constructor's UpdateState shows the waiting text and the bar.
		/// </summary>
		private SendingStates menSendingState = SendingStates.Sending;
		private bool mblnCloseEnabled = false;

		private Label lblState;
		private ProgressBar prgSending;
		private TextBox txtResponse;
		private Button btClose;

		public DlgSendMessage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because UpdateState writes to lblState and
			// prgSending.
			UpdateState();
		}

		public SendingStates SendingState
		{
			get { return menSendingState; }
			set
			{
				menSendingState = value;
				UpdateState();
			}
		}

		public bool CloseEnabled
		{
			get { return mblnCloseEnabled; }
			set
			{
				mblnCloseEnabled = value;
				// The button is only enabled here, so clicking it implies the flag is already
				// true.
				btClose.Enabled = value;
			}
		}

		/// <summary>
		/// The agency's answer (or the error message) shown to the user.
		/// </summary>
		public string Response
		{
			get { return txtResponse.Text; }
			set { txtResponse.Text = value; }
		}

		private void UpdateState()
		{
			switch (menSendingState)
			{
				case SendingStates.Sending:
					lblState.Text = "Enviando as movimentações para a ANVISA, aguarde...";
					lblState.ForeColor = SystemColors.ControlText;
					break;
				case SendingStates.Sucess:
					lblState.Text = "As movimentações foram enviadas com sucesso.";
					lblState.ForeColor = Color.DarkGreen;
					break;
				case SendingStates.Error:
					lblState.Text = "Ocorreu um erro no envio das movimentações.";
					lblState.ForeColor = Color.DarkRed;
					break;
			}
			// Both Sucess and Error hide the bar.
			prgSending.Visible = (menSendingState == SendingStates.Sending);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// While the send is in flight the result still has to reach this dialog.
			if (!mblnCloseEnabled && (e.CloseReason == CloseReason.UserClosing))
				e.Cancel = true;
			// Runs after Cancel is set, so FormClosing handlers see the cancelled state.
			base.OnFormClosing(e);
		}

		private void btClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InitializeComponent()
		{
			this.lblState = new System.Windows.Forms.Label();
			this.prgSending = new System.Windows.Forms.ProgressBar();
			this.txtResponse = new System.Windows.Forms.TextBox();
			this.btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblState
			// 
			this.lblState.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblState.Location = new System.Drawing.Point(12, 12);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(396, 20);
			this.lblState.TabIndex = 0;
			// 
			// prgSending
			// 
			this.prgSending.Location = new System.Drawing.Point(12, 36);
			this.prgSending.Name = "prgSending";
			this.prgSending.Size = new System.Drawing.Size(396, 16);
			this.prgSending.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.prgSending.TabIndex = 1;
			// 
			// txtResponse
			// 
			this.txtResponse.Location = new System.Drawing.Point(12, 58);
			this.txtResponse.Multiline = true;
			this.txtResponse.Name = "txtResponse";
			this.txtResponse.ReadOnly = true;
			this.txtResponse.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtResponse.Size = new System.Drawing.Size(396, 120);
			this.txtResponse.TabIndex = 2;
			// 
			// btClose
			// 
			this.btClose.Enabled = false;
			this.btClose.Location = new System.Drawing.Point(333, 186);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(75, 23);
			this.btClose.TabIndex = 3;
			this.btClose.Text = "&Fechar";
			this.btClose.Click += new System.EventHandler(this.btClose_Click);
			// 
			// DlgSendMessage
			// 
			this.AcceptButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(420, 220);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.prgSending);
			this.Controls.Add(this.txtResponse);
			this.Controls.Add(this.btClose);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgSendMessage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Envio das Movimentações";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
