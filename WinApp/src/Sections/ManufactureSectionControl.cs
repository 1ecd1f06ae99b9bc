/*
 * Lists manufacturers by name in a paged grid, with one insert tab and a single edit control that
 * is reused for every selected row. When the filter is active, its first filter string goes to
 * both the page count and the page query, so the pager and the rows agree. Removal asks first. A
 * database refusal that names FK_PRODUCT_MANUFACTURE becomes an information message, and any other
 * error is rethrown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Sections.Filters;
using WinApp.Sections.Inputs;

namespace WinApp.Sections
{
    /// <summary>
    /// Manufacturers (Fabricantes): paged list, filter, add and edit tabs, and guarded removal.
    /// </summary>
    public class ManufactureSectionControl : TableSectionControl
    {
        /// <summary>
        /// The edit control is a separate instance from the one passed to AddInput, so editing a
        /// row never fills the insert form.
        /// </summary>
        private ManufactureFilterControl mobjFilter = new ManufactureFilterControl();
        private ManufactureInputControl mobjEditControl = new ManufactureInputControl();

        public ManufactureSectionControl()
        {
            // Runs first so the header and layout exist before inputs, filter and columns are
            // added.
            InitializeComponent();
            AddInput("Fabricante", new ManufactureInputControl());
            TabSelected = 0;
            FilterControl = mobjFilter;
            AddColumnField("NAME", "Nome", 455);
            mobjEditControl.InputRole = InputControl.InputRoles.Edit;
            AdjustEditBounds(mobjEditControl);
            RefreshTable();
        }

        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            // Only Filters[0] is used. Without a filter the empty string selects every
            // manufacturer.
            return Manufacture.GetPagesCount(rowsPerPage, hasFilter ? mobjFilter.Filters[0] : string.Empty);
        }

        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            FillTable(Manufacture.SelectToGridView(offset, length, hasFilter ? mobjFilter.Filters[0] : string.Empty));
        }

        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            // Refreshes only this row: it is read again from the database, swapped into the grid,
            // and given to the edit control so the form shows the saved values.
            DataRow objNewRow = Manufacture.SelectRow(objOldDataRow);
            UpdateRow(objOldDataRow, objNewRow);
            mobjEditControl.InputDataRow = objNewRow;
        }

        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // The control is attached before its row is set, so the row goes to the visible
                // edit panel.
                EditControl = mobjEditControl;
                EditControl.InputDataRow = dataRow;
            }
            else
                EditControl = null;
        }

        protected override bool OnRowRemoved(DataRow dataRow)
        {
            if (dataRow != null && MessageBox.Show(this, string.Format("Você deseja remover o fabricante '{0}' ?", dataRow["name"]),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Manufacture manufacture = new Manufacture(Convert.ToInt64(dataRow["id"]));
                try
                {
                    manufacture.Delete();
                    // True only after Delete succeeds; the base then drops the row from the grid.
                    return true;
                }
                catch (Exception ex)
                {
                    // A manufacturer still named by a product is refused by the database.
                    if (ex.Message.IndexOf("FK_PRODUCT_MANUFACTURE") > -1)
                        MessageBox.Show(this, string.Format("O fabricante '{0}' já está inserido em algum produto. Para remover esse fabricante é necessário remover todos os produtos que o contém.", dataRow["name"]),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        throw;
                }
            }
            // Reached on a null row, a No answer, or the foreign-key refusal handled above.
            return false;
        }

        private void InitializeComponent()
        {
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os fabricantes.";
            this.hdHeader.Title = "Fabricantes";
            // 
            // ManufactureSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ManufactureSectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
