/*
 * Shows products as a paged, optionally filtered grid. It fetches counts and rows through Product,
 * and when a filter is active it passes the first filter string from the filter control. When a
 * row is selected, one of two reusable edit controls is chosen from the row's PRODUCT_TYPE, and
 * the history details panel is pointed at that row. Deletion asks for confirmation first, and
 * Ctrl+H toggles the details panel. The overridden hooks are called by TableSectionControl; this
 * class never calls them itself.
 */
using System;
using System.Windows.Forms;
using System.Data;

using WinApp.Sections.Filters ;
using WinApp.Sections.Inputs ;
using WinApp.Sections.SubSections ;

using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Sections
{
    public partial class ProductSectionControl : TableSectionControl
    {
        /// <summary>
        /// Its Filters[0] is the only filter value read, both for counting pages and for fetching
        /// rows.
        /// </summary>
        ProductFilterControl mobjFilter = new ProductFilterControl() ;
        /// <summary>
        /// Kept for the whole life of the section and swapped into EditControl whenever a medicine
        /// row is selected.
        /// </summary>
        ProductInputControl mobjMedicineEditControl = new ProductInputControl() ;
        ChemistryInputControl mobjChemistryEditControl = new ChemistryInputControl() ;

        /// <summary>
        /// Sub-table inside the details panel; its Row follows the grid selection.
        /// </summary>
        MedicineSubTableControl mobjProductTable = new MedicineSubTableControl() ;
        
        public ProductSectionControl()
        {
            InitializeComponent();

            // Registers a separate ProductInputControl instance, not mobjMedicineEditControl.
            AddInput("Medicamentos", new ProductInputControl());
            TabSelected = 0 ;
            FilterControl = mobjFilter ;
            
            mobjProductTable.SectionOnwer = this ;
            mhcDetails.InnerControl = mobjProductTable ;

            ConfigGridHeaders();
            // Only the medicine edit control gets the Edit role here.
            mobjMedicineEditControl.InputRole = ProductInputControl.InputRoles.Edit;
            AdjustEditBounds(mobjMedicineEditControl);
            ExpansionEx.Add(mhcDetails);
            mobjShortcutTips.Add(mhcDetails, "<CTRL + H>");

            // Runs last so the columns and filter control are set before the first fetch.
            RefreshTable();
        }

        private void ConfigGridHeaders()
        {
            AddColumnField("product_name", "Medicamento", 250);
            AddColumnField("register_ms", "Reg. MS", 120);
            AddColumnField("manufacture_name", "Fabricante" , 230);
            SetImageIconField("product_type", imageListIcon);
        }

        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            // Uses the same filter arguments as OnTableUpdateRequest so the page count agrees with
            // the rows returned.
            int PageCount = Product.GetPagesCount(rowsPerPage, hasFilter ? mobjFilter.Filters[0]  : "", "0");
            return PageCount;
        }

        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            if (hasFilter)
            {
                FillTable(Product.SelectToGridView(offset, length, mobjFilter.Filters[0], "0"));
            }
            else
            {
                FillTable(Product.SelectToGridView(offset, length, "", "0"));
            }
        }

        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            // Re-reads the row from storage and replaces it in the grid before handing the fresh
            // copy to an edit control.
            DataRow objNewDataRow = Product.SelectRow(objOldDataRow);
            UpdateRow(objOldDataRow, objNewDataRow);

            // The type comes from the old row. Types other than 0 and 1 update no edit control.
            switch ((EnumProductType)Convert.ToInt32(objOldDataRow["PRODUCT_TYPE"]))
            {
                case EnumProductType.Medicine      : mobjMedicineEditControl.InputDataRow = objNewDataRow      ;break ;
                case EnumProductType.Chemistry     : mobjChemistryEditControl.InputDataRow = objNewDataRow     ;break ;
            }
        }

        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // For any other type value, EditControl keeps whatever it held before, and that
                // control then receives this row.
                switch ((EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]))
                {
                    case EnumProductType.Medicine: EditControl = mobjMedicineEditControl; break;
                    case EnumProductType.Chemistry: EditControl = mobjChemistryEditControl; break;
                }

                EditControl.InputDataRow = dataRow;
                mobjProductTable.Row = dataRow;
                mhcDetails.Caption = String.Format("Histórico do medicamento '{0}'...", dataRow["product_name"]);
            }
            else
            {
                mobjProductTable.Row = null;
                mhcDetails.Caption = "Histórico... (nenhum medicamento selecionado)";
                // With nothing selected, the edit area and the history panel are both cleared.
                EditControl = null;
            }
        }


        protected override bool OnRowRemoved(DataRow dataRow)
        {
            if (dataRow != null)
            {
                if (MessageBox.Show(this, String.Format("Você deseja remover o produto '{0}' ?", dataRow["product_name"]), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Product objProduct = new Product(Convert.ToInt64(dataRow["id"]));
                    try
                    {
                        objProduct.Delete();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is recognised only by finding the constraint name in the
                        // exception message. In that case the user is told the product belongs to
                        // a lot, and the method falls through to return false.
                        if (ex.Message.IndexOf("FK_MANUFACTURE_GROUP_PRODUCT") > -1)
                        {
                            MessageBox.Show(this, String.Format("O produto '{0}' já está inserido em algum lote. Para remover esse produto é necessário remover todos os lotes que o contém.", dataRow["product_name"]), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                }
            }
            // Reached when the row is null, the user answers No, or the constraint failure was
            // handled.
            return false ;
        }

        protected override void OnItemFill(ListViewItem item, DataRow dataRow)
        {
            switch ((EnumProductType)Convert.ToInt32(dataRow["PRODUCT_TYPE"]))
            {
                // For chemistry rows, the text of sub-item 2 is overwritten with the CODE_DCB
                // value.
                case EnumProductType.Chemistry      : item.SubItems[2].Text = dataRow["CODE_DCB"].ToString() ;break ;
            }
        }

        public override void SolveShortcut(object sender, KeyEventArgs e)
        {
            base.SolveShortcut(sender, e);
            // The SuppressKeyPress check skips keys the base class already handled, so the toggle
            // fires at most once per press.
            if (!e.SuppressKeyPress && e.Control && e.KeyCode == Keys.H)
            {
                mhcDetails.Expanded = !mhcDetails.Expanded;
                e.SuppressKeyPress = true;
            }
        }


        /// <summary>
        /// Values match the integers stored in the PRODUCT_TYPE column, which is read with
        /// Convert.ToInt32 and cast.
        /// </summary>
        enum EnumProductType
        {
            Medicine        = 0,
            Chemistry       = 1
        }
    }
}
