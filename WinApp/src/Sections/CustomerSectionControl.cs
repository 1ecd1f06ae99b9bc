/*
 * Customer section of a table-based screen: the TableSectionControl base drives paging, the grid
 * and the edit area, and this class supplies the customer queries, column setup, cell text, edit
 * binding and deletion. Selecting a row binds it to a shared edit control and to a prescription
 * sub-table in a collapsible container whose caption names the selected customer. Filtering passes
 * only the first filter string to the Customer queries. Ctrl+P toggles the prescription container
 * when the base shortcut handling has not already suppressed the key.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using TalnoZa.Data;
using WinApp.Sections.Inputs;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

	
namespace WinApp.Sections
{
	public class CustomerSectionControl : TableSectionControl
	{
		private WinApp.Sections.Filters.CustomerFilterControl mobjFilter = new WinApp.Sections.Filters.CustomerFilterControl();
		/// <summary>
		/// One edit control is reused for every selection, and OnRowSelectionChanged and
		/// OnRowUpdateRequest rebind its InputDataRow instead of creating new ones.
		/// </summary>
		private WinApp.Sections.Inputs.CustomerInputControl mobjEditControl = new Inputs.CustomerInputControl();
		private WinApp.Sections.SubSections.PrescriptionSubTableControl mobjPrescSubTable = new WinApp.Sections.SubSections.PrescriptionSubTableControl();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageListIcon;
		private TalnoZa.MotionHiddenContainer mhcPrescriptions;

		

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerSectionControl));
			this.imageListIcon = new System.Windows.Forms.ImageList(this.components);
			this.mhcPrescriptions = new TalnoZa.MotionHiddenContainer();
			this.pnlInputsArea.SuspendLayout();
			this.pnlUserArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// hdHeader
			// 
			this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os clientes.";
			this.hdHeader.Image = ((System.Drawing.Image)(resources.GetObject("hdHeader.Image")));
			this.hdHeader.Title = "Clientes";
			// 
			// mhcFilter
			// 
			this.mhcFilter.Location = new System.Drawing.Point(0, 133);
			// 
			// dlvTable
			// 
			this.dlvTable.Location = new System.Drawing.Point(0, 180);
			this.dlvTable.Size = new System.Drawing.Size(465, 182);
			// 
			// panel2
			// 
			this.panel2.Location = new System.Drawing.Point(0, 154);
			// 
			// pnlUserArea
			// 
			this.pnlUserArea.Controls.Add(this.mhcPrescriptions);
			this.pnlUserArea.Controls.SetChildIndex(this.pnlInputsArea, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.mhcInsert, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.mhcEdit, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.mhcPrescriptions, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.mhcFilter, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.panel2, 0);
			this.pnlUserArea.Controls.SetChildIndex(this.dlvTable, 0);
			// 
			// imageListIcon
			// 
			this.imageListIcon.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageListIcon.ImageStream")));
			this.imageListIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcon.Images.SetKeyName(0, "customer-16.png");
			// 
			// mhcPrescriptions
			// 
			this.mhcPrescriptions.Caption = "Prescrições... (nenhum cliente selecionado)";
			this.mhcPrescriptions.Dock = System.Windows.Forms.DockStyle.Top;
			this.mhcPrescriptions.Expanded = false;
			this.mhcPrescriptions.InnerControl = null;
			this.mhcPrescriptions.Location = new System.Drawing.Point(0, 113);
			this.mhcPrescriptions.Name = "mhcPrescriptions";
			this.mhcPrescriptions.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.mhcPrescriptions.Size = new System.Drawing.Size(465, 20);
			this.mhcPrescriptions.TabIndex = 8;
			// 
			// CustomerSectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "CustomerSectionControl";
			this.pnlInputsArea.ResumeLayout(false);
			this.pnlUserArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Custom

		public CustomerSectionControl()
		{
			// InitializeComponent must run first so the designer controls exist before they are
			// wired. The insert tab gets its own CustomerInputControl, separate from
			// mobjEditControl, and the filter and columns are set before RefreshTable loads the
			// first page.
			InitializeComponent();
			AddInput("Clientes", new WinApp.Sections.Inputs.CustomerInputControl());
			TabSelected = 0;
			FilterControl = mobjFilter;
			ConfigGridHeaders();
			mobjEditControl.InputRole = Inputs.InputControl.InputRoles.Edit;
			AdjustEditBounds(mobjEditControl);
			mhcPrescriptions.InnerControl = mobjPrescSubTable;
			ExpansionEx.Add(mhcPrescriptions);
			mobjShortcutTips.Add(mhcPrescriptions, "<CTRL + P>");
			RefreshTable();
		}
		private void ConfigGridHeaders()
		{
			AddColumnField ("NAME", "Nome", 250);
			AddColumnField ("DOCUMENT_NUMBER", "Nº Documento", 88);
			AddColumnField ("DISPATCHER", "Orgão Expedidor", 94);
			AddColumnField ("DOCUMENT_STATE", "UF Doc.", 50);
			AddColumnField ("DOCUMENT_TYPE", "Tipo do Documento", 123);
			SetImageIcon(imageListIcon);
		
		}
		protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
		{
			// Only Filters[0] is used, and an empty string stands for no filter, matching
			// OnTableUpdateRequest.
			return Customer.GetPagesCount (rowsPerPage, hasFilter ? mobjFilter.Filters [0] : string.Empty);
		}

		protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
		{
			if (hasFilter)
				FillTable(Customer.SelectToGridView(offset, length, mobjFilter.Filters[0]));
			else
				FillTable(Customer.SelectToGridView(offset, length, string.Empty));
		}
		protected override void OnItemFill(ListViewItem item, DataRow row)
		{
			ListViewItem.ListViewSubItem subItem = item.SubItems ["DOCUMENT_TYPE"];
			// DOCUMENT_TYPE holds a numeric code that is replaced by its display name, so "2"
			// becomes the name registered for value 2. Convert.ToInt32 throws on non-numeric text.
			string strdesc = Constants.DOCUMENT_TYPES_CONST.GetNameByValue(Convert.ToInt32(subItem.Text));
			subItem.Text = strdesc;
		}

		protected override void OnRowUpdateRequest(DataRow objOldDataRow)
		{
			// The row is re-read from the database, swapped into the grid and rebound to the edit
			// control, so the control shows the stored values.
			DataRow objNewDataRow = Customer.SelectRow(objOldDataRow);
			UpdateRow (objOldDataRow, objNewDataRow);
			mobjEditControl.InputDataRow = objNewDataRow;
		}

		protected override void OnRowSelectionChanged(DataRow dataRow)
		{
			if (dataRow != null)
			{
				EditControl = mobjEditControl;
				EditControl.InputDataRow = dataRow;
				mobjPrescSubTable.Row = dataRow;
				mhcPrescriptions.Caption = string.Format("Prescrições do cliente '{0}'...", dataRow["NAME"]);
			}
			else
			{
				// A null selection clears the edit control and sub-table and restores the
				// designer's default caption.
				EditControl = null;
				mobjPrescSubTable.Row = null;
				mhcPrescriptions.Caption = "Prescrições... (nenhum cliente selecionado)";
			}
		}
		protected override bool OnRowRemoved(DataRow dataRow)
		{
			// The method returns true only when the user confirms and Delete succeeds. A cancel or
			// a blocked delete returns false, so the grid keeps the row.
			if (dataRow != null && MessageBox.Show (this, string.Format ("Você deseja remover o cliente '{0}' ?",
				dataRow ["name"]), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				Customer customer = new Customer (Convert.ToInt64 (dataRow ["id"]));
				try
				{
					customer.Delete ();
					return true;
				}
				catch (Exception ex)
				{
					// A customer still referenced by prescriptions is detected by the constraint
					// name in the exception message, and any other error is rethrown.
					if (ex.Message.IndexOf ("FK_PRESCRIPTION_CUSTOMER") > -1)
					{
						MessageBox.Show (this, string.Format("O cliente '{0}' já está inserido em alguma saída. Para remover esse cliente é necessário remover todas as saídas que o contém.", dataRow["name"]),
							Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
						throw ex;
				}
			}
			return false;
		}
		public override void SolveShortcut (object sender, KeyEventArgs e)
		{
			base.SolveShortcut (sender, e);
			// The key is handled only if the base handler did not already consume it.
			if (!e.SuppressKeyPress)
				if (e.Control && e.KeyCode == Keys.P)
				{
					mhcPrescriptions.Expanded = !mhcPrescriptions.Expanded;
					e.SuppressKeyPress = true;
				}
		}
		#endregion

	}
}
