/*
 * Lists stock products in a paged, filterable table and ties two collapsible sub-tables to the
 * selected row: a movement history and a lot list. The constructor builds the designer layout,
 * attaches the filter and both sub-tables, registers their containers with Ctrl shortcuts, adds an
 * export button to the toolbar and loads the first page. Page counting and page filling both call
 * Product store queries with the filter's first entry. Each selection change pushes the row into
 * both sub-tables and retitles their containers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalnoZa;
using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Anvisa;
using WinApp.Sections.Filters;
using WinApp.Sections.SubSections;

namespace WinApp.Sections
{
	public class StoreMedicineSectionControl: TableSectionControl
	{
		/// <summary>
		/// Serves as the section's filter control; only its first entry in Filters is ever sent to
		/// the store queries.
		/// </summary>
		ProductFilterControl		mobjFilter			= new ProductFilterControl();
		MedicineSubTableControl		mobjProductTable	= new MedicineSubTableControl();
		ManufactureGroupSubTableControl mobjManufactureGroupTable = new ManufactureGroupSubTableControl();
		#region Enumerators

		private enum EnumProductType
		{
			Medicine	= 0,
			Chemistry	= 1,
		}//private enum EnumProductType

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private TalnoZa.MotionHiddenContainer mhcDetails;
		private System.Windows.Forms.ImageList imageListIcon;
		private TalnoZa.MotionHiddenContainer mhcManufactureGroup;
		private ToolStripButton mbtExportInventory;
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoreMedicineSectionControl));
            this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
            this.mhcDetails = new TalnoZa.MotionHiddenContainer();
            this.mhcManufactureGroup = new TalnoZa.MotionHiddenContainer();
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.hdHeader.Description = "Nesta seção você pode visualizar os medicamentos e seus estoques.";
            this.hdHeader.Image = global::WinApp.Properties.Resources.mgroup_48;
            this.hdHeader.Title = "Estoque Atual";
            // 
            // mhcFilter
            // 
            this.mhcFilter.Location = new System.Drawing.Point(0, 153);
            // 
            // mhcInsert
            // 
            this.mhcInsert.Visible = false;
            // 
            // mhcEdit
            // 
            this.mhcEdit.Visible = false;
            // 
            // dlvTable
            // 
            this.dlvTable.Location = new System.Drawing.Point(0, 200);
            this.dlvTable.Size = new System.Drawing.Size(465, 186);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 174);
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.mhcManufactureGroup);
            this.pnlUserArea.Controls.Add(this.mhcDetails);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlInputsArea, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcInsert, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcEdit, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcDetails, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcManufactureGroup, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcFilter, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.panel2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.dlvTable, 0);
            // 
            // imageListIcon
            // 
            this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
            this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcon.Images.SetKeyName(0, "medicine-16.png");
            this.imageListIcon.Images.SetKeyName(1, "chemistry-16.png");
            // 
            // mhcDetails
            // 
            this.mhcDetails.Caption = "Histórico... (nenhum medicamento selecionado)";
            this.mhcDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcDetails.Expanded = false;
            this.mhcDetails.InnerControl = null;
            this.mhcDetails.Location = new System.Drawing.Point(0, 113);
            this.mhcDetails.Name = "mhcDetails";
            this.mhcDetails.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.mhcDetails.Size = new System.Drawing.Size(465, 20);
            this.mhcDetails.TabIndex = 11;
            // 
            // mhcManufactureGroup
            // 
            this.mhcManufactureGroup.Caption = "Lotes... (nenhum medicamento selecionado)";
            this.mhcManufactureGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.mhcManufactureGroup.Expanded = false;
            this.mhcManufactureGroup.InnerControl = null;
            this.mhcManufactureGroup.Location = new System.Drawing.Point(0, 133);
            this.mhcManufactureGroup.Name = "mhcManufactureGroup";
            this.mhcManufactureGroup.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.mhcManufactureGroup.Size = new System.Drawing.Size(465, 20);
            this.mhcManufactureGroup.TabIndex = 12;
            // 
            // StoreMedicineSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "StoreMedicineSectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion//Designer

		#region Class Members

		public StoreMedicineSectionControl()
		{
			InitializeComponent();

			FilterControl = mobjFilter;
			// Only the history table gets a back reference to this section; the lot table is given
			// none.
			mobjProductTable.SectionOnwer = this;
			mhcDetails.InnerControl = mobjProductTable;
			mhcManufactureGroup.InnerControl = mobjManufactureGroupTable;
			
			ConfigGridHeaders();
			// Registering the containers here and in the shortcut tips lets them expand with the
			// rest of the section, and the tip text matches the keys SolveShortcut handles.
			ExpansionEx.Add(mhcDetails);
			ExpansionEx.Add(mhcManufactureGroup);

			mobjShortcutTips.Add(mhcDetails, "<CTRL + H>");
			mobjShortcutTips.Add(mhcManufactureGroup, "<CTRL + L>");

            // The export button is built in code rather than in the designer, and it is added to
            // the toolbar together with a separator.
            mbtExportInventory = new ToolStripButton("&Enviar Inventário Atual para a ANVISA", CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.export-16.png"), new EventHandler(mbtExportInventory_OnClick));
            InsertToolItem(new ToolStripSeparator());
            InsertToolItem(mbtExportInventory);

			// Runs after ConfigGridHeaders so the first page is loaded into a grid whose columns
			// already exist.
			RefreshTable();
		}//public StoreMedicineSectionControl()

        private void mbtExportInventory_OnClick(object sender, EventArgs e)
        {
            // Export is refused while an inventory is still open; the user must confirm that
            // inventory first.
            if (Inventory.HasOpenInventory())
            {
                MessageBox.Show(this, "Só é possível enviar um inventário confirmado.\r\nConfirme o inventário antes de efetuar esta operação.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show(this, "Esta operação fará com que o seu inventário atual seja enviado para a ANVISA.\r\n\r\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                using (DlgExportInventory dlg = new DlgExportInventory())
                {
                    dlg.SendCurrentInventory = true;
                    // The dialog is shown only when the drugstore form check passes; otherwise it
                    // is disposed without ever appearing.
                    if (Program.IsDrugstoreFormFilled(false, true))
                    {
                        dlg.ShowDialog();
                    }
                }
            }
        }//private void mbtExportInventory_OnClick(object sender, EventArgs e)

		private void ConfigGridHeaders()
		{
			AddColumnField("product_name"	,"Medicamento"	, 200);
			AddColumnField("register_ms"	, "Reg. MS"		, 120);
			AddColumnField("manufacture_name", "Fabricante"	, 170);
			AddColumnField("prod_length"	, "Quant"		, 100);
			// The product_type value picks the row icon from imageListIcon: index 0 for medicine
			// and 1 for chemistry, the same values as EnumProductType.
			SetImageIconField("product_type", imageListIcon);
		}//private void ConfigGridHeaders()

		#endregion

		#region Events handling methods

		protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
		{
			// The filter text is mobjFilter.Filters[0], or an empty string when no filter is
			// active; OnTableUpdateRequest passes the same "0" argument, so the page count and the
			// page contents come from matching queries.
			int iPages = Product.GetPagesCountStore(rowsPerPage, hasFilter ? mobjFilter.Filters[0] : string.Empty, "0");
			return iPages;
		}

		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
		{
			// Uses the same store query as GetPagesCount, with offset and length selecting one
			// page.
			if (hasFilter)
				FillTable(Product.SelectToGridViewStore(offset, length, mobjFilter.Filters[0], "0"));
			else
				FillTable(Product.SelectToGridViewStore(offset, length, "", "0"));
		}//protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)

		protected override void OnRowUpdateRequest(DataRow objOldDataRow)
		{
			// Reloads the row from the database and swaps it into the grid in place of the old
			// one.
			DataRow objNewDataRow = Product.SelectRow(objOldDataRow);
			UpdateRow(objOldDataRow, objNewDataRow);

            switch ((EnumProductType)Convert.ToInt32(objOldDataRow["PRODUCT_TYPE"]))
            {
                case EnumProductType.Medicine:
                    break;
                case EnumProductType.Chemistry:
                    break;
            }//switch ((EnumProductType)objOldDataRow["PRODUCT_TYPE"])
		}

		protected override void OnRowSelectionChanged(DataRow dataRow)
		{
			if (dataRow != null)
			{
			    switch ((EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]))
                {
                    case EnumProductType.Medicine:
                        break;
                    case EnumProductType.Chemistry:
                        break;
                }//switch ((EnumProductType)dataRow["PRODUCT_TYPE"])
				// Both sub-tables receive the same product row, and both captions name the product
				// so that the collapsed containers show which product is loaded.
				mobjProductTable.Row = dataRow;
				mobjManufactureGroupTable.Row = dataRow;
				mhcDetails.Caption	= string.Format("Histórico do medicamento '{0}'...", dataRow["product_name"]);
				mhcManufactureGroup.Caption	= string.Format("Lotes do medicamento '{0}'...", dataRow["product_name"]);
			}
			else
			{
				// With no selection, both sub-tables are cleared, the captions go back to their
				// designer text and EditControl is released.
				mobjProductTable.Row = null;
				mobjManufactureGroupTable.Row = null;
				mhcDetails.Caption = "Histórico... (nenhum medicamento selecionado)";
				mhcManufactureGroup.Caption	= "Lotes... (nenhum medicamento selecionado)";
				EditControl = null;
			}
		}

		protected override void OnItemFill(ListViewItem item, DataRow dataRow)
		{
			// The type is read as a number and then cast; any value other than 0 or 1 passes both
			// checks below unchanged.
			EnumProductType enmType = (EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]);
			// For chemistry rows, subitem 2 shows CODE_DCB instead of the value bound to that
			// column.
			if (enmType == EnumProductType.Chemistry)
			    item.SubItems[2].Text = dataRow["CODE_DCB"].ToString();
			
			// An empty PROD_LENGTH is displayed as 0 in subitem 4.
			if (dataRow["PROD_LENGTH"].ToString() == "")
			    item.SubItems[4].Text = "0";
		}//protected override void OnItemFill(ListViewItem item, DataRow dataRow)

		public override void SolveShortcut(object sender, KeyEventArgs e)
		{
			// The base shortcuts run first; if one of them has already suppressed the key, the
			// toggles below are skipped.
			base.SolveShortcut(sender, e);
			if (!e.SuppressKeyPress && e.Control)
			{
				if (e.KeyCode == Keys.H)
				{
					mhcDetails.Expanded = !mhcDetails.Expanded;
					e.SuppressKeyPress = true;
				}//if (e.KeyCode == Keys.H)
				// H and L are checked separately, and each one toggles only its own container.
				if (e.KeyCode == Keys.L)
				{
					mhcManufactureGroup.Expanded = !mhcManufactureGroup.Expanded;
					e.SuppressKeyPress = true;
				}//if (e.KeyCode == Keys.L)
			}//if (!e.SuppressKeyPress && e.Control)
		}//public override void SolveShortcut(object sender, KeyEventArgs e)

		#endregion
	}
}
