/*
 * Looks up a medicine by its MS registration. Clicking Search runs WebAnvisa.GetMedicineInfo on a
 * pool thread with the cleaned text of the mask. The result, or the exception's message, goes back
 * to ShowResult on the UI thread, which fills the read-only fields and the status line. Search and
 * OK stay disabled while a query runs, and OK is enabled again only when a medicine comes back.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Looks a medicine up at ANVISA by its MS registration and gives back its name,
	/// manufacturer and active ingredient. OK is enabled once the lookup found the medicine.
	/// </summary>
	public class DlgMedicineData : Form
	{
		private Label lblRegisterMs;
		private MaskedTextBox txtRegisterMs;
		private Button btSearch;
		private Label lblName;
		private TextBox txtName;
		private Label lblManufacturer;
		private TextBox txtManufacturer;
		private Label lblChemistry;
		private TextBox txtChemistry;
		private Label lblStatus;
		private Button btOk;
		private Button btCancel;

		/// <summary>
		/// The last lookup's result, which is null before any lookup and after a failed one.
		/// RegisterMs reads from it rather than from the text box, so it matches the data on
		/// screen.
		/// </summary>
		private MedicineInfo mobjInfo;

		public DlgMedicineData()
		{
			InitializeComponent();
		}

		public string Manufacturer
		{
			get { return txtManufacturer.Text; }
		}

		public string MedicineName
		{
			get { return txtName.Text; }
		}

		/// <summary>
		/// The registration digits only.
		/// </summary>
		public string RegisterMs
		{
			get { return mobjInfo == null ? string.Empty : mobjInfo.RegisterMs; }
		}

		/// <summary>
		/// The registration as the products store it (0.0000.0000.000-0).
		/// </summary>
		public string RegisterMsMasked
		{
			get { return WebAnvisa.ToRegMs(RegisterMs); }
		}

		public string Chemistry
		{
			get { return txtChemistry.Text; }
		}

		private void btSearch_Click(object sender, EventArgs e)
		{
			// An incomplete mask starts no query.
			if (!txtRegisterMs.MaskCompleted)
			{
				lblStatus.Text = "Informe o Registro MS completo.";
				txtRegisterMs.Focus();
				return;
			}
			btSearch.Enabled = btOk.Enabled = false;
			lblStatus.Text = "Consultando a ANVISA...";
			// The cleaned text travels as the work item's state, so the worker reads no control.
			ThreadPool.QueueUserWorkItem(new WaitCallback(Search), WebAnvisa.CleanDots(txtRegisterMs.Text));
		}

		private void Search(object state)
		{
			MedicineInfo info = null;
			string error = null;
			try
			{
				info = new WebAnvisa().GetMedicineInfo((string)state);
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}
			// Both outcomes go back through BeginInvoke, because controls may only be changed on
			// the UI thread.
			BeginInvoke(new MethodInvoker(delegate { ShowResult(info, error); }));
		}

		private void ShowResult(MedicineInfo info, string error)
		{
			mobjInfo = info;
			btSearch.Enabled = true;
			txtName.Text = info == null ? string.Empty : info.Name;
			txtManufacturer.Text = info == null ? string.Empty : info.Manufacturer;
			txtChemistry.Text = info == null || info.Chemistry == null ? string.Empty : info.Chemistry;
			btOk.Enabled = info != null;
			// An error takes precedence; a null result with no error is reported as not found.
			if (error != null)
				lblStatus.Text = "Não foi possível consultar a ANVISA: " + error;
			else if (info == null)
				lblStatus.Text = "O medicamento não foi encontrado na ANVISA.";
			else
				lblStatus.Text = "Medicamento encontrado.";
		}

		/// <summary>
		/// Enter runs the lookup, because AcceptButton is the search button. OK starts disabled and
		/// closes the dialog through its DialogResult.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblRegisterMs = new System.Windows.Forms.Label();
			this.txtRegisterMs = new System.Windows.Forms.MaskedTextBox();
			this.btSearch = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblManufacturer = new System.Windows.Forms.Label();
			this.txtManufacturer = new System.Windows.Forms.TextBox();
			this.lblChemistry = new System.Windows.Forms.Label();
			this.txtChemistry = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblRegisterMs
			// 
			this.lblRegisterMs.AutoSize = true;
			this.lblRegisterMs.Location = new System.Drawing.Point(12, 12);
			this.lblRegisterMs.Name = "lblRegisterMs";
			this.lblRegisterMs.Text = "Registro M.S.";
			// 
			// txtRegisterMs
			// 
			this.txtRegisterMs.Location = new System.Drawing.Point(15, 28);
			this.txtRegisterMs.Mask = "0.0000.0000.000-0";
			this.txtRegisterMs.Name = "txtRegisterMs";
			this.txtRegisterMs.Size = new System.Drawing.Size(150, 20);
			this.txtRegisterMs.TabIndex = 0;
			// 
			// btSearch
			// 
			this.btSearch.Location = new System.Drawing.Point(171, 26);
			this.btSearch.Name = "btSearch";
			this.btSearch.Size = new System.Drawing.Size(130, 23);
			this.btSearch.TabIndex = 1;
			this.btSearch.Text = "C&onsultar na ANVISA";
			this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(12, 56);
			this.lblName.Name = "lblName";
			this.lblName.Text = "Nome";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(15, 72);
			this.txtName.Name = "txtName";
			this.txtName.ReadOnly = true;
			this.txtName.Size = new System.Drawing.Size(400, 20);
			this.txtName.TabIndex = 2;
			// 
			// lblManufacturer
			// 
			this.lblManufacturer.AutoSize = true;
			this.lblManufacturer.Location = new System.Drawing.Point(12, 98);
			this.lblManufacturer.Name = "lblManufacturer";
			this.lblManufacturer.Text = "Fabricante";
			// 
			// txtManufacturer
			// 
			this.txtManufacturer.Location = new System.Drawing.Point(15, 114);
			this.txtManufacturer.Name = "txtManufacturer";
			this.txtManufacturer.ReadOnly = true;
			this.txtManufacturer.Size = new System.Drawing.Size(400, 20);
			this.txtManufacturer.TabIndex = 3;
			// 
			// lblChemistry
			// 
			this.lblChemistry.AutoSize = true;
			this.lblChemistry.Location = new System.Drawing.Point(12, 140);
			this.lblChemistry.Name = "lblChemistry";
			this.lblChemistry.Text = "Princípio Ativo";
			// 
			// txtChemistry
			// 
			this.txtChemistry.Location = new System.Drawing.Point(15, 156);
			this.txtChemistry.Name = "txtChemistry";
			this.txtChemistry.ReadOnly = true;
			this.txtChemistry.Size = new System.Drawing.Size(400, 20);
			this.txtChemistry.TabIndex = 4;
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(12, 186);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(403, 30);
			// 
			// btOk
			// 
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Enabled = false;
			this.btOk.Location = new System.Drawing.Point(259, 222);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 23);
			this.btOk.TabIndex = 5;
			this.btOk.Text = "&OK";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(340, 222);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "&Cancelar";
			// 
			// DlgMedicineData
			// 
			this.AcceptButton = this.btSearch;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(430, 257);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.txtChemistry);
			this.Controls.Add(this.lblChemistry);
			this.Controls.Add(this.txtManufacturer);
			this.Controls.Add(this.lblManufacturer);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.txtRegisterMs);
			this.Controls.Add(this.lblRegisterMs);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgMedicineData";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dados do Medicamento na ANVISA";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
