/*
 * Lists drugstores page by page on top of TableSectionControl, with a name filter, insert and edit
 * inputs, removal, and a collapsible pharmacist panel. The paging overrides pass Filters[0] to the
 * Drugstore data calls only when hasFilter is true, and an empty string otherwise. A selected row
 * goes both to the shared edit control and to the pharmacist sub-table. Removal asks the user
 * first and refuses a drugstore already used in a sending. Ctrl+D toggles the pharmacist panel,
 * but only after the base shortcuts had their turn.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Sections.Filters;
using WinApp.Sections.Inputs;
using WinApp.Sections.SubSections;

namespace WinApp.Sections
{
    /// <summary>
    /// Drugstores (Farmácias): paged list, filter, add and edit tabs, guarded removal, and a
    /// collapsible panel with the pharmacists linked to the selected drugstore.
    /// </summary>
    public class DrugstoreSectionControl : TableSectionControl
    {
        private DrugstoreFilterControl mobjFilter = new DrugstoreFilterControl();
        /// <summary>
        /// One edit control is reused for every selected row.
        /// </summary>
        private DrugstoreInputControl mobjEditControl = new DrugstoreInputControl();
        private EmployeeSubTableControl mobjEmployeeSubTable = new EmployeeSubTableControl();
        private TalnoZa.MotionHiddenContainer mhcEmployees;

        public DrugstoreSectionControl()
        {
            InitializeComponent();
            // The insert tab gets its own instance, separate from mobjEditControl, which is
            // switched to the Edit role below.
            AddInput("Farmácia", new DrugstoreInputControl());
            TabSelected = 0;
            FilterControl = mobjFilter;
            AddColumnField("NAME", "Nome", 300);
            AddColumnField("CNPJ", "CNPJ", 150);
            AddColumnField("CITY", "Cidade", 150);
            mobjEditControl.InputRole = InputControl.InputRoles.Edit;
            AdjustEditBounds(mobjEditControl);
            mobjEmployeeSubTable.SectionOnwer = this;
            mhcEmployees.InnerControl = mobjEmployeeSubTable;
            ExpansionEx.Add(mhcEmployees);
            mobjShortcutTips.Add(mhcEmployees, "<CTRL + D>");
            // Runs last, so the first page loads with the columns and filter already set.
            RefreshTable();
        }

        protected override int GetPagesCount(int rowsPerPage, bool hasFilter)
        {
            return Drugstore.GetPagesCount(rowsPerPage, hasFilter ? mobjFilter.Filters[0] : string.Empty);
        }

        protected override void OnTableUpdateRequest(int offset, int length, bool hasFilter)
        {
            FillTable(Drugstore.SelectToGridView(offset, length, hasFilter ? mobjFilter.Filters[0] : string.Empty));
        }

        protected override void OnRowUpdateRequest(DataRow objOldDataRow)
        {
            // Reloads the row from the data layer and swaps it into the grid. The edit form then
            // gets the fresh row, so it shows the saved values.
            DataRow objNewRow = Drugstore.SelectRow(objOldDataRow);
            UpdateRow(objOldDataRow, objNewRow);
            mobjEditControl.InputDataRow = objNewRow;
        }

        protected override void OnRowSelectionChanged(DataRow dataRow)
        {
            if (dataRow != null)
            {
                EditControl = mobjEditControl;
                // The chained assignment hands the same row to the edit control and to the
                // sub-table.
                mobjEmployeeSubTable.Row = EditControl.InputDataRow = dataRow;
                mhcEmployees.Caption = string.Format("Farmacêuticos da farmácia '{0}'...", dataRow["NAME"]);
            }
            else
            {
                // Clearing both removes the edit tab and empties the sub-table; the caption
                // returns to its initial text.
                mobjEmployeeSubTable.Row = null;
                EditControl = null;
                mhcEmployees.Caption = "Farmacêuticos... (nenhuma farmácia selecionada)";
            }
        }

        protected override bool OnRowRemoved(DataRow dataRow)
        {
            // A null row returns false without showing the question.
            if (dataRow != null && MessageBox.Show(this, string.Format("Você deseja remover a farmácia '{0}' ?", dataRow["name"]),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                long id = Convert.ToInt64(dataRow["id"]);
                // A drugstore named in a sending stays.
                if (Drugstore.HaveTopMessage(id))
                {
                    MessageBox.Show(this, string.Format("A farmácia '{0}' já está inserida em algum envio. Para remover essa farmácia é necessário remover todos os envios que a contém.", dataRow["name"]),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                new Drugstore(id).Delete();
                // True only after a confirmed and allowed delete.
                return true;
            }
            return false;
        }

        public override void SolveShortcut(object sender, KeyEventArgs e)
        {
            // Ctrl+D is handled only if the base did not already suppress the key.
            base.SolveShortcut(sender, e);
            if (!e.SuppressKeyPress && e.Control && e.KeyCode == Keys.D)
            {
                mhcEmployees.Expanded = !mhcEmployees.Expanded;
                // Marks the key as consumed once the panel has toggled.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// The SetChildIndex calls set the z-order, which decides how the top-docked panels stack.
        /// </summary>
        private void InitializeComponent()
        {
            this.mhcEmployees = new TalnoZa.MotionHiddenContainer();
            this.pnlInputsArea.SuspendLayout();
            this.pnlUserArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // hdHeader
            // 
            this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover as farmácias e os seus farmacêuticos.";
            this.hdHeader.Title = "Farmácias";
            // 
            // mhcFilter
            // 
            this.mhcFilter.Location = new Point(0, 133);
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
            this.pnlUserArea.Controls.Add(this.mhcEmployees);
            this.pnlUserArea.Controls.SetChildIndex(this.pnlInputsArea, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcInsert, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcEdit, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcEmployees, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.mhcFilter, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.panel2, 0);
            this.pnlUserArea.Controls.SetChildIndex(this.dlvTable, 0);
            // 
            // mhcEmployees
            // 
            this.mhcEmployees.Caption = "Farmacêuticos... (nenhuma farmácia selecionada)";
            this.mhcEmployees.Dock = DockStyle.Top;
            this.mhcEmployees.Expanded = false;
            this.mhcEmployees.InnerControl = null;
            this.mhcEmployees.Location = new Point(0, 113);
            this.mhcEmployees.Name = "mhcEmployees";
            this.mhcEmployees.Padding = new Padding(0, 20, 0, 0);
            this.mhcEmployees.Size = new Size(465, 20);
            this.mhcEmployees.TabIndex = 8;
            // 
            // DrugstoreSectionControl
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.Name = "DrugstoreSectionControl";
            this.pnlInputsArea.ResumeLayout(false);
            this.pnlUserArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
