/*
 * Splits one chemistry lot among its suppliers. Setting ChemInfo fills the label and builds one
 * grid row per supplier, in the order of the lot's Suppliers list, each with a quantity of 0. OK
 * closes the dialog only when every quantity parses as a non-negative number and their sum equals
 * the lot's Length. After an OK result the caller calls GetChemistriesSolved, which reads the grid
 * again and builds one clone of the lot for each supplier given a quantity above zero. ChemInfo
 * must be set before OK is clicked or GetChemistriesSolved is called, since both use the stored
 * lot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace WinApp.Anvisa
{
	/// <summary>
	/// A chemistry lot that ANVISA lists under more than one supplier: the user tells how much of
	/// the lot came from each supplier, and the lot is split into one chemistry per supplier.
	/// </summary>
	public class DlgConflict : Form
	{
		/// <summary>
		/// The lot set through ChemInfo. Grid row i stands for its Suppliers[i], so the rows and
		/// that list must stay in the same order.
		/// </summary>
		private ChemistryInfo mobjChemInfo;
		private Label lblDescription = new Label();
		private DataGridView grdSuppliers = new DataGridView();
		private Button btnOk = new Button();
		private Button btnCancel = new Button();

		public DlgConflict()
		{
			this.Text = "Insumo com mais de um fornecedor";
			this.ClientSize = new Size(520, 260);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = false;
			this.MaximizeBox = false;

			lblDescription.SetBounds(12, 12, 496, 48);
			grdSuppliers.Name = "grdSuppliers";
			grdSuppliers.SetBounds(12, 66, 496, 150);
			grdSuppliers.AllowUserToAddRows = false;
			grdSuppliers.AllowUserToDeleteRows = false;
			grdSuppliers.RowHeadersVisible = false;
			grdSuppliers.Columns.Add("colName", "Fornecedor");
			grdSuppliers.Columns.Add("colCnpj", "CNPJ");
			grdSuppliers.Columns.Add("colLength", "Quantidade");
			// Only the quantity column can be edited; the name and CNPJ come from the lot.
			grdSuppliers.Columns[0].ReadOnly = true;
			grdSuppliers.Columns[1].ReadOnly = true;
			grdSuppliers.Columns[0].Width = 240;
			grdSuppliers.Columns[1].Width = 140;

			btnOk.Name = "btnOk";
			btnOk.Text = "OK";
			btnOk.SetBounds(352, 226, 75, 23);
			btnOk.Click += new EventHandler(btnOk_Click);
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancelar";
			// Cancel closes the dialog through its own DialogResult, while OK sets the result in
			// btnOk_Click only after the quantities pass both checks.
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(433, 226, 75, 23);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;

			this.Controls.Add(lblDescription);
			this.Controls.Add(grdSuppliers);
			this.Controls.Add(btnOk);
			this.Controls.Add(btnCancel);
		}

		public ChemistryInfo ChemInfo
		{
			set
			{
				mobjChemInfo = value;
				lblDescription.Text = string.Format("O insumo {0} (DCB {1}), lote {2}, tem {3} {4} no inventário da ANVISA, que lista mais de um fornecedor. Informe a quantidade vinda de cada fornecedor.",
					value.Name, value.Dcb, value.ManufactureGroup, value.Length, value.MeasureType);
				// Clearing first lets the same dialog be given another lot without keeping the old
				// rows.
				grdSuppliers.Rows.Clear();
				foreach (SupplierInfo supplier in value.Suppliers)
				{
					// Each quantity starts at "0", so a supplier the user leaves untouched gets no
					// chemistry in GetChemistriesSolved.
					grdSuppliers.Rows.Add(supplier.Name, WebAnvisa.ToCnpj(WebAnvisa.CleanDots(supplier.Cnpj)), "0");
				}
			}
		}

		/// <summary>
		/// Reads the quantity column into lengths, one entry per row, using the current culture's
		/// number format, so under pt-BR "1.234,5" gives 1234.5. It returns false at the first cell
		/// that is empty, is not a number or is negative, and the entries after that cell stay 0.
		/// </summary>
		private bool ReadLengths(out decimal[] lengths)
		{
			lengths = new decimal[grdSuppliers.Rows.Count];
			for (int i = 0; i < lengths.Length; i++)
			{
				object value = grdSuppliers.Rows[i].Cells[2].Value;
				if (!decimal.TryParse(Convert.ToString(value), NumberStyles.Number, CultureInfo.CurrentCulture, out lengths[i]) || lengths[i] < 0)
				{
					return false;
				}
			}
			return true;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			decimal[] lengths;
			if (!ReadLengths(out lengths))
			{
				MessageBox.Show(this, "Informe uma quantidade válida para cada fornecedor.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			decimal total = 0;
			foreach (decimal length in lengths)
			{
				total += length;
			}
			// The split must account for the whole lot: with a lot of 100 and quantities of 60 and
			// 30, the total is 90 and the dialog stays open.
			if (total != mobjChemInfo.Length)
			{
				MessageBox.Show(this, string.Format("A soma das quantidades ({0}) deve ser igual à quantidade do lote ({1}).", total, mobjChemInfo.Length), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Setting DialogResult on a modal form closes it.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// One chemistry per supplier with a quantity, each with that supplier only.
		/// </summary>
		public ChemistryInfo[] GetChemistriesSolved()
		{
			// Returns null if a quantity no longer parses. Suppliers given 0 are skipped, so a lot
			// of 100 split as 100 and 0 gives a single chemistry.
			decimal[] lengths;
			List<ChemistryInfo> solved = new List<ChemistryInfo>();
			if (!ReadLengths(out lengths))
			{
				return null;
			}
			for (int i = 0; i < lengths.Length; i++)
			{
				if (lengths[i] > 0)
				{
					// Each result starts from a clone of the lot and then takes row i's supplier
					// as its only supplier, that supplier's CNPJ and row i's quantity.
					ChemistryInfo chem = (ChemistryInfo) mobjChemInfo.Clone();
					SupplierInfo supplier = mobjChemInfo.Suppliers[i];
					chem.Suppliers.Clear();
					chem.Suppliers.Add(supplier);
					chem.Cnpj = supplier.Cnpj;
					chem.Length = lengths[i];
					solved.Add(chem);
				}
			}
			return solved.ToArray();
		}
	}
}
