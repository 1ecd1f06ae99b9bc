/*
 * Lists sale notes page by page through TicketSale, with one shared edit panel showing whichever
 * row is selected. For paging, the base section calls GetPagesCount and OnTableUpdateRequest,
 * which pass the filter control's first filter string only when a filter is active. The row
 * overrides handle selection, update and removal. Removal asks for confirmation and turns foreign
 * key failures into messages naming the kind of record that still holds the note.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using WinApp.Sections.Filters;
using WinApp.Sections.Inputs;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections
{
	/// <summary>
	/// Summary description for TicketSaleSectionControl.
	/// </summary>

	public class TicketSaleSectionControl : WinApp.Sections.TableSectionControl
	{
		#region Members

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageListIcon;
		/// <summary>
		/// Filters[0] is the only filter string used for paging and counting.
		/// </summary>
		private TicketSaleFilterControl mobjFilter = new TicketSaleFilterControl();

		/// <summary>
		/// Reused for every selected row; a separate TicketSaleInputControl instance is registered
		/// by AddInput.
		/// </summary>
		private TicketSaleInputControl  mobjEditControl = new TicketSaleInputControl();

		#endregion
	
		#region Constructors

		public TicketSaleSectionControl()
			: base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add the inputs
			AddInput("Nota Fiscal", new TicketSaleInputControl());

			// Set the Tab selected
			TabSelected = 0;

			// Set filter
			FilterControl = mobjFilter;

			// Runs after InitializeComponent because SetImageIcon needs imageListIcon to exist.
			ConfigGridHeaders();

			// Set the alignment and bounds of edit controls
			mobjEditControl.InputRole = InputControl.InputRoles.Edit;
			AdjustEditBounds(mobjEditControl);

			// Loads the first page only once the filter and columns are set.
			RefreshTable();
		}
		
		#endregion
		
		#region Private Members
		
		private void ConfigGridHeaders()
		{
			AddColumnField("name_origin","Origem",185);
			AddColumnField("name_destiny","Destino",185);		
			AddColumnField("operation_type","Tipo da Nota",80);
			AddColumnField("number","Nº da Nota",75);	
			AddColumnField("ticket_date","Data da Nota","{0:dd/MM/yyyy}",80);	
			
			// Configura os icones
			SetImageIcon(imageListIcon);
		}

		protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
		{
			// Without an active filter an empty string is passed in place of the filter.
			return TicketSale.GetPagesCount(rowsPerPage, hasFilter?mobjFilter.Filters[0]:string.Empty);
		}
		
		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
		{
			if(hasFilter)
				FillTable(TicketSale.SelectToGridView(offset, length, mobjFilter.Filters[0]));
			else
				FillTable(TicketSale.SelectToGridView(offset, length, string.Empty));
		}

		protected override void OnItemFill(ListViewItem item, DataRow dr)
		{
			ListViewItem.ListViewSubItem col = item.SubItems["OPERATION_TYPE"];
			// Replaces the numeric type shown in the cell with its name; Convert.ToInt32 throws if
			// the cell text is not a number.
			string enumString = Constants.OPERATION_TYPES_CONST.GetNameByValue(Convert.ToInt32(col.Text));
			col.Text = enumString;		
		}

		protected override void OnRowUpdateRequest(DataRow oldDataRow)
		{
			// Reloads the row from storage, swaps it into the table and points the edit panel at
			// the fresh copy so the panel does not keep the stale row.
			DataRow newDataRow = TicketSale.SelectRow(oldDataRow);

			// Update the DataRow of the table
			UpdateRow(oldDataRow, newDataRow);

			mobjEditControl.InputDataRow = newDataRow;
		}

		protected override void OnRowSelectionChanged(System.Data.DataRow dataRow)
		{	
			// A null row removes the edit panel.
			if(dataRow != null)
			{
				EditControl = mobjEditControl;
				EditControl.InputDataRow = dataRow;
			}
			else
				EditControl = null;
		}

		protected override bool OnRowRemoved(System.Data.DataRow dataRow)
		{
			if(dataRow != null)
			{
				if(MessageBox.Show(this, string.Format("Você deseja remover a nota '{0}' ?", dataRow["number"]), 
					Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Built from the id column only, so Delete acts on that id.
					TicketSale currentNote = new TicketSale(Convert.ToInt64(dataRow["id"]));
					try
					{
						currentNote.Delete();
						// True is returned only after a successful delete; declining, a null row
						// or a handled constraint failure all reach the final false.
						return true;
					}
					catch(Exception ex)
					{
						// The constraint is found by its name inside the exception message, and
						// failures naming neither constraint are rethrown.
						if(ex.Message.IndexOf("FK_TRANSFER_TICKET_SALE") > -1)
							MessageBox.Show(this, string.Format("A nota fiscal '{0}' já está inserida em alguma transferência. Para remover essa nota fiscal é necessário remover todas as transferência que o contém.", dataRow["number"]), 
									Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						else
							if(ex.Message.IndexOf("FK_PURCHASE_TICKET_SALE") > -1)
								MessageBox.Show(this, string.Format("A nota fiscal '{0}' já está inserida em alguma entrada. Para remover essa nota fiscal é necessário remover todas as entrada que o contém.", dataRow["number"]), 
									Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							else
								throw ex;
					}
				}
			}
			return false;
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TicketSaleSectionControl));
			this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
			this.pnlInputsArea.SuspendLayout();
			this.pnlUserArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// hdHeader
			// 
			this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover as notas fiscais.";
			this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
			this.hdHeader.Title = "Notas Fiscais";
			// 
			// mhcInsert
			// 
			this.mhcInsert.Visible = false;

			// 
			// imageListIcon
			// 
			this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
			this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcon.Images.SetKeyName(0, "ticket_sale-16.png");

			// 
			// TicketSaleSectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "TicketSaleSectionControl";
			this.pnlInputsArea.ResumeLayout(false);
			this.pnlUserArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
