/*
 * Shows current stock as a paged, filterable table, with two collapsible sub-tables for the
 * selected row: its history and its batches. The base section calls GetPagesCount and
 * OnTableUpdateRequest with a hasFilter flag, and both pass the filter's first string plus the
 * constant "1" to the Product store queries. OnItemFill adjusts cells per row, and
 * OnRowSelectionChanged hands the selected DataRow to both sub-tables and retitles their
 * containers. A toolbar button sends the confirmed inventory through an export dialog, and Ctrl+H
 * and Ctrl+L toggle the two containers.
 */
namespace WinApp.Sections {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using Caldazo.Psicotropicos.Lib.DataObjects;
	using TalnoZa;

	using WinApp.Sections.Filters;
	using WinApp.Sections.SubSections;
	using WinApp.Anvisa;
	
	public class StoreChemistrySectionControl : TableSectionControl {
		#region Constructors ___________________________________________________
		/// <summary>
		/// Supplies Filters[0], the text used by both paging queries when hasFilter is true.
		/// </summary>
		private ProductFilterControl mobjFilter = new ProductFilterControl();
		/// <summary>
		/// The history and batch tables take the selected row through their Row property.
		/// </summary>
		private ChemistrySubTableControl mobjChemistryTable = new ChemistrySubTableControl();
		private ManufactureGroupSubTableControl mobjManufactureGroupTable = new ManufactureGroupSubTableControl();
		
		public StoreChemistrySectionControl() {
			InitializeComponent();

			FilterControl = mobjFilter;
			mobjChemistryTable.SectionOnwer = this;
			
			// The containers are created in InitializeComponent, so these assignments must come
			// after that call.
			this.mhcDetails.InnerControl = this.mobjChemistryTable;
			this.mhcManufactureGroup.InnerControl = this.mobjManufactureGroupTable;

			ConfigGridHeaders();

			ExpansionEx.Add(this.mhcDetails);
			ExpansionEx.Add(this.mhcManufactureGroup);
	
			// These tips name the same key combinations that SolveShortcut handles.
			mobjShortcutTips.Add(this.mhcDetails, "<CTRL + H>");
			mobjShortcutTips.Add(this.mhcManufactureGroup, "<CTRL + L>");			

            this.mbtExportInventory = new ToolStripButton("&Enviar Inventário Atual para a ANVISA", CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "WinApp.res.Icons.export-16.png"), mbtExportInventory_OnClick);

            InsertToolItem(new ToolStripSeparator());
            InsertToolItem(this.mbtExportInventory);

            // Runs after ConfigGridHeaders so the first load already has its columns and icon
            // field.
            this.RefreshTable();
		}
		

		/// <summary>
		/// Refuses while an inventory is open, then asks for confirmation. The dialog opens only if
		/// Program.IsDrugstoreFormFilled returns true, and the using block disposes it either way.
		/// </summary>
		private void mbtExportInventory_OnClick(object sender, EventArgs e)
		{
            if (Inventory.HasOpenInventory())
			{
                MessageBox.Show(this, "Só é possível enviar um inventário confirmado.\r\nConfirme o inventário antes de efetuar esta operação.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return ;
			}

            if (MessageBox.Show(this, "Esta operação fará com que o seu inventário atual seja enviado para a ANVISA.\r\n\r\nDeseja continuar?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
                using (DlgExportInventory objForm = new DlgExportInventory())
				{
					objForm.SendCurrentInventory = true;

					if (Program.IsDrugstoreFormFilled(false, true))
						objForm.ShowDialog();

				}
			}

		}


		/// <summary>
		/// Cast from PRODUCT_TYPE: 0 is Medicine and 1 is Chemistry, the same order as the image
		/// list keys "medicine-16.png" and "chemistry-16.png".
		/// </summary>
		private enum EnumProductType {Medicine, Chemistry}
		#endregion Constructors
		#region Protected _____________________________________________________

		/// <summary>
		/// OnItemFill writes SubItems[2] and SubItems[4] by position, so reordering these columns
		/// changes which cells it overwrites.
		/// </summary>
		private void ConfigGridHeaders() {
			AddColumnField("product_name", "Medicamento", 200);
            AddColumnField("CODE_DCB", "Cód. DCB", 120);
			AddColumnField("manufacture_name", "Fabricante", 170);
			AddColumnField("prod_length", "Quant", 100);

			SetImageIconField("product_type", this.imageListIcon);
		}

		protected override int GetPagesCount(int rowsPerPage, bool hasFilter) {

			// Without a filter an empty string is passed. Keep the "1" argument in step with
			// OnTableUpdateRequest so the page count matches the rows fetched.
			int intReturn = Product.GetPagesCountStore(rowsPerPage, (hasFilter ? mobjFilter.Filters[0] : string.Empty), "1");
			
			return intReturn;
		}

		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter) {
			if( hasFilter ) {
				FillTable(Product.SelectToGridViewStore(offset, length, this.mobjFilter.Filters[0], "1"));
			} else {
				FillTable(Product.SelectToGridViewStore(offset, length, "", "1"));
			}
		}

		protected override void OnRowUpdateRequest(DataRow objOldDataRow) {
			// Reloads the row from storage, and UpdateRow swaps it in place of the old one.
			DataRow objDataRow = Product.SelectRow(objOldDataRow);
					
			UpdateRow(objOldDataRow, objDataRow);
			
			switch ((EnumProductType)Convert.ToInt32(objOldDataRow["PRODUCT_TYPE"]))
			{
				case EnumProductType.Medicine:
					break;
				case EnumProductType.Chemistry:
					break;
			}
		}

		protected override void OnRowSelectionChanged(DataRow dataRow) {
			if ( dataRow != null ) {
				switch ((EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]))
				{
                    case EnumProductType.Medicine:
                        break;
                    case EnumProductType.Chemistry:
                        break;
					
				}

				this.mobjChemistryTable.Row = dataRow;
				this.mobjManufactureGroupTable.Row = dataRow;

				this.mhcDetails.Caption = string.Format("Histórico do insumo '{0}'...", dataRow["product_name"]);
				this.mhcManufactureGroup.Caption = string.Format("Lotes do insumo '{0}'...", dataRow["product_name"]);
			}
			else {
				this.mobjChemistryTable.Row = null;
				this.mobjManufactureGroupTable.Row = null;

				this.mhcDetails.Caption = @"Histórico... (nenhum insumo selecionado)";
				this.mhcManufactureGroup.Caption = @"Lotes... (nenhum insumo selecionado)";

				this.EditControl = null;
			}
		}
		
		protected override void OnItemFill(ListViewItem item, DataRow dataRow) {
            EnumProductType enuType = (EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]);

			// Only Chemistry rows get CODE_DCB written into cell 2.
			if( enuType == EnumProductType.Chemistry ) {
                item.SubItems[2].Text = dataRow["CODE_DCB"].ToString();
            }

            // A database null converts to an empty string, so a missing quantity is shown as "0".
            if (dataRow["PROD_LENGTH"].ToString() == "")
            {
                item.SubItems[4].Text = "0";
            }

        }

		public override void SolveShortcut(object sender, KeyEventArgs e) {
			// The base runs first. If it already suppressed the key, neither toggle fires, and
			// setting SuppressKeyPress here stops later handlers too.
			base.SolveShortcut (sender, e);
			if( !e.SuppressKeyPress ) {
				if( e.Control ) {
					if( e.KeyCode == Keys.H ) {
						this.mhcDetails.Expanded = !this.mhcDetails.Expanded;
						e.SuppressKeyPress = true;
					} else if( e.KeyCode == Keys.L ) {
						this.mhcManufactureGroup.Expanded = !this.mhcManufactureGroup.Expanded;
						e.SuppressKeyPress = true;
					}
				}
			}
		}
		#endregion Protected
		#region Dispose________________________________________________________

		protected override void Dispose( bool disposing )
		{
			// Only on explicit disposal is the designer container released. Finalizer calls go
			// straight to the base.
			if( disposing )
			{
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private TalnoZa.MotionHiddenContainer mhcManufactureGroup;
		private TalnoZa.MotionHiddenContainer mhcDetails;
		private System.Windows.Forms.ImageList imageListIcon;

        private ToolStripButton mbtExportInventory;
        private System.ComponentModel.IContainer components;
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoreChemistrySectionControl));
			this.mhcManufactureGroup = new TalnoZa.MotionHiddenContainer();
			this.mhcDetails = new TalnoZa.MotionHiddenContainer();
			this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
			this.pnlInputsArea.SuspendLayout();
			this.pnlUserArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// hdHeader
			// 
			this.hdHeader.Description = "Nesta seção você pode visualizar os insumos e seus estoques.";
			this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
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
			// mhcManufactureGroup
			// 
			this.mhcManufactureGroup.Caption = "Lotes... (nenhum insumo selecionado)";
			this.mhcManufactureGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.mhcManufactureGroup.Expanded = false;
			this.mhcManufactureGroup.InnerControl = null;
			this.mhcManufactureGroup.Location = new System.Drawing.Point(0, 133);
			this.mhcManufactureGroup.Name = "mhcManufactureGroup";
			this.mhcManufactureGroup.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.mhcManufactureGroup.Size = new System.Drawing.Size(465, 20);
			this.mhcManufactureGroup.TabIndex = 14;
			// 
			// mhcDetails
			// 
			this.mhcDetails.Caption = "Histórico... (nenhum insumo selecionado)";
			this.mhcDetails.Dock = System.Windows.Forms.DockStyle.Top;
			this.mhcDetails.Expanded = false;
			this.mhcDetails.InnerControl = null;
			this.mhcDetails.Location = new System.Drawing.Point(0, 113);
			this.mhcDetails.Name = "mhcDetails";
			this.mhcDetails.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.mhcDetails.Size = new System.Drawing.Size(465, 20);
			this.mhcDetails.TabIndex = 13;
			// 
			// imageListIcon
			// 
			this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
			this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcon.Images.SetKeyName(0, "medicine-16.png");
			this.imageListIcon.Images.SetKeyName(1, "chemistry-16.png");
			// 
			// StoreChemistrySectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "StoreChemistrySectionControl";
			this.pnlInputsArea.ResumeLayout(false);
			this.pnlUserArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
		#endregion Dispose
	}
}
