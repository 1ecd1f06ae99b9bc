/*
 * Drives each section through its real controls on a hosted form, starting from the database that
 * Setup creates. Text goes into an input control's boxes by name, and confirm is invoked by
 * reflection; its boolean tells accepted input from refused input. The stored rows are then read
 * back through the data objects' static queries. Selecting a table row fills the section's edit
 * control, whose confirm writes the change. Remove goes through the toolbar handler while
 * WithModal answers its boxes, and sub-tables are reached through private fields after their
 * fold-out panel is opened.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa.ListView;
using WinApp.Sections;
using WinApp.Sections.Inputs;
using WinApp.Sections.SubSections;
using Tests.Part004;
using Xunit;
using static Tests.Part006.PeopleSectionsSupport;

namespace Tests.Part006
{
    /// <summary>
    /// The sections of doctors, customers and prescriptions, suppliers, manufacturers, lots and
    /// drugstores with their pharmacists, driven as the user drives them: the insert tab's form,
    /// the table's selection, the edit form and the remove button.
    /// </summary>
    public class PeopleSectionsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test starts from the key
        /// registration and a newly created database instead of the rows another test left.
        /// </summary>
        public PeopleSectionsTests()
        {
            Setup();
        }

        private static T InsertInput<T>(Control section) where T : InputControl
        {
            // A section can hold more than one input control of the same type, such as the insert
            // form and the edit form, so the one whose role is Insert is picked. First throws if
            // there is none.
            return All<T>(section).First(i => i.InputRole == InputControl.InputRoles.Insert);
        }

        private static DataListView Table(Control section)
        {
            // Sub-tables also carry a table of this name, so the result is whichever match
            // Controls.Find returns first; the tests rely on that being the section's own table.
            return (DataListView)Named(section, "dlvTable");
        }

        private static int RowOf(ListView list, string text)
        {
            // Every cell of every row is compared, not only the first column, with an exact,
            // case-sensitive match, and the first matching row wins.
            foreach (ListViewItem item in list.Items)
                foreach (ListViewItem.ListViewSubItem sub in item.SubItems)
                    if (sub.Text == text)
                        return item.Index;
            // Callers pass the result straight to Items or Select, so a missing text makes that
            // indexing throw and fails the test.
            return -1;
        }

        /// <summary>Presses remove, answers the boxes and gives their texts (Mono keeps a box's text in a field).</summary>
        private static string Remove(TableSectionControl section)
        {
            string texts = "";
            // The handler is called by reflection with the section as sender. Every box it opens
            // is answered Yes after its string fields are gathered, so a removal goes ahead and
            // any refusal notice is captured.
            WithModal(() => Call(section, "tlbtRemove_Click", section, EventArgs.Empty), DialogResult.Yes, box =>
            {
                // Each non-public string field of each box is appended with a newline, and several
                // boxes add to one text, so callers look for their notice with Contains.
                foreach (FieldInfo field in box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    if (field.FieldType == typeof(string))
                        texts += field.GetValue(box) + "\n";
            });
            // Pumps the messages queued during removal before the caller checks the table or the
            // database.
            Application.DoEvents();
            return texts;
        }

        private static void Filter(TableSectionControl section, string text)
        {
            // Call looks up methods only, so the filter control is reached through its property's
            // getter by name.
            Control filter = (Control)Call(section, "get_FilterControl");
            // Every text box in the filter gets the same text; an empty string clears the filter
            // for the steps that follow.
            foreach (TextBoxBase box in All<TextBoxBase>(filter))
                box.Text = text;
            // Opening the filter panel refreshes the table once its motion ends; ENTER in an open
            // filter refreshes it at once.
            TalnoZa.MotionHiddenContainer panel = Field<TalnoZa.MotionHiddenContainer>(section, "mhcFilter");
            // The first Filter in a test finds the panel closed and expands it, and later calls
            // find it open and refresh directly.
            if (panel.Expanded)
                section.RefreshTable();
            else
                Expand(panel);
        }

        /// <summary>Opens a fold-out panel and waits for its motion to end.</summary>
        private static void Expand(TalnoZa.MotionHiddenContainer panel)
        {
            bool done = false;
            // Subscribed before Expanded is set, so a motion that ends during that assignment is
            // not missed.
            panel.ExpansionTerminated += delegate { done = true; };
            panel.Expanded = true;
            // Waits at most 200 rounds of about 10 ms plus message pumping, roughly two seconds;
            // the panel's events can only arrive while this loop pumps messages on the test
            // thread.
            for (int i = 0; i < 200 && !done; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // Fails here instead of letting later steps act on a panel that is still moving.
            Assert.True(done);
        }

        [Fact]
        public void DoctorsAreListedSearchedAddedEditedAndDeleted()
        {
            DoctorSectionControl section = new DoctorSectionControl();
            // Host shows the section docked in an 800 by 600 form; disposing that form at the end
            // of the block closes it together with the section.
            using (Host(section))
            {
                DoctorInputControl add = InsertInput<DoctorInputControl>(section);
                Type(add, "htbName", "Ana Souza");
                Type(add, "htbConcil", "CRM");
                Type(add, "htbState", "SP");
                // An empty or non-numeric CRM is refused.
                Assert.False(Confirm(add));
                Type(add, "htbRegister", "12A45");
                Assert.False(Confirm(add));
                // Both refused confirms leave no doctor stored.
                Assert.Empty(Doctor.SelectAll());
                Type(add, "htbRegister", "12345");
                Assert.True(Confirm(add));
                // The same council, register and state are registered once.
                Type(add, "htbName", "Outra"); Type(add, "htbConcil", "CRM"); Type(add, "htbRegister", "12345"); Type(add, "htbState", "SP");
                Assert.False(Confirm(add));
                Type(add, "htbName", "Bruno Lima"); Type(add, "htbConcil", "CRO"); Type(add, "htbRegister", "777"); Type(add, "htbState", "RJ");
                Assert.True(Confirm(add));

                ListView table = Table(section);
                // The expected sequence fixes the row order as well as the names, read through the
                // NAME subitem.
                Assert.Equal(new[] { "Ana Souza", "Bruno Lima" }, table.Items.Cast<ListViewItem>().Select(i => i.SubItems["NAME"].Text));
                // The search text may stand in any of the searched columns.
                Filter(section, "lima");
                // The filter text is lower case while the stored name is capitalised, so the
                // search is expected to ignore case.
                Assert.Equal(new[] { "Bruno Lima" }, table.Items.Cast<ListViewItem>().Select(i => i.SubItems["NAME"].Text));
                // Clearing the filter brings both rows back, so index 1 below is the second doctor
                // again.
                Filter(section, "");

                Select(table, 1);
                // Selecting the row loads it into the section's edit control, which then shows
                // that doctor's register.
                DoctorInputControl edit = (DoctorInputControl)section.EditControl;
                Assert.Equal("777", Named(edit, "htbRegister").Text);
                Type(edit, "htbName", "Bruno Lima Filho");
                Assert.True(Confirm(edit));
                // Each row's Tag holds its DataRow, and its ID reloads the doctor from the
                // database, which shows the edit was stored and not only displayed.
                Assert.Equal("Bruno Lima Filho", new Doctor(Convert.ToInt64(((DataRow)table.Items[1].Tag)["ID"])).Name);

                Select(table, 1);
                Remove(section);
                Assert.Equal("Ana Souza", Doctor.SelectAll().Single().Name);

                // A doctor named in a prescription stays, with the section's notice.
                Movements.APrescription(new DateTime(2024, 3, 15));
                // The prescription helper writes to the database directly, so the table is
                // refreshed before its doctor's row is searched for.
                section.RefreshTable();
                Select(table, RowOf(table, "Dr. Silva"));
                // The refused removal still opens a box, and the captured text must contain the
                // section's notice naming that doctor.
                Assert.Contains("O médico 'Dr. Silva' já está inserido em alguma saída", Remove(section));
                // Two doctors remain: the one kept earlier and the one the prescription names.
                Assert.Equal(2, Doctor.SelectAll().Count);
            }
        }

        [Fact]
        public void CustomersTakePrescriptionsThatCanBeRemoved()
        {
            // The doctor is stored through its data object before the section is built, so the
            // prescription form can find it by name.
            Doctor doctor = new Doctor();
            doctor.Name = "Dr. Silva"; doctor.ProfessionalRegister = 12345; doctor.ProfessionalConcil = "CRM"; doctor.ConcilState = "SP"; doctor.Register = "";
            doctor.Insert();
            CustomerSectionControl section = new CustomerSectionControl();
            using (Host(section))
            {
                CustomerInputControl add = InsertInput<CustomerInputControl>(section);
                Type(add, "htbName", "João Pereira");
                Type(add, "htbDocumentType", "CARTEIRA DE IDENTIDADE");
                Type(add, "htbDocumentNumber", "1234567");
                Type(add, "htbDispatcher", "SSP");
                Type(add, "htbDocumentState", "SP");
                Assert.True(Confirm(add));
                ListView table = Table(section);
                Assert.Single(table.Items);
                // The document type is listed exactly as typed.
                Assert.Equal("CARTEIRA DE IDENTIDADE", table.Items[0].SubItems["DOCUMENT_TYPE"].Text);

                Select(table, 0);
                long customerId = Convert.ToInt64(((DataRow)table.Items[0].Tag)["ID"]);
                // The prescriptions sub-table is a private field of the section, and it follows
                // the customer row selected above.
                PrescriptionSubTableControl prescriptions = Field<PrescriptionSubTableControl>(section, "mobjPrescSubTable");
                Expand(Field<TalnoZa.MotionHiddenContainer>(section, "mhcPrescriptions"));
                // The handler fills the dialog's single prescription form and clicks its confirm
                // button; if the dialog is still visible afterwards, WithModal closes it with OK.
                WithModal(() => Call(prescriptions, "btInsert_Click", prescriptions, EventArgs.Empty), DialogResult.OK, dialog =>
                {
                    PrescriptionInputControl input = All<PrescriptionInputControl>(dialog).Single();
                    Type(input, "htbDoctor", "Dr. Silva");
                    Type(input, "htbNumber", "A100");
                    Type(input, "htbType", "Notificação Azul");
                    Type(input, "htbUseType", "Humano");
                    // These six digits are expected to be read as the day the date assertion below
                    // builds.
                    Type(input, "htbDate", "150324");
                    ((Button)Named(input, "btConfirm")).PerformClick();
                });
                // Read back through the data object for this customer's id, with an empty search
                // text.
                DataTable stored = Prescription.SelectToGridView(string.Empty, customerId).Tables[0];
                Assert.Single(stored.Rows);
                Assert.Equal(doctor.Id, Convert.ToInt64(stored.Rows[0]["DOCTOR_ID"]));
                Assert.Equal(new DateTime(2024, 3, 15), Convert.ToDateTime(stored.Rows[0]["PRESCRIPTION_DATE"]));
                ListView list = (ListView)Named(prescriptions, "dlvTable");
                Assert.Equal("Notificação Azul", list.Items[0].SubItems["PRESCRIPTION_TYPE"].Text);

                list.Items[0].Selected = true;
                // No WithModal wraps this call, so removing a prescription is expected to open no
                // box.
                Call(prescriptions, "btRemove_Click", prescriptions, EventArgs.Empty);
                Assert.Empty(list.Items);
                Assert.Empty(Prescription.SelectToGridView(string.Empty, customerId).Tables[0].Rows);
            }
        }

        [Fact]
        public void SuppliersAreAddedWithAValidCnpjEditedAndDeleted()
        {
            SupplierSectionControl section = new SupplierSectionControl();
            using (Host(section))
            {
                SupplierInputControl add = InsertInput<SupplierInputControl>(section);
                Type(add, "htbName", "Distribuidora Norte");
                Type(add, "htbCNPJ", "1234");
                // Four digits are refused, and nothing is stored.
                Assert.False(Confirm(add));
                Assert.Empty(Supplier.SelectAll());
                Type(add, "htbCNPJ", "12345678000190");
                Assert.True(Confirm(add));
                // The fourteen digits are stored with the CNPJ punctuation added.
                Assert.Equal("12.345.678/0001-90", Supplier.SelectAll().Single().CNPJ);
                // The same CNPJ is not registered twice.
                Type(add, "htbName", "Outra"); Type(add, "htbCNPJ", "12345678000190");
                Assert.False(Confirm(add));

                ListView table = Table(section);
                Assert.Single(table.Items);
                Filter(section, "sul");
                // A word that is not in the name empties the table, and a word from the name
                // brings the single row back.
                Assert.Empty(table.Items);
                Filter(section, "norte");
                Assert.Single(table.Items);
                Select(table, 0);
                SupplierInputControl edit = (SupplierInputControl)section.EditControl;
                Type(edit, "htbName", "Distribuidora Sul");
                Assert.True(Confirm(edit));
                Assert.Equal("Distribuidora Sul", Supplier.SelectAll().Single().Name);

                // After the rename the earlier filter would hide the row, so it is switched to a
                // word of the new name before row 0 is selected.
                Filter(section, "sul");
                Select(table, 0);
                Remove(section);
                Assert.Empty(Supplier.SelectAll());
            }
        }

        [Fact]
        public void ManufacturersAreListedAddedEditedAndDeleted()
        {
            ManufactureSectionControl section = new ManufactureSectionControl();
            using (Host(section))
            {
                ManufactureInputControl add = InsertInput<ManufactureInputControl>(section);
                // An empty name is refused.
                Assert.False(Confirm(add));
                Type(add, "htbName", "Laboratório Alfa");
                // These two results are not asserted; the table listing below checks both inserts.
                Confirm(add);
                Type(add, "htbName", "Beta Farma");
                Confirm(add);
                ListView table = Table(section);
                // The second insert is expected first, so the table is taken to be sorted by name
                // and not by insertion order.
                Assert.Equal(new[] { "Beta Farma", "Laboratório Alfa" }, table.Items.Cast<ListViewItem>().Select(i => i.SubItems["NAME"].Text));

                Select(table, 1);
                ManufactureInputControl edit = (ManufactureInputControl)section.EditControl;
                Type(edit, "htbName", "Alfa");
                Assert.True(Confirm(edit));
                // Both rows must sit at indices 0 and 1, in either order (0 + 1 or 1 + 0); a
                // missing row's -1 would make the sum 0 or less.
                Assert.Equal(1, RowOf(table, "Beta Farma") + RowOf(table, "Alfa"));

                Select(table, RowOf(table, "Alfa"));
                Remove(section);
                Manufacture beta = Manufacture.SelectAll().Single();
                Assert.Equal("Beta Farma", beta.Name);

                // A manufacturer named by a product stays, with the section's notice.
                Product product = new Product();
                // The product refers to the remaining manufacturer by its id, and that reference
                // is what the refused removal below depends on.
                product.Name = "Diazepam"; product.ProductType = Product.PROD_MEDICINE; product.ManufactureID = beta.Id;
                product.Insert();
                // Only one row is left, so index 0 is that manufacturer.
                Select(table, 0);
                Assert.Contains("O fabricante 'Beta Farma' já está inserido em algum produto", Remove(section));
                Assert.Single(Manufacture.SelectAll());
            }
        }

        [Fact]
        public void LotsAreListedByProductWithTheirSuppliersAddedEditedAndDeleted()
        {
            // Constructing Movements stores the rows the checks below read, and its Medicine and
            // ChemicalLot members give the ids those checks use.
            Movements data = new Movements();
            ManufactureGroupSectionControl section = new ManufactureGroupSectionControl();
            using (Host(section))
            {
                ManufactureGroupInputControl add = InsertInput<ManufactureGroupInputControl>(section);
                Type(add, "htbProduct", "Diazepam");
                Type(add, "htbNumber", "l02");
                // The number is typed in lower case and later found in upper case. A non-numeric
                // length is refused.
                Type(add, "htbLength", "abc");
                Assert.False(Confirm(add));
                Type(add, "htbLength", "25");
                Assert.True(Confirm(add));
                ListView table = Table(section);
                // Two rows name the same product: the lot from Movements and the new one.
                Assert.Equal(new[] { "Diazepam", "Diazepam" }, table.Items.Cast<ListViewItem>().Select(i => i.SubItems["PRODUCT_NAME"].Text));

                // The lot bought in the purchase lists the purchase's supplier.
                Select(table, RowOf(table, "L01"));
                // The suppliers sub-table follows the selected lot, and its first row is the
                // supplier of the purchase that brought the lot.
                ListView suppliers = (ListView)Named(Field<SupplierSubTableControl>(section, "mobjSupplierSubTable"), "dlvTable");
                Assert.Equal("Distribuidora", suppliers.Items[0].SubItems["NAME"].Text);

                Select(table, RowOf(table, "L02"));
                ManufactureGroupInputControl edit = (ManufactureGroupInputControl)section.EditControl;
                Assert.Equal("Diazepam", Named(edit, "htbProduct").Text);
                Type(edit, "htbLength", "30");
                Assert.True(Confirm(edit));
                // Looked up by the upper-case number and the medicine's id; the new length is
                // compared as a decimal.
                ManufactureGroup l02 = ManufactureGroup.SelectByNumberAndProduct("L02", data.Medicine.Id);
                Assert.Equal(30m, l02.ProductLength);

                Select(table, RowOf(table, "L02"));
                Remove(section);
                Assert.Null(ManufactureGroup.SelectByNumberAndProduct("L02", data.Medicine.Id));
                // A lot with movements stays, with the section's notice.
                Select(table, RowOf(table, "L01"));
                // Only the start of the notice is checked; the sentence goes on to say where the
                // lot is used.
                Assert.Contains("O lote 'L01' já está inserido em", Remove(section));
                Assert.NotNull(ManufactureGroup.SelectByNumberAndProduct("L01", data.Medicine.Id));
            }

            ManufactureGroupChemistrySectionControl chemicals = new ManufactureGroupChemistrySectionControl();
            using (Host(chemicals))
            {
                ListView table = Table(chemicals);
                // The chemicals section lists a single lot, and its edit form is expected to show
                // that lot's supplier.
                Assert.Equal("Q01", table.Items.Cast<ListViewItem>().Single().SubItems["NUMBER"].Text);
                Select(table, 0);
                ManufactureGroupChemistryInputControl edit = (ManufactureGroupChemistryInputControl)chemicals.EditControl;
                Assert.Equal("Distribuidora", Named(edit, "htbSupplier").Text);
                Type(edit, "htbNumber", "Q02");
                Assert.True(Confirm(edit));
                // Reloading by id shows the new number was written to the database.
                Assert.Equal("Q02", new ManufactureGroup(data.ChemicalLot.Id).Number);
            }
        }

        [Fact]
        public void DrugstoresAreAddedWithACheckedCnpjAndLinkCheckedPharmacists()
        {
            DrugstoreSectionControl drugstores = new DrugstoreSectionControl();
            // Both sections are created up front, but the employees section is hosted and closed
            // before the drugstore section is shown.
            EmployeeSectionControl employees = new EmployeeSectionControl();
            using (Host(employees))
            {
                EmployeeInputControl add = InsertInput<EmployeeInputControl>(employees);
                Type(add, "htbName", "Carla Dias");
                Type(add, "htbCpf", "123");
                // Three digits are refused; the eleven-digit CPF is stored with its punctuation.
                Assert.False(Confirm(add));
                Type(add, "htbCpf", "12345678909");
                Assert.True(Confirm(add));
                Assert.Equal("123.456.789-09", Employee.SelectAll().Single().CPF);
            }
            using (Host(drugstores))
            {
                DrugstoreInputControl add = InsertInput<DrugstoreInputControl>(drugstores);
                Type(add, "htbName", "Farmácia Central");
                Type(add, "htbCNPJ", "11");
                // Two digits are refused, and the fourteen-digit number below is accepted.
                Assert.False(Confirm(add));
                Type(add, "htbCNPJ", "11111111000111");
                Assert.True(Confirm(add));
                ListView table = Table(drugstores);
                Assert.Single(table.Items);

                Select(table, 0);
                long drugstoreId = Convert.ToInt64(((DataRow)table.Items[0].Tag)["ID"]);
                long employeeId = Employee.SelectAll().Single().Id;
                EmployeeSubTableControl pharmacists = Field<EmployeeSubTableControl>(drugstores, "mobjEmployeeSubTable");
                Expand(Field<TalnoZa.MotionHiddenContainer>(drugstores, "mhcEmployees"));
                // Insert opens a chooser. The handler selects the employee's row, and WithModal
                // then closes the chooser with OK, which should store the link.
                WithModal(() => Call(pharmacists, "btInsert_Click", pharmacists, EventArgs.Empty), DialogResult.OK, dialog =>
                {
                    ListView choices = All<ListView>(dialog).First();
                    // Messages are pumped once so that the list holds its rows before RowOf
                    // searches it.
                    Application.DoEvents();
                    choices.Items[RowOf(choices, "Carla Dias")].Selected = true;
                });
                Assert.True(RelDrugstoreEmployee.HaveRelation(drugstoreId, employeeId));
                ListView list = (ListView)Named(pharmacists, "dlvTable");
                Assert.Equal("123.456.789-09", list.Items[0].SubItems["CPF"].Text);

                // A pharmacist linked to a drugstore is not removed from the pharmacists.
                EmployeeSectionControl others = new EmployeeSectionControl();
                // A second employees section is hosted while the link still exists; Remove answers
                // Yes, yet the employee must stay.
                using (Host(others))
                {
                    Select(Table(others), 0);
                    Remove(others);
                    Assert.Single(Employee.SelectAll());
                }

                list.Items[0].Selected = true;
                // This removal opens a box, answered Yes; afterwards the link is gone and the
                // sub-table is empty.
                WithModal(() => Call(pharmacists, "btRemove_Click", pharmacists, EventArgs.Empty), DialogResult.Yes);
                Assert.False(RelDrugstoreEmployee.HaveRelation(drugstoreId, employeeId));
                Assert.Empty(list.Items);
            }
        }
    }
}
