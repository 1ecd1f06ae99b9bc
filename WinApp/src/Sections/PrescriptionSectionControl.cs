/*
 * Lists prescriptions in a paged grid, filtered by the first filter string when the filter is on.
 * OnItemFill replaces the stored prescription and use type codes with their display names. There
 * is no AddInput call, so the only form is the reused edit control for the selected row. An edited
 * row is read again through the customer's grid query so that it keeps the doctor's name. Removal
 * asks first and deletes by id.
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
    /// Prescriptions (Prescrições): paged list filtered by doctor, edit tab and removal. New
    /// prescriptions are added from their customer, in the customer section, so the insert panel
    /// is hidden here.
    /// </summary>
    public class PrescriptionSectionControl : TableSectionControl
    {
        private PrescriptionFilterControl mobjFilter = new PrescriptionFilterControl();
        private PrescriptionInputControl mobjEditControl = new PrescriptionInputControl();

        public PrescriptionSectionControl()
        {
            // Runs first so the header texts and the hidden insert panel are set before the filter
            // and columns.
            InitializeComponent();
            FilterControl = mobjFilter;
            // OnItemFill finds sub-items by these field names, so PRESCRIPTION_TYPE and USE_TYPE
            // must stay as columns here.
            AddColumnField("DOCTOR_NAME", "Médico", 200);
            AddColumnField("NUMBER", "Número", 100);
            AddColumnField("PRESCRIPTION_TYPE", "Tipo do Receituário", 125);
            AddColumnField("USE_TYPE", "Tipo do Uso", 75);
            AddColumnField("PRESCRIPTION_DATE", "Data da Prescrição", "{0:dd/MM/yyyy}", 105);
            mobjEditControl.InputRole = InputControl.InputRoles.Edit;
            AdjustEditBounds(mobjEditControl);
            RefreshTable();
        }

        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            return Prescription.GetPagesCount(rowsPerPage, hasFilter ? mobjFilter.Filters[0] : string.Empty);
        }

        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            FillTable(Prescription.SelectToGridView(offset, length, hasFilter ? mobjFilter.Filters[0] : string.Empty));
        }

        protected override void OnItemFill(ListViewItem item, DataRow row)
        {
            ListViewItem.ListViewSubItem subItem = item.SubItems["PRESCRIPTION_TYPE"];
            // GetNameByValue turns the stored code in the row into the name shown in the cell.
            subItem.Text = Constants.PRESCRIPTION_TYPES_CONST.GetNameByValue(row["PRESCRIPTION_TYPE"]);
            subItem = item.SubItems["USE_TYPE"];
            subItem.Text = Constants.PRESCRIPTION_USE_TYPES_CONST.GetNameByValue(row["USE_TYPE"]);
        }

        /// <summary>
        /// For example, a row with id 42 and customer_id 7 loads customer 7's prescriptions and
        /// keeps the one matching "ID = 42". If no row matches, the empty array makes [0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            // The grid row carries the doctor's name, so it is read again from the customer's
            // prescriptions rather than from the bare PRESCRIPTION row.
            DataRow objNewRow = Prescription.SelectToGridView(string.Empty, Convert.ToInt64(objOldDataRow["customer_id"]))
                .Tables[0].Select("ID = " + Convert.ToInt64(objOldDataRow["id"]))[0];
            // The old grid row is swapped for the new one, and the edit control gets the same new
            // row so both show the saved values.
            UpdateRow(objOldDataRow, objNewRow);
            mobjEditControl.InputDataRow = objNewRow;
        }

        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // Attached before the row is set, as in the other sections.
                EditControl = mobjEditControl;
                EditControl.InputDataRow = dataRow;
            }
            else
                EditControl = null;
        }

        protected override bool OnRowRemoved(DataRow dataRow)
        {
            if (dataRow != null && MessageBox.Show(this, string.Format("Você deseja remover a prescrição '{0}' ?", dataRow["number"]),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Delete is not wrapped, so a database error passes to the caller, and true is
                // returned only when it succeeds.
                new Prescription(Convert.ToInt64(dataRow["id"])).Delete();
                return true;
            }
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
            this.hdHeader.Description = "Nesta seção você pode visualizar, alterar ou remover as prescrições.";
            this.hdHeader.Title = "Prescrições";
            // 
            // mhcInsert
            // 
            this.mhcInsert.Visible = false;
            // 
            // PrescriptionSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PrescriptionSectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
