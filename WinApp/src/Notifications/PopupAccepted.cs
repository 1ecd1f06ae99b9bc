/*
 * Green-titled notice that writes the movement date into its centred message each time
 * MovimentationDate is set.
 */
using System;
using System.Windows.Forms;

namespace WinApp.Notifications
{
	/// <summary>
	/// Notice that the agency accepted the movements sent on MovimentationDate.
	/// </summary>
	public class PopupAccepted : PopupBase
	{
		private Label lblMessage;
		private DateTime mdtMovimentationDate = DateTime.MinValue;

		public PopupAccepted()
		{
			InitializeComponent();
		}

		public DateTime MovimentationDate
		{
			get { return mdtMovimentationDate; }
			set
			{
				mdtMovimentationDate = value;
				// Until this property is set, the message label stays empty.
				lblMessage.Text = string.Format("As movimentações enviadas no dia '{0:dd/MM/yyyy}' foram aceitas pela ANVISA.", value);
			}
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.panel1.Controls.Add(this.lblMessage);
			this.label1.BackColor = System.Drawing.Color.ForestGreen;
			this.label1.Text = "Movimentações Aceitas";
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.TabIndex = 0;
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PopupAccepted
			// 
			this.Name = "PopupAccepted";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
