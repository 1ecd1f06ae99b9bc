/*
 * Drives the WinApp movement sections for medicines and chemicals. The constructor inserts two
 * drugstores, a supplier, a medicine lot "L01" holding 10, a chemical lot "Q01" holding 0, a
 * customer, a doctor and ticket 900, then shows an empty host form. Each test docks a section on
 * that form and creates input controls that have it as their owner. It types into their private
 * boxes through reflection and invokes OnConfirmClicked. Then it checks the control's message, the
 * lot stock read back from the database, and the section's ListView rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;
using TalnoZa;
using Tests.Part003;
using Tests.Part004;
using WinApp.Sections;
using WinApp.Sections.Inputs;
using Xunit;

namespace Tests.Part006
{
    /// <summary>
    /// The movement sections of medicines and chemicals, on a fresh database from the shipped
    /// schema, behind the registration: each input control is filled as a user would and
    /// confirmed, with the section as its owner.
    /// </summary>
    public class MovimentationTests : IDisposable
    {
        /// <summary>
        /// A fixed past day keeps entered dates reproducible, and it is never refused as a future
        /// date.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 15);
        /// <summary>
        /// Every section and input control is added to this form so it has a window. Disposing the
        /// form disposes all of them.
        /// </summary>
        private readonly Form mobjForm = new Form();
        private readonly Drugstore mobjDrugstore;
        private readonly Drugstore mobjOtherDrugstore;
        private readonly Supplier mobjSupplier;
        private readonly Product mobjMedicine;
        private readonly Product mobjChemical;
        private readonly ManufactureGroup mobjLot;
        private readonly ManufactureGroupChemistry mobjChemicalLot;

        public MovimentationTests()
        {
            TalnoZaSupport.Register();
            TestDatabase.Create();
            mobjDrugstore = new Drugstore();
            mobjOtherDrugstore = new Drugstore();
            mobjSupplier = new Supplier();
            mobjMedicine = new Product();
            mobjChemical = new Product();
            mobjLot = new ManufactureGroup();
            mobjChemicalLot = new ManufactureGroupChemistry();
            Company(mobjDrugstore, "Farmácia Central", "11.111.111/0001-11");
            Company(mobjOtherDrugstore, "Farmácia Filial", "33.333.333/0001-33");
            mobjSupplier.Name = "Distribuidora"; mobjSupplier.CNPJ = "22.222.222/0001-22";
            mobjSupplier.Insert();
            // The first drugstore becomes CurrentDrugstore's company; ticket 900 below runs from
            // it to the other drugstore.
            WinApp.Singleton.CurrentDrugstore.Instance.CompanyID = mobjDrugstore.Id;
            Manufacture lab = new Manufacture();
            lab.Name = "Lab";
            lab.Insert();
            // The tests select this medicine by typing "Diazepam - Lab", its name and its lab's
            // name; the chemical is typed as its name and CodeDCB.
            mobjMedicine.Name = "Diazepam"; mobjMedicine.RegisterMS = "1234567890123"; mobjMedicine.CodeDCB = "02345"; mobjMedicine.List = 3;
            mobjMedicine.ProductType = Product.PROD_MEDICINE; mobjMedicine.ManufactureID = lab.Id;
            mobjMedicine.Insert();
            mobjChemical.Name = "Fenobarbital"; mobjChemical.RegisterMS = ""; mobjChemical.CodeDCB = "03456"; mobjChemical.List = 3;
            mobjChemical.ProductType = Product.PROD_CHEMISTRY; mobjChemical.ManufactureID = lab.Id;
            mobjChemical.Insert();
            // The medicine lot starts at 10, the base of every medicine stock check.
            mobjLot.Number = "L01"; mobjLot.ProductId = mobjMedicine.Id; mobjLot.ProductLength = 10;
            mobjLot.Insert();
            // The chemical lot starts at 0, so its stock counts only what the chemical test buys.
            mobjChemicalLot.Number = "Q01"; mobjChemicalLot.ProductId = mobjChemical.Id; mobjChemicalLot.ProductLength = 0;
            mobjChemicalLot.MeasureType = 1; mobjChemicalLot.SupplierID = mobjSupplier.Id;
            mobjChemicalLot.Insert();
            Customer customer = new Customer();
            // The tests select this customer as "João" and this doctor as "Silva - CRM 12345/SP",
            // which combines the doctor's name, council, register and state.
            customer.Name = "João"; customer.DocumentType = 1; customer.DocumentNumber = "1234567"; customer.Dispatcher = "SSP"; customer.DocumentState = "SP";
            customer.Insert();
            Doctor doctor = new Doctor();
            doctor.Name = "Silva"; doctor.ProfessionalRegister = 12345; doctor.ProfessionalConcil = "CRM"; doctor.ConcilState = "SP"; doctor.Register = "";
            doctor.Insert();
            TicketSale ticket = new TicketSale();
            // Ticket 900 is the one the transfer tests type into htbTicketSaleNumber.
            ticket.Number = 900; ticket.OperationType = 2; ticket.TicketDate = Day;
            ticket.OriginCompanyID = mobjDrugstore.Id; ticket.DestinyCompanyID = mobjOtherDrugstore.Id;
            ticket.Insert();
            // NotificationSender is a singleton that outlives each test instance. GetIdleProcesss
            // throws KeyNotFoundException only until "Validation" is registered, so registration
            // happens once per process.
            try { NotificationSender.Instance.GetIdleProcesss("Validation"); }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                NotificationSender.Instance.RegisterIdleProcess("Validation",
                    new WinApp.IdleProcesses.ValidationIdleProcess(WinApp.Singleton.CurrentDrugstore.Instance));
            }
            mobjForm.ClientSize = new System.Drawing.Size(700, 500);
            // Showing the form creates its window before any section is added.
            mobjForm.Show();
        }

        public void Dispose()
        {
            // The form owns every control the test added, so disposing it releases them all.
            mobjForm.Dispose();
        }

        private static void Company(Drugstore drugstore, string name, string cnpj)
        {
            // Sets the drugstore's fields before Insert, which fills in its Id.
            drugstore.Name = name; drugstore.CNPJ = cnpj; drugstore.Licence = "L1"; drugstore.Region = "SP";
            drugstore.Address = "Rua A"; drugstore.City = "Santos"; drugstore.Fone = "1"; drugstore.Fax = "2";
            drugstore.Insert();
        }

        #region helpers
        /// <summary>
        /// Walks from the runtime type up through its base types with DeclaredOnly, because a
        /// derived type's GetField does not return a base class's private fields. It throws
        /// MissingFieldException naming the runtime type when no level has the field.
        /// </summary>
        private static object Member(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        private static object Call(object target, string name, params object[] args)
        {
            // Walks up through the base types the same way for methods. A name overloaded within
            // one type makes GetMethod throw AmbiguousMatchException, and args must match the
            // method's parameters.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>Types each box's text, in order, as a user fills the form.</summary>
        private static void Fill(Control control, params string[] namesAndTexts)
        {
            // Reads names and texts as pairs and sets the boxes in the order given; an odd count
            // throws IndexOutOfRangeException on the last name. For example, Fill(sell,
            // "htbLength", "4") changes only that box.
            for (int i = 0; i < namesAndTexts.Length; i += 2)
                ((Control)Member(control, namesAndTexts[i])).Text = namesAndTexts[i + 1];
        }

        private static bool Confirm(InputControl control)
        {
            // OnConfirmClicked returns true when the movement was saved; on refusal the reason is
            // left in the control's message.
            return (bool)Call(control, "OnConfirmClicked");
        }

        private static string Message(InputControl control)
        {
            // Passed as the assertion message after Confirm, so a failed confirmation shows the
            // control's own reason.
            return ((TalnoZa.Messages.MessageControl)Member(control, "msgCtrl")).Message;
        }

        private T Input<T>(TableSectionControl section) where T : InputControl, new()
        {
            // The input control sits directly on the host form, not inside the section, and
            // reaches the section only through SectionOwner.
            T input = new T();
            input.SectionOwner = section;
            mobjForm.Controls.Add(input);
            return input;
        }

        private TableSectionControl Section(TableSectionControl section)
        {
            section.Dock = DockStyle.Fill;
            mobjForm.Controls.Add(section);
            // Processing messages once lets the docked section fill its table before the test
            // reads it.
            Application.DoEvents();
            return section;
        }

        private static ListView Table(TableSectionControl section)
        {
            return (ListView)Member(section, "dlvTable");
        }

        private static decimal Stock(long lotId)
        {
            // Reloads the lot from the database, so the value is what the confirmations saved, not
            // the fields of the objects built in the constructor. Chemical lot ids are read
            // through ManufactureGroup as well.
            return new ManufactureGroup(lotId).ProductLength;
        }

        private static string Date(DateTime date)
        {
            // Day, month and two-digit year, the form the date boxes are given in most tests.
            return date.ToString("dd/MM/yy");
        }

        /// <summary>Answers Yes to the next modal question box.</summary>
        private static void AnswerYes()
        {
            // A Windows Forms timer ticks on the UI thread, including inside a modal loop. Setting
            // DialogResult closes the modal form it finds, and the timer stops after the first
            // one.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.Modal)
                    {
                        timer.Stop();
                        form.DialogResult = DialogResult.Yes;
                    }
            };
            timer.Start();
        }
        #endregion

        private PurchaseMedicineInputControl Purchase(TableSectionControl section, string ticket, string length, DateTime date)
        {
            // Fills every box a medicine purchase needs and asserts that it is saved, showing the
            // control's message on failure.
            PurchaseMedicineInputControl purchase = Input<PurchaseMedicineInputControl>(section);
            Fill(purchase, "htbTicketSaleNumber", ticket, "htbTicketSaleDate", Date(date), "htbSupplier", "Distribuidora",
                "htbProduct", "Diazepam - Lab", "htbManufactureGroupNumber", "L01", "htbLength", length, "htbPurchaseDate", Date(date));
            Assert.True(Confirm(purchase), Message(purchase));
            return purchase;
        }

        [Fact]
        public void APurchaseOfAMedicineIsListedAndRaisesTheLotStock()
        {
            TableSectionControl section = Section(new MovimentationSectionControl());

            // The lot had 10, so buying 5 gives 15.
            Purchase(section, "555", "5", Day);

            Assert.Equal(15m, Stock(mobjLot.Id));
            ListView table = Table(section);
            ListViewItem row = Assert.Single(table.Items.Cast<ListViewItem>());
            Assert.Contains("L01", row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(item => item.Text));
            // The purchase also stores ticket 555 with the supplier as its origin company.
            Assert.Equal(mobjSupplier.Id, TicketSale.GetFromNumberOriginCompanyID(555, mobjSupplier.Id).OriginCompanyID);
        }

        [Fact]
        public void ASaleOfAMedicineWithItsPrescriptionLowersTheStockAndMoreThanTheLotIsRefused()
        {
            TableSectionControl section = Section(new MovimentationSectionControl());
            SellMedicineInputControl sell = Input<SellMedicineInputControl>(section);
            Fill(sell, "htbCustomer", "João", "htbDoctor", "Silva - CRM 12345/SP", "htbPrescriptionNumber", "A100",
                "htbPrescriptionDate", Date(Day), "htbPrescriptionType", "Notificação Azul", "htbUseType", "Humano",
                "htbProduct", "Diazepam - Lab", "htbManufactureGroupNumber", "L01", "htbLength", "11", "htbSellDate", Date(Day));

            // Selling 11 from a lot of 10 is refused, and the stock stays at 10.
            Assert.False(Confirm(sell));
            Assert.Equal("A quantidade disponível no lote é apenas 10", Message(sell));
            Assert.Equal(10m, Stock(mobjLot.Id));

            // Only the quantity changes; the other boxes keep their text, and 10 - 4 leaves 6.
            Fill(sell, "htbLength", "4");
            Assert.True(Confirm(sell), Message(sell));
            Assert.Equal(6m, Stock(mobjLot.Id));
            RelSellManufactureGroup rel = RelSellManufactureGroup.SelectAll()[0];
            Prescription prescription = new Prescription(rel.PrescriptionId);
            Assert.Equal("A100", prescription.Number);
            // The prescription typed as "Notificação Azul" is stored as type 2.
            Assert.Equal(2, prescription.PrescriptionType);
            // The sale's document is the number of its prescription.
            Assert.Equal("A100", Assert.Single(Table(section).Items.Cast<ListViewItem>()).SubItems["DOCUMENT_NUMBER"].Text);
        }

        [Fact]
        public void ATransferAndALossOfAMedicineLowerTheStock()
        {
            TableSectionControl section = Section(new MovimentationSectionControl());
            TransferMedicineInputControl transfer = Input<TransferMedicineInputControl>(section);
            Fill(transfer, "htbTicketSaleNumber", "900", "htbProduct", "Diazepam - Lab", "htbManufactureGroupNumber", "L01",
                "htbLength", "3", "htbTransferDate", Date(Day));
            Assert.True(Confirm(transfer), Message(transfer));
            // Transferring 3 leaves 10 - 3 = 7.
            Assert.Equal(7m, Stock(mobjLot.Id));

            LostMedicineInputControl lost = Input<LostMedicineInputControl>(section);
            Fill(lost, "htbProduct", "Diazepam - Lab", "htbManufactureGroupNumber", "L01", "htbMotive", "Avaria",
                "htbLength", "2", "htbLostDate", Date(Day));
            Assert.True(Confirm(lost), Message(lost));
            // Losing 2 leaves 7 - 2 = 5; the motive "Avaria" is stored as 2.
            Assert.Equal(5m, Stock(mobjLot.Id));
            Assert.Equal(2, RelLostManufactureGroup.SelectAll()[0].Motive);
            // The section lists one row per movement, so the transfer and the loss make two.
            Assert.Equal(2, Table(section).Items.Count);
        }

        [Fact]
        public void TheFourMovementsOfAChemical()
        {
            // The chemical section shows the chemistry movements; its lot starts at 0.
            TableSectionControl section = Section(new MovimentationChemistrySectionControl());
            PurchaseChemistryInputControl purchase = Input<PurchaseChemistryInputControl>(section);
            Fill(purchase, "htbTicketSaleNumber", "556", "htbTicketSaleDate", Date(Day), "htbSupplier", "Distribuidora",
                "htbProduct", "Fenobarbital - 03456", "htbManufactureGroupNumber", "Q01", "htbLength", "100",
                "htbPurchaseDate", Date(Day), "htbMeasureType", "Miligrama");
            Assert.True(Confirm(purchase), Message(purchase));
            // The purchase of 100 is the lot's whole stock.
            Assert.Equal(100m, Stock(mobjChemicalLot.Id));

            SellChemistryInputControl sell = Input<SellChemistryInputControl>(section);
            Fill(sell, "htbCustomer", "João", "htbDoctor", "Silva - CRM 12345/SP", "htbPrescriptionNumber", "B7",
                "htbPrescriptionDate", Date(Day), "htbPrescriptionType", "Receita Branca", "htbUseType", "Humano",
                "htbProduct", "Fenobarbital - 03456", "htbManufactureGroupNumber", "Q01", "htbLength", "10",
                "htbSellDate", Date(Day), "htbSubLength", "1,5", "htbSubMeasureType", "Cápsula");
            Assert.True(Confirm(sell), Message(sell));
            // The sale takes quantity times sub-quantity: 10 × 1,5 = 15, and 100 - 15 leaves 85.
            Assert.Equal(85m, Stock(mobjChemicalLot.Id));

            TransferChemistryInputControl transfer = Input<TransferChemistryInputControl>(section);
            Fill(transfer, "htbTicketSaleNumber", "900", "htbProduct", "Fenobarbital - 03456", "htbManufactureGroupNumber", "Q01",
                "htbLength", "5", "htbTransferDate", Date(Day));
            Assert.True(Confirm(transfer), Message(transfer));
            // 85 - 5 leaves 80.
            Assert.Equal(80m, Stock(mobjChemicalLot.Id));

            LostChemistryInputControl lost = Input<LostChemistryInputControl>(section);
            Fill(lost, "htbProduct", "Fenobarbital - 03456", "htbManufactureGroupNumber", "Q01", "htbMotive", "Vencimento",
                "htbLength", "2", "htbLostDate", Date(Day));
            Assert.True(Confirm(lost), Message(lost));
            // 80 - 2 leaves 78, and the four movements give four rows.
            Assert.Equal(78m, Stock(mobjChemicalLot.Id));
            Assert.Equal(4, Table(section).Items.Count);
            Assert.Equal(1, RelLostManufactureGroup.SelectAll()[0].MeasureType);

            // a chemical is weighed: a transfer and a loss of a fraction
            transfer = Input<TransferChemistryInputControl>(section);
            // The comma is the decimal separator the boxes expect. After transferring 2,5 and
            // losing 0,5, 78 - 3 leaves 75.
            Fill(transfer, "htbTicketSaleNumber", "900", "htbProduct", "Fenobarbital - 03456", "htbManufactureGroupNumber", "Q01",
                "htbLength", "2,5", "htbTransferDate", Date(Day));
            Assert.True(Confirm(transfer), Message(transfer));
            lost = Input<LostChemistryInputControl>(section);
            Fill(lost, "htbProduct", "Fenobarbital - 03456", "htbManufactureGroupNumber", "Q01", "htbMotive", "Vencimento",
                "htbLength", "0,5", "htbLostDate", Date(Day));
            Assert.True(Confirm(lost), Message(lost));
            Assert.Equal(75m, Stock(mobjChemicalLot.Id));
        }

        [Fact]
        public void MovementsAreFilteredByTextAndDatesAndADeletedOneGivesItsStockBack()
        {
            TableSectionControl section = Section(new MovimentationSectionControl());
            // Purchases of 5 and 3 on different days raise the lot to 10 + 5 + 3 = 18.
            Purchase(section, "555", "5", Day);
            Purchase(section, "556", "3", Day.AddDays(3));
            Assert.Equal(18m, Stock(mobjLot.Id));
            Control filter = (Control)Member(section, "mobjFilter");
            MotionHiddenContainer container = (MotionHiddenContainer)Member(section, "mhcFilter");
            bool opened = false;
            container.ExpansionTerminated += delegate { opened = true; };
            // The filter panel opens with an animation. The loop waits at most about 200 × 10 ms
            // for ExpansionTerminated and goes on either way.
            container.Expanded = true;
            for (int i = 0; i < 200 && !opened; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // The text filter "555" keeps only the first purchase, whose ticket number is in
            // sub-item 3.
            Fill(filter, "txtFilter", "555");
            section.RefreshTable();
            Assert.Equal("555", Assert.Single(Table(section).Items.Cast<ListViewItem>()).SubItems[3].Text);

            // With the text cleared and the start date set to the day after Day (four-digit year
            // here), only the later purchase, ticket 556, remains.
            Fill(filter, "txtFilter", "", "htbStartDate", Day.AddDays(1).ToString("dd/MM/yyyy"));
            section.RefreshTable();
            Assert.Equal("556", Assert.Single(Table(section).Items.Cast<ListViewItem>()).SubItems[3].Text);

            Table(section).Items[0].Selected = true;
            // Removal asks a modal question, so the Yes answer is armed before the click handler
            // runs; the handler gets a null sender.
            AnswerYes();
            Call(section, "tlbtRemove_Click", null, EventArgs.Empty);
            Assert.Empty(Table(section).Items);
            // Removing the purchase of 3 gives its stock back, 18 - 3 = 15, and one purchase
            // record is left.
            Assert.Equal(15m, Stock(mobjLot.Id));
            Assert.Single(RelPurchaseManufactureGroup.SelectAll());
        }

        [Fact]
        public void AMovementBeforeTheInventoryKeepsTheStockWithAWarningAndAFutureDateIsRefused()
        {
            Inventory inventory = new Inventory();
            inventory.InventoryDate = Day.AddDays(10);
            inventory.Confirmed = 0;
            Inventory.Insert(inventory);
            // A confirmed inventory ten days after Day makes movements dated Day earlier than it.
            inventory.Confirm(Day.AddDays(10));
            TableSectionControl section = Section(new MovimentationSectionControl());

            // The purchase dated before the inventory is saved, but the stock stays at 10 and its
            // row is shown in silver.
            PurchaseMedicineInputControl purchase = Purchase(section, "555", "5", Day);
            Assert.Equal(10m, Stock(mobjLot.Id));
            ListViewItem row = Assert.Single(Table(section).Items.Cast<ListViewItem>());
            Assert.Equal(System.Drawing.Color.Silver, row.BackColor);
            Fill(purchase, "htbPurchaseDate", Date(Day));
            // The warning appears when the date box's Leave handler runs.
            Call(purchase, "htbPurchaseDate_Leave", null, EventArgs.Empty);
            Assert.StartsWith("Atenção, lançamentos com datas retroativas ao inventário", Message(purchase));

            // A new ticket number and a purchase date five days after today make the future date
            // the only reason for refusal.
            Fill(purchase, "htbTicketSaleNumber", "557", "htbTicketSaleDate", Date(DateTime.Today), "htbSupplier", "Distribuidora",
                "htbProduct", "Diazepam - Lab", "htbManufactureGroupNumber", "L01", "htbLength", "5", "htbPurchaseDate", Date(DateTime.Today.AddDays(5)));
            Assert.False(Confirm(purchase));
            Assert.Equal("A data da movimentação não pode ser posterior à data de hoje.", Message(purchase));
            // The refused purchase changes neither the stock nor the number of purchase records.
            Assert.Equal(10m, Stock(mobjLot.Id));
            Assert.Single(RelPurchaseManufactureGroup.SelectAll());
        }

        [Fact]
        public void EditingASaleOnTheSameLotCountsItsOwnQuantityAsAvailable()
        {
            TableSectionControl section = Section(new MovimentationSectionControl());
            SellMedicineInputControl sell = Input<SellMedicineInputControl>(section);
            Fill(sell, "htbCustomer", "João", "htbDoctor", "Silva - CRM 12345/SP", "htbPrescriptionNumber", "A100",
                "htbPrescriptionDate", Date(Day), "htbPrescriptionType", "Notificação Azul", "htbUseType", "Humano",
                "htbProduct", "Diazepam - Lab", "htbManufactureGroupNumber", "L01", "htbLength", "4", "htbSellDate", Date(Day));
            // The sale of 4 leaves 6 in the lot.
            Assert.True(Confirm(sell), Message(sell));

            Table(section).Items[0].Selected = true;
            // Selecting the row loads the sale into the section's edit control, whose quantity box
            // shows 4.
            SellMedicineInputControl edit = (SellMedicineInputControl)Member(section, "mobjSellEditControl");
            Assert.Equal("4", ((Control)Member(edit, "htbLength")).Text);
            // Raising the sale to 10 is allowed because its own 4 count as available: 6 + 4 = 10.
            // The stock falls to 0, and the single sale record is updated rather than duplicated.
            Fill(edit, "htbLength", "10");
            Assert.True(Confirm(edit), Message(edit));
            Assert.Equal(0m, Stock(mobjLot.Id));
            Assert.Equal(10m, Assert.Single(RelSellManufactureGroup.SelectAll()).ProductLength);
        }
    }
}
