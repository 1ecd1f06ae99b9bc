/*
 * Lists the lines of the currently opened inventory (product, lot, quantity, inventory date) in a
 * paged grid and hands the selected line to a medicine or a chemistry edit control, chosen by its
 * product_type. Both the page count and the page query are scoped by
 * Inventory.SelectInventoryOpened(), and the filter flag is ignored. The two toolbar buttons each
 * go through DlgImportInventory, one to import and one to confirm, and then reload the grid. The
 * constructor adds the inputs, selects the first tab, declares the columns and only then fills the
 * table.
 */
using System;
using System.Data;
using System.Windows.Forms;

using WinApp.Anvisa;
using WinApp.Sections.Inputs;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections
{
	/// <summary>
	/// Inventário Inicial: the lines (lot and quantity) of the open inventory, medicines and
	/// chemistries; the inventory can be imported from ANVISA and confirmed, which sets the
	/// current stock of every lot from it.
	/// </summary>
	public partial class InventorySectionControl : WinApp.Sections.TableSectionControl
	{
		#region Members

		/// <summary>
		/// Toolbar buttons created with the control; the constructor names them, wires their Click
		/// handlers and inserts them into the section's tool strip.
		/// </summary>
		private ToolStripButton tlbtImport = new ToolStripButton();
		private ToolStripButton tlbtConfirm = new ToolStripButton();

		#endregion

		#region Constructors

		public InventorySectionControl()
			: base()
		{
			this.hdHeader.Title = "Inventário Inicial";
			this.hdHeader.Description = "Nesta seção você pode inserir, alterar ou remover os medicamentos e insumos do seu inventário inicial, importá-lo da ANVISA e confirmá-lo.";
			this.Name = "InventorySectionControl";

			tlbtImport.Name = "tlbtImport";
			tlbtImport.Text = "Importar da ANVISA";
			tlbtImport.Click += new EventHandler(tlbtImport_Click);
			InsertToolItem(tlbtImport);
			tlbtConfirm.Name = "tlbtConfirm";
			tlbtConfirm.Text = "Confirmar Inventário";
			tlbtConfirm.Click += new EventHandler(tlbtConfirm_Click);
			InsertToolItem(tlbtConfirm);

			// Inputs are added before TabSelected = 0 so that tab 0 has an input to show; in
			// InventorySectionControl.Inputs.cs the medicine input is added first.
			AddInventoryInputs();
			TabSelected = 0;

			// Columns are declared before the first RefreshTable fills the grid.
			ConfigGridHeaders();

			RefreshTable();
		}

		#endregion

		#region Inputs (InventorySectionControl.Inputs.cs)

		/// <summary>
		/// Implemented in InventorySectionControl.Inputs.cs. As void partial methods, calls to them
		/// compile to nothing unless an implementing part exists.
		/// </summary>
		partial void AddInventoryInputs();

		/// <summary>
		/// When no branch assigns editControl, it stays at the value the caller passed, which
		/// OnRowSelectionChanged sets to null.
		/// </summary>
		partial void SelectEditControl(DataRow dataRow, ref InputControl editControl);

		#endregion

		#region Public Members

		/// <summary>
		/// Replaces the local inventory by the one kept at ANVISA (DlgImportInventory).
		/// </summary>
		public void ImportInventory()
		{
			// The dialog's result is not checked, so the grid is reloaded whether the import ran
			// or was cancelled.
			using (DlgImportInventory dlgImport = new DlgImportInventory())
			{
				dlgImport.ShowDialog(this);
			}
			RefreshTable();
		}

		/// <summary>
		/// Confirms the open inventory: every lot's stock is recalculated from it.
		/// </summary>
		public void ConfirmInventory()
		{
			// The dialog is never shown here; it is created only to run its ConfirmInventory and
			// is disposed right after.
			using (DlgImportInventory dlgImport = new DlgImportInventory())
			{
				dlgImport.ConfirmInventory();
			}
			RefreshTable();
		}

		#endregion

		#region Private Members

		private void ConfigGridHeaders()
		{
			AddColumnField("product_name", "Produto", 220);
			AddColumnField("number", "Lote", 90);
			AddColumnField("prod_length", "Quantidade", 80);
			AddColumnField("inventory_date", "Data do Inventário", "{0:dd/MM/yyyy}", 100);
		}

		protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
		{
			// The empty string stands in for the filter text, so the count depends only on the
			// rows of the opened inventory.
			return Inventory.GetPagesCount(rowsPerPage, string.Empty, Inventory.SelectInventoryOpened());
		}

		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
		{
			// offset and length select one page of the opened inventory's lines.
			FillTable(RelInventoryManufactureGroup.SelectToGridView(offset, length, string.Empty, Inventory.SelectInventoryOpened()));
		}

		protected override void OnRowUpdateRequest(DataRow oldDataRow)
		{
			// Reloads the whole page instead of replacing one row, so an edited line shows
			// whatever the query now returns.
			RefreshTable();
		}

		protected override void OnRowSelectionChanged(DataRow dataRow)
		{
			// A null row leaves editControl null, so EditControl is cleared and no edit panel is
			// shown.
			InputControl editControl = null;
			if (dataRow != null)
			{
				SelectEditControl(dataRow, ref editControl);
			}
			EditControl = editControl;
			if (editControl != null)
			{
				// EditControl is set first, so the row goes to the control that was just chosen.
				EditControl.InputDataRow = dataRow;
			}
		}

		protected override bool OnRowRemoved(DataRow dataRow)
		{
			if (dataRow != null)
			{
				if (MessageBox.Show(this, string.Format("Você deseja remover o lote '{0}' de '{1}' do inventário?", dataRow["number"], dataRow["product_name"]),
					Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// The id column is the RelInventoryManufactureGroup key. True tells the base
					// that the row is gone; a null row or a No answer returns false.
					RelInventoryManufactureGroup relInventory = new RelInventoryManufactureGroup(Convert.ToInt64(dataRow["id"]));
					relInventory.Delete();
					return true;
				}
			}
			return false;
		}

		private void tlbtImport_Click(object sender, EventArgs e)
		{
			ImportInventory();
		}

		private void tlbtConfirm_Click(object sender, EventArgs e)
		{
			// The confirmation is asked here, not in ConfirmInventory, so code that calls
			// ConfirmInventory directly skips it.
			if (MessageBox.Show(this, "Depois de confirmado, o inventário passa a ser o estoque inicial dos seus medicamentos e insumos.\r\nDeseja confirmar o inventário?",
				Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				ConfirmInventory();
			}
		}

		#endregion
	}
}
