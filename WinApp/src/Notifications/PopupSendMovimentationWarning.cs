/*
 * Shows a notification with a link that asks the user to confirm sending movements from StartDate
 * through EndDate, passes that range to the sender section control on Yes, and closes the popup
 * after either answer. The caller sets both dates before the link is clicked; unset dates stay at
 * DateTime.MinValue.
 */
using System;
using System.Windows.Forms;

using WinApp.Sections;

namespace WinApp.Notifications {
	
	public partial class PopupSendMovimentationWarning : PopupBase {

		/// <summary>
		/// Set only by the constructor that takes a control; the click handler calls it after the
		/// user confirms.
		/// </summary>
		private SenderSectionControl mobjSenderSectionControl;

		private System.DateTime mdtStartDate = System.DateTime.MinValue;
		public System.DateTime StartDate {
			get {
				return mdtStartDate;
			}
			set {
				mdtStartDate = value;
			}
		}

		private System.DateTime mdtEndDate = System.DateTime.MinValue;
		public System.DateTime EndDate {
			get {
				return mdtEndDate;
			}
			set {
				mdtEndDate = value;
			}
		}
		
		public PopupSendMovimentationWarning() {
			InitializeComponent();
		}
		
		public PopupSendMovimentationWarning(SenderSectionControl senderSectionControl)
			: this() {

			if (senderSectionControl == null) {
				throw new ArgumentNullException("senderSectionControl");
			}

			this.mobjSenderSectionControl = senderSectionControl;
		}

		private void lnkSendMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// The message shows both dates as dd/MM/yyyy and is owned by the main form.
			DialogResult result = MessageBox.Show(FrmMain.MainForm, 
				string.Format("Serão enviadas as movimentações do dia '{0:dd/MM/yyyy}' até o dia '{1:dd/MM/yyyy}'.\r\nDeseja continuar?",
				mdtStartDate, mdtEndDate), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (result == DialogResult.Yes) {
				mobjSenderSectionControl.SendMessage(mdtStartDate, mdtEndDate);
			}

			this.Close();
		}

	}

}
