/*
 * Callers set GetDateFromInternet first, then StartDate, whose setter does all the work. It may
 * log in to the agency, works out the first day, and fills the read-only start box and the end
 * picker's allowed range. After the dialog returns, EndDate is read from the picker.
 */
using System;
using System.Windows.Forms;

using WinApp.Anvisa;

namespace WinApp.Sections
{
	/// <summary>
	/// Asks for the period to send. The period starts the day after the date given in StartDate
	/// (the end of the last sent period, or the inventory date); with GetDateFromInternet the last
	/// period the agency holds counts too, when it is later. The user picks the end date, up to
	/// today. Setting StartDate throws ArgumentOutOfRangeException when no day is left to send.
	/// </summary>
	public class DlgDateSelection : Form
	{
		/// <summary>
		/// The StartDate setter reads this flag, so it has no effect unless it is set before
		/// StartDate.
		/// </summary>
		private bool mblnGetDateFromInternet = false;
		private DateTime mdtStartDate = DateTime.Now.Date;

		private Label lblDescription;
		private Label lblStart;
		private TextBox txtStartDate;
		private Label lblEnd;
		private DateTimePicker dtpEndDate;
		private Button btOk;
		private Button btCancel;

		public DlgDateSelection()
		{
			InitializeComponent();
		}

		public bool GetDateFromInternet
		{
			get { return mblnGetDateFromInternet; }
			set { mblnGetDateFromInternet = value; }
		}

		public DateTime StartDate
		{
			get { return mdtStartDate; }
			set
			{
				DateTime lastDate = value.Date;
				if (mblnGetDateFromInternet)
				{
					WebAnvisa webAnvisa = new WebAnvisa();
					webAnvisa.DoLogin(Singleton.CurrentDrugstore.Instance.Email, Singleton.CurrentDrugstore.Instance.Password, Singleton.CurrentDrugstore.Instance.CompanyCNPJ);
					DateTime anvisaDate = webAnvisa.GetLastValidMovimentationDate().Date;
					if (anvisaDate > lastDate)
						lastDate = anvisaDate;
				}

				// Example: last sent on the 10th and today is the 15th, so the period starts on
				// the 11th and the end defaults to the 14th. If the last send was the 14th, the
				// period starts on the 15th; yesterday falls before that, so the end defaults to
				// the 15th.
				DateTime startDate = lastDate.AddDays(1);
				if (startDate > DateTime.Now.Date)
					throw new ArgumentOutOfRangeException("StartDate", startDate, "O período começaria depois de hoje.");

				mdtStartDate = startDate;
				txtStartDate.Text = startDate.ToString("dd/MM/yyyy");
				dtpEndDate.MaxDate = DateTime.Now.Date;
				dtpEndDate.MinDate = startDate;
				// The agency restricts periods that end today, so yesterday is offered when it can be.
				dtpEndDate.Value = (DateTime.Now.Date.AddDays(-1) >= startDate) ? DateTime.Now.Date.AddDays(-1) : startDate;
			}
		}

		public DateTime EndDate
		{
			get { return dtpEndDate.Value.Date; }
			// The picker throws if the value lies outside MinDate..MaxDate, so set this only after
			// StartDate.
			set { dtpEndDate.Value = value.Date; }
		}

		private void InitializeComponent()
		{
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.txtStartDate = new System.Windows.Forms.TextBox();
			this.lblEnd = new System.Windows.Forms.Label();
			this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(12, 9);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(296, 30);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "As movimentações começam no dia seguinte ao último envio. Selecione a data final do período.";
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(12, 48);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(90, 20);
			this.lblStart.TabIndex = 1;
			this.lblStart.Text = "Data de Inicio:";
			// 
			// txtStartDate
			// 
			this.txtStartDate.Location = new System.Drawing.Point(108, 45);
			this.txtStartDate.Name = "txtStartDate";
			this.txtStartDate.ReadOnly = true;
			this.txtStartDate.Size = new System.Drawing.Size(120, 21);
			this.txtStartDate.TabIndex = 2;
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(12, 77);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(90, 20);
			this.lblEnd.TabIndex = 3;
			this.lblEnd.Text = "Data de Fim:";
			// 
			// dtpEndDate
			// 
			this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpEndDate.Location = new System.Drawing.Point(108, 74);
			this.dtpEndDate.Name = "dtpEndDate";
			this.dtpEndDate.Size = new System.Drawing.Size(120, 21);
			this.dtpEndDate.TabIndex = 4;
			// 
			// btOk
			// 
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Location = new System.Drawing.Point(152, 110);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 23);
			this.btOk.TabIndex = 5;
			this.btOk.Text = "&OK";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(233, 110);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "&Cancelar";
			// 
			// DlgDateSelection
			// 
			this.AcceptButton = this.btOk;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(320, 145);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.txtStartDate);
			this.Controls.Add(this.lblEnd);
			this.Controls.Add(this.dtpEndDate);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.btCancel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgDateSelection";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Período das Movimentações";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
