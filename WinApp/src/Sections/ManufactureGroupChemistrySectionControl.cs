/*
 * Shows lots of one product type in a paged grid, with an edit form and a collapsible suppliers
 * panel for the selected row. The constructor builds the controls, sets the filter and grid
 * columns, and loads the table last. GetPagesCount and OnTableUpdateRequest both query
 * ManufactureGroup with the first filter string and ProductType. Selecting a row binds it to the
 * edit form and the supplier sub-table, and Ctrl+D toggles that panel. Deleting a row turns known
 * foreign-key errors into user messages. The virtual hooks let a subclass change the form, header,
 * insert panel, icons and product type.
 */
namespace WinApp.Sections
{
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using WinApp;
    using WinApp.Sections.Filters;
    using WinApp.Sections.Inputs;
    using WinApp.Sections.SubSections;

    public class ManufactureGroupChemistrySectionControl : TableSectionControl
    {
        /// <summary>
        /// This same instance becomes FilterControl, so Filters[0] read by the query methods is
        /// whatever the user entered in it.
        /// </summary>
        private ManufactureGroupFilterControl mobjFilter = new ManufactureGroupFilterControl();
        /// <summary>
        /// Created once and reused for every selected row; the "Lotes" input gets its own instance,
        /// so insert and edit never share one form.
        /// </summary>
        private InputControl mobjEditControl;
        private SupplierSubTableControl mobjSupplierSubTable = new SupplierSubTableControl();
        private System.ComponentModel.IContainer components;
        protected ImageList imageListIcon;
        private TalnoZa.MotionHiddenContainer mhcSuppliers;

        public ManufactureGroupChemistrySectionControl()
        {
            // CreateInputControl is virtual, so a subclass override runs here, before that
            // subclass's own constructor body.
            this.mobjEditControl = this.CreateInputControl();
            this.InitializeComponent();
            this.AddInput("Lotes", this.CreateInputControl());
            this.TabSelected = 0;
            this.FilterControl = this.mobjFilter;
            this.ConfigGridHeaders();
            this.mobjEditControl.InputRole = InputControl.InputRoles.Edit;
            this.AdjustEditBounds(this.mobjEditControl);
            // Only registers the tip text; the key itself is handled in SolveShortcut.
            this.mobjShortcutTips.Add(this.mhcSuppliers, "<CTRL + D>");
            // InitializeComponent leaves InnerControl null, so the sub-table is attached only
            // after the designer code has run.
            this.mhcSuppliers.InnerControl = this.mobjSupplierSubTable;
            this.ExpansionEx.Add(this.mhcSuppliers);
            // Runs last so that filter, columns and edit form are ready before any rows are
            // loaded.
            this.RefreshTable();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns imageListIcon, so disposing it also frees the icon images.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(x, 0) moves x to the front, so the last call wins: dlvTable ends at
        /// index 0, panel2 at 1, and so on back to pnlInputsArea.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManufactureGroupChemistrySectionControl));
            this.imageListIcon = new ImageList(this.components);
            this.mhcSuppliers = new TalnoZa.MotionHiddenContainer();
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.InitializeHeader(resources);
            // 
            // mhcFilter
            // 
            this.mhcFilter.Location = new Point(0, 133);
            // 
            // mhcInsert
            // 
            this.InitializeInsert();
            // 
            // dlvTable
            // 
            this.dlvTable.Location = new Point(0, 180);
            this.dlvTable.Size = new Size(465, 206);
            // 
            // panel2
            // 
            this.panel2.Location = new Point(0, 154);
            // 
            // pnlUserArea
            // 
            this.pnlUserArea.Controls.Add(this.mhcSuppliers);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlInputsArea, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcInsert, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcEdit, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcSuppliers, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcFilter, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.panel2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.dlvTable, 0);
            // 
            // imageListIcon
            // 
            this.InitializeIcons(resources);
            // 
            // mhcSuppliers
            // 
            this.mhcSuppliers.Caption = "Fornecedores... (nenhum lote selecionado)";
            this.mhcSuppliers.Dock = DockStyle.Top;
            this.mhcSuppliers.Expanded = false;
            this.mhcSuppliers.InnerControl = null;
            this.mhcSuppliers.Location = new Point(0, 113);
            this.mhcSuppliers.Name = "mhcSuppliers";
            this.mhcSuppliers.Padding = new Padding(0, 20, 0, 0);
            this.mhcSuppliers.Size = new Size(465, 20);
            this.mhcSuppliers.TabIndex = 8;
            // 
            // ManufactureGroupChemistrySectionControl
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.Name = "ManufactureGroupChemistrySectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lot form used for inserting and for editing; the medicine lots section uses its own.
        /// </summary>
        protected virtual InputControl CreateInputControl() => new ManufactureGroupChemistryInputControl();

        /// <summary>
        /// Header texts and image of the section.
        /// </summary>
        protected virtual void InitializeHeader(System.ComponentModel.ComponentResourceManager resources)
        {
            this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os lotes do insumos.";
            this.hdHeader.Image = (Image)resources.GetObject("hdHeader.Image");
            this.hdHeader.Title = "Lotes Insumos";
        }

        /// <summary>
        /// The insert panel is hidden for chemical lots.
        /// </summary>
        protected virtual void InitializeInsert()
        {
            this.mhcInsert.Visible = false;
        }

        /// <summary>
        /// Icons of the product type column.
        /// </summary>
        protected virtual void InitializeIcons(System.ComponentModel.ComponentResourceManager resources)
        {
            this.imageListIcon.Images.AddStrip((Image)resources.GetObject("imageListIcon.ImageStream"));
            this.imageListIcon.TransparentColor = Color.Transparent;
            // Names are assigned by position, so the image order in the resource strip must match
            // these two indexes.
            this.imageListIcon.Images.SetKeyName(0, "mgroup-16.png");
            this.imageListIcon.Images.SetKeyName(1, "chemistry-16.png");
        }

        /// <summary>
        /// Product type passed to ManufactureGroup.GetPagesCount and SelectToGridView: "1" for
        /// chemical lots.
        /// </summary>
        protected virtual string ProductType => "1";

        private void ConfigGridHeaders()
        {
            // The third arguments are 215 (0xd7), 100 and 75 (0x4b).
            this.AddColumnField("PRODUCT_NAME", "Medicamento", 0xd7);
            this.AddColumnField("NUMBER", "Número do Lote", 100);
            this.AddColumnField("PROD_LENGTH", "Quantidade", 0x4b);
            this.SetImageIconField("product_type", this.imageListIcon);
        }

        /// <summary>
        /// Must use the same filter and the same ProductType argument as OnTableUpdateRequest, or the page
        /// count will not match the rows loaded. Only the first filter string is used.
        /// </summary>
        protected override int GetPagesCount(int rowsPerPage, bool hasFilter) =>
            ManufactureGroup.GetPagesCount(rowsPerPage, hasFilter ? this.mobjFilter.Filters[0] : string.Empty, this.ProductType);

        /// <summary>
        /// Returns true only when Delete succeeds; a null row, a "No" answer or a recognized
        /// foreign-key error all return false.
        /// </summary>
        protected override bool OnRowRemoved(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // DataRow looks up column names case-insensitively when there is no exact match,
                // which is how "NUMBER", "number" and "id" can all refer to the row's columns.
                if (MessageBox.Show(this, $"Você deseja remover o lote '{dataRow["NUMBER"]}' ?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Only the id is passed to ManufactureGroup; the other columns of the grid row
                    // play no part in the delete.
                    ManufactureGroup group = new ManufactureGroup(Convert.ToInt64(dataRow["id"]));
                    try
                    {
                        group.Delete();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        // The constraint name is searched for in the message text, checked in the
                        // order entries, exits, transfers, losses, inventories; for example, a
                        // message containing FK_RSMG_MANUFACTURE_GROUP shows the exits message and
                        // returns false.
                        if (exception.Message.IndexOf("FK_RPMG_MANUFACTURE_GROUP") > -1)
                        {
                            MessageBox.Show(this, $"O lote '{dataRow["number"]}' já está inserido em alguma entrada. Para remover esse lote é necessário remover todas as entradas que o contém.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        if (exception.Message.IndexOf("FK_RSMG_MANUFACTURE_GROUP") > -1)
                        {
                            MessageBox.Show(this, $"O lote '{dataRow["number"]}' já está inserido em alguma saída. Para remover esse lote é necessário remover todas as saídas que o contém.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        if (exception.Message.IndexOf("FK_RTMG_MANUFACTURE_GROUP") > -1)
                        {
                            MessageBox.Show(this, $"O lote '{dataRow["number"]}' já está inserido em alguma transferência. Para remover esse lote é necessário remover todas as transferências que o contém.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        if (exception.Message.IndexOf("FK_RLMG_MANUFACTURE_GROUP") > -1)
                        {
                            MessageBox.Show(this, $"O lote '{dataRow["number"]}' já está inserido em alguma perda. Para remover esse lote é necessário remover todas as perdas que o contém.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        if (exception.Message.IndexOf("FK_RIMG_MANUFACTURE_GROUP") > -1)
                        {
                            MessageBox.Show(this, $"O lote '{dataRow["number"]}' já está inserido em algum inventário. Para remover esse lote é necessário remover todos os inventários que o contém.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        // Any other error leaves this method and reaches the caller, so the row is
                        // neither removed nor reported as kept.
                        throw exception;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A null row clears both the sub-table and the edit form and restores the "no lot
        /// selected" caption.
        /// </summary>
        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            if (dataRow != null)
            {
                this.EditControl = this.mobjEditControl;
                // The chained assignment gives the same row to the edit form first and then to the
                // sub-table.
                this.mobjSupplierSubTable.Row = this.EditControl.InputDataRow = dataRow;
                this.mhcSuppliers.Caption = $"Fornecedores do lote '{dataRow["NUMBER"]}'...";
            }
            else
            {
                this.mobjSupplierSubTable.Row = null;
                this.EditControl = null;
                this.mhcSuppliers.Caption = "Fornecedores... (nenhum lote selecionado)";
            }
        }

        /// <summary>
        /// Reloads the row through ManufactureGroup.SelectRow and replaces it in the grid. The edit
        /// form is then rebound to the fresh row, since it would otherwise keep the stale one.
        /// </summary>
        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            DataRow dataRow = ManufactureGroup.SelectRow(objOldDataRow);
            this.UpdateRow(objOldDataRow, dataRow);
            this.mobjEditControl.InputDataRow = dataRow;
        }

        /// <summary>
        /// Both branches differ only in the filter string, which must match what GetPagesCount
        /// uses.
        /// </summary>
        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            if (hasFilter)
            {
                this.FillTable(ManufactureGroup.SelectToGridView(offset, length, this.mobjFilter.Filters[0], this.ProductType));
            }
            else
            {
                this.FillTable(ManufactureGroup.SelectToGridView(offset, length, string.Empty, this.ProductType));
            }
        }

        public override void SolveShortcut(object sender, KeyEventArgs e)
        {
            // The base class handles the key first; if it sets SuppressKeyPress, the Ctrl+D check
            // below is skipped.
            base.SolveShortcut(sender, e);
            if (!e.SuppressKeyPress && e.Control)
            {
                Keys keyCode = e.KeyCode;
                if (keyCode == Keys.D)
                {
                    this.mhcSuppliers.Expanded = !this.mhcSuppliers.Expanded;
                    // Marks the key as handled once the suppliers panel has been toggled.
                    e.SuppressKeyPress = true;
                }
            }
        }
    }
}
