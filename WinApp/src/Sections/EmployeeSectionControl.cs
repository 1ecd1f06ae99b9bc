/*
 * Lists pharmacists page by page on top of TableSectionControl, with a name filter, insert and
 * edit inputs, and removal. The paging overrides pass Filters[0] to the Employee data calls only
 * when hasFilter is true, and an empty string otherwise. Reloading a row replaces it in the grid
 * and refreshes the edit form. Removal asks first and refuses a pharmacist still linked to a
 * drugstore or a sending.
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
    /// Pharmacists (Farmacêuticos): paged list, filter, add and edit tabs, and guarded removal.
    /// </summary>
    public class EmployeeSectionControl : TableSectionControl
    {
        private EmployeeFilterControl mobjFilter = new EmployeeFilterControl();
        /// <summary>
        /// One instance serves every selected row; the insert tab gets its own in the constructor.
        /// </summary>
        private EmployeeInputControl mobjEditControl = new EmployeeInputControl();

        public EmployeeSectionControl()
        {
            InitializeComponent();
            AddInput("Farmacêutico", new EmployeeInputControl());
            TabSelected = 0;
            FilterControl = mobjFilter;
            AddColumnField("NAME", "Nome", 250);
            AddColumnField("REGISTER", "RG", 100);
            AddColumnField("CPF", "CPF", 100);
            AddColumnField("CRF", "CRF", 100);
            mobjEditControl.InputRole = InputControl.InputRoles.Edit;
            AdjustEditBounds(mobjEditControl);
            // Runs after the columns and filter are set, so the first page uses them.
            RefreshTable();
        }

        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            return Employee.GetPagesCount(rowsPerPage, hasFilter ? mobjFilter.Filters[0] : string.Empty);
        }

        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            FillTable(Employee.SelectToGridView(offset, length, hasFilter ? mobjFilter.Filters[0] : string.Empty));
        }

        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            DataRow objNewRow = Employee.SelectRow(objOldDataRow);
            UpdateRow(objOldDataRow, objNewRow);
            // Gives the edit form the reloaded row, so it shows the stored values rather than the
            // stale grid copy.
            mobjEditControl.InputDataRow = objNewRow;
        }

        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            // A null row removes the edit tab entirely.
            if (dataRow != null)
            {
                EditControl = mobjEditControl;
                EditControl.InputDataRow = dataRow;
            }
            else
                EditControl = null;
        }

        protected override bool OnRowRemoved(DataRow dataRow)
        {
            // A null row returns false without asking.
            if (dataRow != null && MessageBox.Show(this, string.Format("Você deseja remover o farmacêutico '{0}' ?", dataRow["name"]),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Employee employee = new Employee(Convert.ToInt64(dataRow["id"]));
                // A pharmacist linked to a drugstore or named in a sending stays.
                if (employee.HaveDrugstoreRelation() || employee.HaveTopMessageRelation())
                {
                    MessageBox.Show(this, string.Format("O farmacêutico '{0}' está vinculado a alguma farmácia ou envio. Para remover esse farmacêutico é necessário desfazer esses vínculos.", dataRow["name"]),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                employee.Delete();
                // True only when the pharmacist was actually deleted.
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
            this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os farmacêuticos.";
            this.hdHeader.Title = "Farmacêuticos";
            // 
            // EmployeeSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "EmployeeSectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
