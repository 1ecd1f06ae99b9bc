/*
 * Sends the quantities of medicine and chemistry lots to the SNGPC site. On Load the form
 * subscribes to WebAnvisa's trace, warning and overwrite-question events and queues ExportProcess
 * on the thread pool. That worker reads the lots through Select, logs in and exports, and every
 * message it writes reaches the text box through BeginInvoke on the UI thread. Close stays
 * disabled until the worker ends, whether it succeeded or failed. SendCurrentInventory must be set
 * before the form loads, because the worker reads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Sends an inventory to the SNGPC site: the current stock of the lots when
	/// SendCurrentInventory is set, else the items of the confirmed inventory. The steps are
	/// written in the dialog while they run on a pool thread.
	/// </summary>
	public class DlgExportInventory : Form
	{
		/// <summary>
		/// Lets WriteConsole be marshalled to the UI thread together with its line.
		/// </summary>
		private delegate void WriteConsoleHandler(string line);

		private TextBox txtResponse;
		private Button btClose;
		private WebAnvisa webAnvisa = new WebAnvisa();
		private bool mblnSendCurrentInventory;

		public DlgExportInventory()
		{
			InitializeComponent();
		}

		public bool SendCurrentInventory
		{
			get { return mblnSendCurrentInventory; }
			set { mblnSendCurrentInventory = value; }
		}

		/// <summary>
		/// Placeholder {0} is the quantity column and {1} is the FROM source, which must alias the
		/// lot table as mg. Rows with a quantity of 0 or less are left out.
		/// </summary>
		private const string MEDICINES_SQL =
			"SELECT p.NAME, p.REGISTER_MS, m.NAME AS MANUFACTURER, mg.NUMBER, {0} AS LENGTH " +
			"FROM {1} JOIN PRODUCT p ON (p.ID = mg.PRODUCT_ID) LEFT JOIN MANUFACTURE m ON (m.ID = p.MANUFACTURE_ID) " +
			"WHERE p.PRODUCT_TYPE = 0 AND {0} > 0";

		/// <summary>
		/// {2} is the measure column and {3} is the supplier company id column, both chosen by
		/// Select from mgc for the current stock or from rim for an inventory.
		/// </summary>
		private const string CHEMISTRIES_SQL =
			"SELECT p.NAME, p.CODE_DCB, mg.NUMBER, {0} AS LENGTH, {2} AS MEASURE_TYPE, c.CNPJ " +
			"FROM {1} JOIN PRODUCT p ON (p.ID = mg.PRODUCT_ID) " +
			"LEFT JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON (mgc.MANUFACTURE_GROUP_ID = mg.ID) " +
			"LEFT JOIN COMPANY c ON (c.ID = {3}) " +
			"WHERE p.PRODUCT_TYPE = 1 AND {0} > 0";

		/// <summary>
		/// Fills the placeholders by mode. The current stock reads MANUFACTURE_GROUP and its
		/// chemistry row with no parameter. A confirmed inventory joins
		/// REL_INVENTORY_MANUFACTURE_GROUP and filters it by the inventory id bound to its single ?
		/// parameter, so inventoryId is passed only in that case.
		/// </summary>
		private DataTable Select(string sql, long inventoryId)
		{
			string source, length, measure, supplier;
			if (mblnSendCurrentInventory)
			{
				source = "MANUFACTURE_GROUP mg";
				length = "mg.PROD_LENGTH";
				measure = "mgc.MEASURE_TYPE";
				supplier = "mgc.SUPPLIER_COMPANY_ID";
			}
			else
			{
				source = "REL_INVENTORY_MANUFACTURE_GROUP rim JOIN MANUFACTURE_GROUP mg ON (mg.ID = rim.MANUFACTURE_GROUP_ID AND rim.INVENTORY_ID = ?)";
				length = "rim.PROD_LENGTH";
				measure = "rim.MEASURE_TYPE";
				supplier = "rim.SUPPLIER_COMPANY_ID";
			}
			string query = string.Format(sql, length, source, measure, supplier);
			return (mblnSendCurrentInventory ? DataObjectRow.DataSource(query) : DataObjectRow.DataSource(query, inventoryId)).Tables[0];
		}

		private MedicineInfo[] SelectMedicines(long inventoryId)
		{
			List<MedicineInfo> list = new List<MedicineInfo>();
			foreach (DataRow row in Select(MEDICINES_SQL, inventoryId).Rows)
			{
				MedicineInfo info = new MedicineInfo();
				info.Name = row["NAME"].ToString();
				info.RegisterMs = WebAnvisa.CleanDots(row["REGISTER_MS"].ToString());
				info.Manufacturer = row["MANUFACTURER"].ToString();
				info.ManufactureGroup = row["NUMBER"].ToString();
				// Medicine quantities are read as whole units, while chemistry quantities are read
				// as decimals.
				info.Length = Convert.ToInt32(row["LENGTH"]);
				list.Add(info);
			}
			return list.ToArray();
		}

		private ChemistryInfo[] SelectChemistries(long inventoryId)
		{
			List<ChemistryInfo> list = new List<ChemistryInfo>();
			foreach (DataRow row in Select(CHEMISTRIES_SQL, inventoryId).Rows)
			{
				ChemistryInfo info = new ChemistryInfo();
				info.Name = row["NAME"].ToString();
				info.Dcb = row["CODE_DCB"].ToString();
				info.ManufactureGroup = row["NUMBER"].ToString();
				info.Length = Convert.ToDecimal(row["LENGTH"]);
				// A lot with no chemistry row gives a null measure, which is taken as Miligrama.
				info.MeasureType = row["MEASURE_TYPE"] == DBNull.Value ? ChemistryMeasureType.Miligrama : (ChemistryMeasureType)Convert.ToInt32(row["MEASURE_TYPE"]);
				info.Cnpj = row["CNPJ"].ToString();
				list.Add(info);
			}
			return list.ToArray();
		}

		private void ExportProcess(object state)
		{
			try
			{
				WriteConsoleAsync("Iniciando processo de envio do inventário...");
				// The id 0 goes unused when the current stock is sent, because Select then binds
				// no parameter.
				long inventoryId = mblnSendCurrentInventory ? 0 : Inventory.SelectInventoryConfirmed();
				MedicineInfo[] medicines = SelectMedicines(inventoryId);
				ChemistryInfo[] chemistries = SelectChemistries(inventoryId);
				WriteConsoleAsync(string.Format("{0} lote(s) de medicamentos e {1} lote(s) de insumos a enviar.", medicines.Length, chemistries.Length));

				WriteConsoleAsync("Verificando dados de login...");
				// Any exception from reading, logging in or exporting ends the run in the catch
				// below, which writes its message.
				webAnvisa.DoLogin(Singleton.CurrentDrugstore.Instance.EmployeeEmail, Singleton.CurrentDrugstore.Instance.EmployeePassword, Singleton.CurrentDrugstore.Instance.CompanyCNPJ);

				webAnvisa.ExportInventoryProducts(chemistries, medicines);
				WriteConsoleAsync("Inventário enviado para a ANVISA.");
			}
			catch (Exception ex)
			{
				WriteConsoleAsync("O inventário não foi enviado: " + ex.Message);
			}
			finally
			{
				// Close is enabled on the UI thread in every outcome, because the worker thread
				// may not touch controls.
				BeginInvoke(new MethodInvoker(delegate { btClose.Enabled = true; }));
			}
		}

		/// <summary>
		/// BeginInvoke returns at once, so the worker never waits on the text box. It needs the
		/// form's handle, which exists once Load has run.
		/// </summary>
		private void WriteConsoleAsync(string line)
		{
			BeginInvoke(new WriteConsoleHandler(WriteConsole), line);
		}

		private void WriteConsole(string line)
		{
			txtResponse.AppendText(line + "\r\n");
		}

		private void webAnvisa_OnTrace(string trace)
		{
			WriteConsoleAsync(trace);
		}

		private void webAnvisa_OnWarning(string title, string description)
		{
			WriteConsoleAsync(description);
		}

		private void webAnvisa_OnOverwriteInventoryChoice(object sender, WebAnvisa.ChoiceArgs e)
		{
			// Asked on the UI thread; the worker waits for the answer.
			Invoke(new MethodInvoker(delegate
			{
				e.Yes = MessageBox.Show(this, "Já existe um inventário no site do SNGPC.\r\nDeseja substituí-lo por este?", Application.ProductName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			}));
		}

		private void DlgExportInventory_Load(object sender, EventArgs e)
		{
			// The handlers are attached before the worker is queued, so no event raised during the
			// export goes unheard.
			webAnvisa.OnTrace += new WebAnvisa.TraceHandler(webAnvisa_OnTrace);
			webAnvisa.OnWarning += new WebAnvisa.WarningHandler(webAnvisa_OnWarning);
			webAnvisa.OnOverwriteInventoryChoice += new WebAnvisa.ChoiceHandler(webAnvisa_OnOverwriteInventoryChoice);
			ThreadPool.QueueUserWorkItem(new WaitCallback(ExportProcess));
		}

		private void InitializeComponent()
		{
			this.txtResponse = new System.Windows.Forms.TextBox();
			this.btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtResponse
			// 
			this.txtResponse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtResponse.Location = new System.Drawing.Point(12, 12);
			this.txtResponse.Multiline = true;
			this.txtResponse.Name = "txtResponse";
			this.txtResponse.ReadOnly = true;
			this.txtResponse.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtResponse.Size = new System.Drawing.Size(456, 250);
			this.txtResponse.TabIndex = 0;
			// 
			// btClose
			// 
			this.btClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btClose.Enabled = false;
			this.btClose.Location = new System.Drawing.Point(393, 270);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(75, 23);
			this.btClose.TabIndex = 1;
			this.btClose.Text = "&Fechar";
			// 
			// DlgExportInventory
			// 
			this.AcceptButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(480, 305);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.txtResponse);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MinimizeBox = false;
			this.Name = "DlgExportInventory";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enviar Inventário para a ANVISA";
			this.Load += new System.EventHandler(this.DlgExportInventory_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
