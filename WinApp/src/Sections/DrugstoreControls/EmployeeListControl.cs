/*
 * Shows and edits the pharmacists linked to one drugstore row. Setting SelectedDrugstoreRow turns
 * the whole control on or off. The insert button links the employee picked in the text box to that
 * drugstore through a RelDrugstoreEmployee record and refuses duplicates. The remove button, or
 * the Delete key, deletes the link records of the selected list rows after a confirmation. The
 * remove button's enabled state follows the list selection, and the key handler uses that state as
 * its guard.
 */
using System.Data;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;

namespace WinApp.Sections.DrugstoreControls
{
    public partial class EmployeeListControl : UserControl
    {
        /// <summary>
        /// Drugstore whose employees are listed; its "ID" column is the drugstore key given to new
        /// links.
        /// </summary>
        private DataRow mobjSelectedDrugstoreRow;

        public EmployeeListControl()
        {
            InitializeComponent();
            // Columns are bound by field name: NAME, REGISTER and CPF.
            this.dlvEmployee.AddColumnField("NAME", "Nome", 100);
            this.dlvEmployee.AddColumnField("REGISTER", "RG", 100);
            this.dlvEmployee.AddColumnField("CPF", "CPF", 100);
        }

        public DataRow SelectedDrugstoreRow
        {
            get { return mobjSelectedDrugstoreRow; }
            set
            {
                mobjSelectedDrugstoreRow = value;
                // A null row empties the list and disables the control, and the designer also
                // starts it disabled, so the insert and remove handlers can only run with a
                // drugstore row set.
                if (mobjSelectedDrugstoreRow == null)
                {
                    this.dlvEmployee.Clear();
                    this.Enabled = false;
                }
                else
                {
                    this.RefreshTable();
                    this.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Only empties the list view; it is called when a drugstore is chosen and after each
        /// insert.
        /// </summary>
        private void RefreshTable()
        {
            dlvEmployee.Clear();
        }

        private void btInsert_Click(object sender, EventArgs e)
        {
            HyperTextItem item = this.htbEmployee.SelectedItem;
            // With no employee chosen, the click does nothing.
            if (item != null)
            {
                long id = Convert.ToInt64(item.Tag);
                long drugstoreId = Convert.ToInt64(mobjSelectedDrugstoreRow["ID"]);
                // Checked first so one employee is never linked twice to this drugstore; a
                // duplicate only shows a warning.
                if (RelDrugstoreEmployee.HaveRelation(drugstoreId, id))
                {
                    MessageBox.Show(this, string.Format("O farmacêutico '{0}' já está cadatrado nesta farmácia.", item.Text), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    RelDrugstoreEmployee rel = new RelDrugstoreEmployee();
                    rel.EmployeeId = id;
                    rel.DrugstoreCompanyId = drugstoreId;
                    rel.Insert();
                    this.RefreshTable();
                    // Clearing the box readies it for the next pick.
                    this.htbEmployee.Text = string.Empty;
                }
            }
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            if (this.dlvEmployee.SelectedItems.Count > 0)
            {
                if (MessageBox.Show(this, "Deseja remover os farmacêuticos selecionados desta farmácia?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (ListViewItem item in this.dlvEmployee.SelectedItems)
                    {
                        // Each item's Tag must be a DataRow with a REL_ID column, the key of the
                        // link record, so removing deletes the link but not the employee.
                        DataRow row = (DataRow)item.Tag;
                        RelDrugstoreEmployee rel;
                        rel = new RelDrugstoreEmployee(Convert.ToInt64(row["REL_ID"]));
                        rel.Delete();
                        item.Remove();
                    }
                }
            }
        }

        private void dlvEmployee_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Keeps removal possible only while at least one row is selected.
            this.btRemove.Enabled = this.dlvEmployee.SelectedItems.Count > 0;
        }

        private void dlvEmployee_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.Delete:
                    // The Delete key goes through the same confirmation as the button, and only
                    // when removal is enabled.
                    if (this.btRemove.Enabled)
                        btRemove_Click(this, System.EventArgs.Empty);
                    break;

                default:
                    break;
            }
        }
    }
}
