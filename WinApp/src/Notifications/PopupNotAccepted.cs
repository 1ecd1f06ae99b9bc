/*
 * Red-titled notice whose message shows the movement date once MovimentationDate is set. Its
 * bottom link runs an optional callback supplied by the owner and then closes the notice.
 */
using System;
using System.Windows.Forms;

namespace WinApp.Notifications
{
	/// <summary>
	/// Notice that the agency refused the movements sent on MovimentationDate; its link calls
	/// ViewMovimentationsCallback (the main form jumps to the sender section) and closes.
	/// </summary>
	public class PopupNotAccepted : PopupBase
	{
		private Label lblMessage;
		private LinkLabel lnkViewMovimentations;
		private DateTime mdtMovimentationDate = DateTime.MinValue;
		private EventHandler mobjViewMovimentationsCallback;

		public PopupNotAccepted()
		{
			InitializeComponent();
		}

		public DateTime MovimentationDate
		{
			get { return mdtMovimentationDate; }
			set
			{
				mdtMovimentationDate = value;
				lblMessage.Text = string.Format("As movimentações enviadas no dia '{0:dd/MM/yyyy}' não foram aceitas pela ANVISA.", value);
			}
		}

		public EventHandler ViewMovimentationsCallback
		{
			get { return mobjViewMovimentationsCallback; }
			set { mobjViewMovimentationsCallback = value; }
		}

		private void lnkViewMovimentations_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// With no callback set, the link only closes the notice.
			if (mobjViewMovimentationsCallback != null)
				mobjViewMovimentationsCallback(this, EventArgs.Empty);
			// Closes only after the callback returns, so the callback receives this popup as its
			// sender while the popup is still open.
			this.Close();
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.lnkViewMovimentations = new System.Windows.Forms.LinkLabel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.panel1.Controls.Add(this.lblMessage);
			this.panel1.Controls.Add(this.lnkViewMovimentations);
			this.label1.BackColor = System.Drawing.Color.Firebrick;
			this.label1.Text = "Movimentações Não Aceitas";
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.TabIndex = 0;
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lnkViewMovimentations
			// 
			this.lnkViewMovimentations.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lnkViewMovimentations.Name = "lnkViewMovimentations";
			this.lnkViewMovimentations.Size = new System.Drawing.Size(247, 20);
			this.lnkViewMovimentations.TabIndex = 1;
			this.lnkViewMovimentations.TabStop = true;
			this.lnkViewMovimentations.Text = "Ver movimentações enviadas";
			this.lnkViewMovimentations.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnkViewMovimentations.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkViewMovimentations_LinkClicked);
			// 
			// PopupNotAccepted
			// 
			this.Name = "PopupNotAccepted";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
