using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalnoZa.Messages;
using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Anvisa;
using WinApp.Sections.SubSections;

namespace WinApp.Sections.Inputs
{
	/// <summary>
	/// Base of the insert and edit forms of the sections: the fields go into pnlUserArea, the
	/// confirm and cancel buttons sit in pnlButtons and msgCtrl shows the validation messages.
	/// Subclasses save in OnConfirmClicked and load an edited row in LoadFields.
	/// </summary>
	public class InputControl : UserControl
	{
		public enum InputRoles { Insert, Edit }

		public enum MessageTypes { Error, Warning, Info }

		protected Panel pnlUserArea;
		protected Panel pnlButtons;
		protected MessageControl msgCtrl;
		protected Button btConfirm;
		protected Button btCancel;

		private InputRoles menmInputRole = InputRoles.Insert;
		private DataRow mobjInputDataRow;
		private TableSectionControl mobjSectionOwner;

		/// <summary>
		/// Raised when a link of the message bar is clicked.
		/// </summary>
		public event LinkEventHandler LinkClicked;

		public InputControl()
		{
			InitializeComponent();
		}

		#region Properties

		[Browsable(false)]
		public InputRoles InputRole
		{
			get { return menmInputRole; }
			set { menmInputRole = value; }
		}

		/// <summary>
		/// The row being edited; setting it loads the fields from it.
		/// </summary>
		[Browsable(false)]
		public DataRow InputDataRow
		{
			get { return mobjInputDataRow; }
			set
			{
				mobjInputDataRow = value;
				LoadFields();
			}
		}

		[Browsable(false)]
		public TableSectionControl SectionOwner
		{
			get { return mobjSectionOwner; }
			set { mobjSectionOwner = value; }
		}

		[Browsable(true)]
		public bool ShowCancel
		{
			get { return btCancel.Visible; }
			set { btCancel.Visible = value; }
		}

		#endregion

		#region Virtual methods

		protected virtual void LoadFields()
		{
			HideMessage();
		}

		protected virtual bool OnConfirmClicked()
		{
			return false;
		}

		protected virtual void OnCancelClicked()
		{
			HideMessage();
		}

		protected virtual void OnGetMedicineInfo(MedicineInfo medInfo)
		{
		}

		/// <summary>
		/// CTRL + ENTER confirms the form.
		/// </summary>
		public virtual void SolveShortcut(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
				Confirm();
			}
		}

		#endregion

		#region Helpers

		public void ShowMessage(MessageTypes type, string message)
		{
			switch (type)
			{
				case MessageTypes.Error:
					msgCtrl.MsgImage = new Bitmap(SystemIcons.Error.ToBitmap(), 16, 16);
					break;
				case MessageTypes.Warning:
					msgCtrl.MsgImage = new Bitmap(SystemIcons.Warning.ToBitmap(), 16, 16);
					break;
				default:
					msgCtrl.MsgImage = new Bitmap(SystemIcons.Information.ToBitmap(), 16, 16);
					break;
			}
			msgCtrl.Message = message;
			msgCtrl.Visible = true;
			msgCtrl.BringToFront();
		}

		public void HideMessage()
		{
			msgCtrl.Visible = false;
		}

		/// <summary>
		/// Shows the message when the box is empty (a masked box is empty when nothing was typed
		/// in it) and returns true then.
		/// </summary>
		protected bool ErrorOnTextEmpty(Control box, bool focus, bool trim, string message)
		{
			bool empty;
			MaskedTextBox masked = box as MaskedTextBox;
			if (masked != null && !string.IsNullOrEmpty(masked.Mask))
				empty = masked.MaskedTextProvider.AssignedEditPositionCount == 0;
			else
				empty = (trim ? box.Text.Trim() : box.Text).Length == 0;

			return ErrorOnCondition(empty, box, focus, message);
		}

		/// <summary>
		/// Shows the message when the condition holds and returns the condition.
		/// </summary>
		protected bool ErrorOnCondition(bool condition, Control box, bool focus, string message)
		{
			if (condition)
			{
				ShowMessage(MessageTypes.Error, message);
				if (focus && box != null)
					box.Focus();
			}
			return condition;
		}

		protected void RefreshTable()
		{
			if (mobjSectionOwner != null)
				mobjSectionOwner.RefreshTable();
		}

		protected void RefreshRow(DataRow row)
		{
			if (mobjSectionOwner != null)
				mobjSectionOwner.RefreshRow(row);
		}

		/// <summary>
		/// True when the date is not after the confirmed inventory: such a movement does not
		/// change the stock of the lots.
		/// </summary>
		protected bool GetBlockLengthUpdateStatus(DateTime date)
		{
			return !Inventory.CanUpdateStore(date);
		}

		/// <summary>
		/// A movement can't be dated in the future nor inside a period already sent.
		/// </summary>
		protected bool ValidateMovimentationDate(DateTime date)
		{
			if (date.Date > DateTime.Today)
			{
				ShowMessage(MessageTypes.Error, "A data da movimentação não pode ser posterior à data de hoje.");
				return false;
			}
			if (TopMessage.HaveIntersections(date))
			{
				ShowMessage(MessageTypes.Error, "A data da movimentação pertence a um período já enviado à ANVISA.");
				return false;
			}
			return true;
		}

		#endregion

		private void Confirm()
		{
			if (OnConfirmClicked())
			{
				Form dlg = FindForm();
				if (dlg is DlgInputControlContainer)
					dlg.DialogResult = DialogResult.OK;
			}
		}

		private void btConfirm_Click(object sender, EventArgs e)
		{
			Confirm();
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			OnCancelClicked();
			Form dlg = FindForm();
			if (dlg is DlgInputControlContainer)
				dlg.DialogResult = DialogResult.Cancel;
		}

		private void msgCtrl_LinkClicked(object sender, LinkArgs e)
		{
			if (LinkClicked != null)
				LinkClicked(this, e);
		}

		private void InitializeComponent()
		{
			this.pnlUserArea = new System.Windows.Forms.Panel();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btConfirm = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.msgCtrl = new TalnoZa.Messages.MessageControl();
			this.pnlUserArea.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlUserArea
			// 
			this.pnlUserArea.Controls.Add(this.pnlButtons);
			this.pnlUserArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlUserArea.Location = new System.Drawing.Point(0, 0);
			this.pnlUserArea.Name = "pnlUserArea";
			this.pnlUserArea.Size = new System.Drawing.Size(625, 152);
			this.pnlUserArea.TabIndex = 0;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btConfirm);
			this.pnlButtons.Controls.Add(this.btCancel);
			this.pnlButtons.Location = new System.Drawing.Point(0, 95);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(625, 57);
			this.pnlButtons.TabIndex = 100;
			// 
			// btConfirm
			// 
			this.btConfirm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btConfirm.Location = new System.Drawing.Point(463, 3);
			this.btConfirm.Name = "btConfirm";
			this.btConfirm.Size = new System.Drawing.Size(75, 23);
			this.btConfirm.TabIndex = 0;
			this.btConfirm.Text = "C&onfirmar";
			this.btConfirm.Click += new System.EventHandler(this.btConfirm_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btCancel.Location = new System.Drawing.Point(544, 3);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "&Cancelar";
			this.btCancel.Visible = false;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// msgCtrl
			// 
			this.msgCtrl.Location = new System.Drawing.Point(0, 124);
			this.msgCtrl.Name = "msgCtrl";
			this.msgCtrl.Size = new System.Drawing.Size(625, 28);
			this.msgCtrl.TabStop = false;
			this.msgCtrl.Visible = false;
			this.msgCtrl.LinkClicked += new TalnoZa.Messages.LinkEventHandler(this.msgCtrl_LinkClicked);
			// 
			// InputControl
			// 
			this.Controls.Add(this.msgCtrl);
			this.Controls.Add(this.pnlUserArea);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "InputControl";
			this.Size = new System.Drawing.Size(625, 152);
			this.pnlButtons.ResumeLayout(false);
			this.pnlUserArea.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
