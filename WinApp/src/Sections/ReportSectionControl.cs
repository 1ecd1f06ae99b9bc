/*
 * Builds the reports page in code: a header, four links stacked 25 pixels apart starting at y 70,
 * and a product combo next to the history link. Each link creates a report dialog and hands it to
 * ShowReport, which shows it modally and disposes it afterwards. The combo reloads its product
 * list each time it drops down. The history report needs a selected product and otherwise only
 * shows a message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WinApp.Sections.Reports;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections
{
	/// <summary>
	/// Relatórios: opens the report dialogs (cover of the balance, losses, stock, and the history
	/// of a product).
	/// </summary>
	public class ReportSectionControl : SectionControl
	{
		private HeaderControl hdHeader = new HeaderControl();
		private LinkLabel lnkCover = new LinkLabel();
		private LinkLabel lnkLost = new LinkLabel();
		private LinkLabel lnkStore = new LinkLabel();
		private LinkLabel lnkHistoric = new LinkLabel();
		private ComboBox cmbProduct = new ComboBox();

		public ReportSectionControl()
			: base()
		{
			hdHeader.Title = "Relatórios";
			hdHeader.Description = "Nesta seção você pode gerar e imprimir os relatórios do seu estabelecimento.";
			hdHeader.Dock = DockStyle.Top;
			// Tops 70, 95, 120 and 145 give one row per link; the combo at top 142 sits on the
			// history link's row.
			AddLink(lnkCover, "Capa do Balanço (BMPO / BSPO)", 70, new EventHandler(lnkCover_Click));
			AddLink(lnkLost, "Perdas de Medicamentos e Insumos", 95, new EventHandler(lnkLost_Click));
			AddLink(lnkStore, "Estoque Atual", 120, new EventHandler(lnkStore_Click));
			AddLink(lnkHistoric, "Histórico do Produto:", 145, new EventHandler(lnkHistoric_Click));
			cmbProduct.Name = "cmbProduct";
			cmbProduct.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbProduct.DisplayMember = "Name";
			// Placed at x 180, to the right of the "Histórico do Produto:" link.
			cmbProduct.SetBounds(180, 142, 260, 21);
			cmbProduct.DropDown += new EventHandler(cmbProduct_DropDown);
			pnlUserArea.Controls.Add(cmbProduct);
			pnlUserArea.Controls.Add(hdHeader);
			this.Name = "ReportSectionControl";
		}

		private void AddLink(LinkLabel link, string text, int top, EventHandler handler)
		{
			// The name uses the panel's control count, which grows with each add, so each link
			// gets a different name.
			link.Name = "lnk" + pnlUserArea.Controls.Count;
			link.Text = text;
			link.AutoSize = true;
			link.Location = new Point(20, top);
			link.Click += handler;
			pnlUserArea.Controls.Add(link);
		}

		private void ShowReport(Form report)
		{
			// The using block disposes the dialog passed in once its modal ShowDialog returns.
			using (report)
			{
				report.ShowDialog(this);
			}
		}

		private void cmbProduct_DropDown(object sender, EventArgs e)
		{
			// The items are cleared and refilled on every drop-down, so the list follows the
			// current products; DisplayMember "Name" shows each product's Name.
			cmbProduct.Items.Clear();
			foreach (Product product in Product.SelectMedicineList())
			{
				cmbProduct.Items.Add(product);
			}
		}

		private void lnkCover_Click(object sender, EventArgs e)
		{
			ShowReport(new DlgCoverReport());
		}

		private void lnkLost_Click(object sender, EventArgs e)
		{
			ShowReport(new DlgLostReport());
		}

		private void lnkStore_Click(object sender, EventArgs e)
		{
			ShowReport(new DlgStoreReport());
		}

		private void lnkHistoric_Click(object sender, EventArgs e)
		{
			// The as cast gives null when nothing is selected, for example before the first
			// drop-down has loaded the list.
			Product product = cmbProduct.SelectedItem as Product;
			if (product == null)
			{
				MessageBox.Show(this, "Selecione o produto do histórico.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Only the product's Id and Name are passed to the history dialog.
			ShowReport(new DlgHistoricReport(product.Id, product.Name));
		}
	}
}
