/*
 * Lists the prescriptions tied to the ID of the sub-table's current Row and handles inserting,
 * editing and removing them through the base class's override hooks. Each refresh loads rows for
 * the given filter and row ID. OnItemFill then swaps the numeric prescription-type and use-type
 * codes for display names. Insert and edit open an input dialog and reload the table when it
 * closes. Removal deletes each prescription in turn and reports back only the rows whose delete
 * succeeded.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using System.Collections.Generic;
using WinApp.Sections.Inputs;

namespace WinApp.Sections.SubSections
{
    public class PrescriptionSubTableControl : SubTableControl
    {
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        public PrescriptionSubTableControl()
        {
            InitializeComponent();

            // The PRESCRIPTION_TYPE and USE_TYPE keys are the same names OnItemFill uses to find
            // the subitems whose numeric codes it replaces.
            AddColumn("DOCTOR_NAME", "Médico", null, 200);
            AddColumn("NUMBER", "Número", null, 100);
            AddColumn("PRESCRIPTION_TYPE", "Tipo do Receituário", null, 125);
            AddColumn("USE_TYPE", "Tipo do Uso", null, 75);
            AddColumn("PRESCRIPTION_DATE", "Data da Prescrição", "{0:dd/MM/yyyy}", 105);
        }

        protected override void OnRefreshTableRequest(string filter, DataRow row)
        {
            // The row's ID, together with the filter text, limits the query to the prescriptions
            // that belong to that record.
            FillTable(Prescription.SelectToGridView(filter, Convert.ToInt64(row["ID"])));
        }

        #region Eventos

        protected override void OnInsertRecord()
        {
            using (var dlg = new DlgInputControlContainer())
            {
                dlg.Description = "Informe os dados para registrar a nova prescrição nos campos abaixo.";

                PrescriptionInputControl ic = new PrescriptionInputControl();
                // A new prescription gets the ID of the Row this sub-table belongs to, so it is
                // saved under that customer.
                ic.CustomerId = Convert.ToInt64(Row["ID"]);

                dlg.InnerControl = ic;

                dlg.ShowDialog(this);

                // The table is reloaded whatever the dialog result, so a cancelled dialog also
                // triggers a reload.
                RefreshTable();
            }
        }

        protected override void OnChangeRecord(DataRow row)
        {
            using (var dlg = new DlgInputControlContainer())
            {
                dlg.Description = "Altere os dados da prescrição nos campos abaixo.";

                PrescriptionInputControl ic = new PrescriptionInputControl();
                ic.CustomerId = Convert.ToInt64(Row["ID"]);
                ic.InputDataRow = row;
                // Unlike insert, the selected row and the Edit role make the input control change
                // that existing record.
                ic.InputRole = InputControl.InputRoles.Edit;

                dlg.InnerControl = ic;

                dlg.ShowDialog(this);
                RefreshTable();
            }
        }

        protected override void OnItemFill(ListViewItem item, DataRow row)
        {
            var subitem = item.SubItems["PRESCRIPTION_TYPE"];
            // Convert.ToInt32 throws if the cell text is not an integer, so the cell must still
            // hold the raw code; for example, text "2" becomes the name registered for value 2.
            var value = Constants.PRESCRIPTION_TYPES_CONST.GetNameByValue(Convert.ToInt32(subitem.Text));
            subitem.Text = value;

            subitem = item.SubItems["USE_TYPE"];
            value = Constants.PRESCRIPTION_USE_TYPES_CONST.GetNameByValue(Convert.ToInt32(subitem.Text));

            subitem.Text = value;
        }

        protected override DataRow[] OnRemoveRecord(DataRow[] rows)
        {
            var list = new List<DataRow>();
            Prescription objPrescription;

            // If a Delete call throws, the error is swallowed and that row is left out, so the
            // caller gets back only the rows that were actually deleted.
            foreach (DataRow item in rows)
            {
                objPrescription = new Prescription(Convert.ToInt64(item["ID"]));
                try
                {
                    objPrescription.Delete();
                    list.Add(item);
                }
                catch
                {
                    continue;
                }
            }

            return list.ToArray();
        }

        #endregion
    }
}
