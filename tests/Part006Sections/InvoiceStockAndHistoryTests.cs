/*
 * Tests the invoice section, a product's lot list and the product history report on the test
 * database with its stored movements. The constructor runs before each test, because xUnit builds
 * a new instance per test, so every test starts from a fresh database. SectionSupport helpers host
 * the controls, fill and confirm inputs, and read columns and messages. Private handlers are
 * invoked through reflection with Any. Tickets counts invoice rows directly in SQL to check what
 * the inputs stored.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using TalnoZa.ListView;
using Tests.Part006Start;
using WinApp.Sections;
using WinApp.Sections.Inputs;
using WinApp.Sections.Reports;
using WinApp.Sections.SubSections;
using Xunit;
using static Tests.Part006Sections.SectionSupport;

namespace Tests.Part006Sections
{
    /// <summary>Invoices, the lots of a product with their stock, and a product's history.</summary>
    public class InvoiceStockAndHistoryTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Tests.Part004.Movements mobjData;

        public InvoiceStockAndHistoryTests()
        {
            Tests.Part003.TalnoZaSupport.Register();
            Tests.Part004.TestDatabase.Create();
            mobjData = new Tests.Part004.Movements();
        }

        /// <summary>
        /// The condition is spliced into the SQL text as given. The test passes "1 = 1" to count
        /// every invoice.
        /// </summary>
        private static long Tickets(string where)
        {
            return Convert.ToInt64(DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM TICKET_SALE WHERE " + where));
        }

        [Fact]
        public void InvoicesAreListedAddedEditedAndDeleted()
        {
            TicketSaleSectionControl section = new TicketSaleSectionControl();
            using (Form form = Host(section))
            {
                // The two invoices of the movements, with the type's name in place of its code.
                Assert.Equal(new[] { "123", "124" }, Column(section, "number").OrderBy(n => n).ToArray());
                Assert.Contains("Compra", Column(section, "operation_type"));

                TicketSaleInputControl input = InsertInput<TicketSaleInputControl>(section);
                Box<HyperTextBox>(input, "htbOrigin").Text = "22.222.222/0001-22 - Distribuidora";
                Box<HyperTextBox>(input, "htbDestiny").Text = "11.111.111/0001-11 - Farmácia Central";
                // The two-digit year is entered as dd/MM/yy, and the SQL check below expects it
                // stored as 2024-03-20.
                Box<HyperTextBox>(input, "htbDate").Text = "20/03/24";
                Box<HyperTextBox>(input, "htbType").Text = "Compra";
                // Confirming without a number is refused, and the invoice count stays at the two
                // from the movements.
                Confirm(input);
                Assert.Equal("É necessário preencher o campo Nº da Nota.", Message(input));
                Assert.Equal(2, Tickets("1 = 1"));
                Box<HyperTextBox>(input, "htbNumber").Text = "55A";
                Confirm(input);
                Assert.Equal("O Nº da Nota digitado não é valido.", Message(input));

                Box<HyperTextBox>(input, "htbNumber").Text = "555";
                Confirm(input);
                Assert.Null(Message(input));
                // Compra is stored as operation type 1 (Venda becomes 3 after the edit), and the
                // origin and destination texts resolve to the supplier and drugstore ids.
                Assert.Equal(1, Tickets("NUMBER = 555 AND OPERATION_TYPE = 1 AND TICKET_DATE = '2024-03-20' AND ORIGIN_COMPANY_ID = " +
                    mobjData.Supplier.Id + " AND DESTINY_COMPANY_ID = " + mobjData.Drugstore.Id));
                Assert.Equal(3, Table(section).Items.Count);

                // The row is looked up by its number, so the test does not depend on the order of
                // the rows.
                int row = Array.IndexOf(Column(section, "number"), "555");
                Select(section, row);
                TicketSaleInputControl edit = (TicketSaleInputControl)section.EditControl;
                Assert.Equal("20/03/24", Box<HyperTextBox>(edit, "htbDate").Text);
                Box<HyperTextBox>(edit, "htbNumber").Text = "556";
                Box<HyperTextBox>(edit, "htbType").Text = "Venda";
                Confirm(edit);
                Assert.Equal(1, Tickets("NUMBER = 556 AND OPERATION_TYPE = 3"));

                Select(section, Array.IndexOf(Column(section, "number"), "556"));
                // Answering Yes to the removal question deletes the invoice, leaving the original
                // two rows.
                Remove(section, DialogResult.Yes);
                Assert.Equal(0, Tickets("NUMBER = 556"));
                Assert.Equal(2, Table(section).Items.Count);
            }
        }

        [Fact]
        public void TheLotsOfAProductShowTheirStock()
        {
            mobjData.MedicineLot.ProductLength = 6;
            mobjData.MedicineLot.Update();
            ManufactureGroup empty = new ManufactureGroup();
            empty.Number = "L02"; empty.ProductId = mobjData.Medicine.Id; empty.ProductLength = 0;
            empty.Insert();

            ManufactureGroupSubTableControl lots = new ManufactureGroupSubTableControl();
            using (Form form = Host(lots))
            {
                DataTable products = Product.SelectToGridView(0, 100, "Diazepam", "0").Tables[0];
                // Setting Row loads the lots of the product in the first row of a Diazepam search.
                lots.Row = products.Rows[0];

                DataListView table = Field<DataListView>(lots, typeof(SubTableControl), "dlvTable");
                ListViewItem[] items = table.Items.Cast<ListViewItem>().ToArray();
                Assert.Equal(new[] { "L01", "L02" }, items.Select(i => i.SubItems["NUMBER"].Text).ToArray());
                // decimal.Parse uses the current culture, which must match the format of the cell
                // text.
                Assert.Equal(6m, decimal.Parse(items[0].SubItems["PROD_LENGTH"].Text));
                // A lot with no stock left is shown in red.
                Assert.Equal(System.Drawing.Color.Red, items[1].ForeColor);
            }
        }

        [Fact]
        public void AProductsHistoryOpensAsHtmlFilledWithItsMovements()
        {
            MedicineSubTableControl history = new MedicineSubTableControl();
            history.lngProductID = mobjData.Medicine.Id;
            history.strProductName = "Diazepam";
            ReportSectionControl reports = new ReportSectionControl();
            using (Form form = Host(history))
            using (Form section = Host(reports))
            {
                // Relatórios › Histórico offers the products the report reads: the medicines.
                ComboBox products = Box<ComboBox>(reports, "cmbProduct");
                // The drop-down handler is called directly to fill the combo. Its items must be
                // exactly the one medicine.
                typeof(ReportSectionControl).GetMethod("cmbProduct_DropDown", Any).Invoke(reports, new object[] { products, EventArgs.Empty });
                Assert.Equal(new[] { mobjData.Medicine.Id }, products.Items.Cast<Product>().Select(p => p.Id).ToArray());
                products.SelectedIndex = 0;
                MethodInfo generate = typeof(DlgHistoricReport).GetMethod("btGenerateReport_Click", Any);
                // Opened from the stock's history of the medicine, and from Relatórios.
                foreach (Action open in new Action[] {
                    () => typeof(SubTableControl).GetMethod("btPrint_Click", Any).Invoke(history, new object[] { history, EventArgs.Empty }),
                    () => typeof(ReportSectionControl).GetMethod("lnkHistoric_Click", Any).Invoke(reports, new object[] { reports, EventArgs.Empty }) })
                {
                    // For each way of opening, the step posts a call to the generate handler. The
                    // wait ends when a form other than the report dialog appears, so the dialog
                    // and one warning make the two forms seen.
                    var seen = ModalScript.Run(open,
                        f => f.BeginInvoke(new MethodInvoker(() => generate.Invoke(f, new object[] { f, EventArgs.Empty }))),
                        // Without a pharmacist the report still comes, then a warning about its header.
                        ModalScript.Until(f => !(f is DlgHistoricReport)));

                    DlgHistoricReport report = seen.OfType<DlgHistoricReport>().Single();
                    string html = (string)typeof(DlgReportBase).GetField("mstrHtml", Any).GetValue(report);
                    Assert.Contains("COMPRA", html);
                    Assert.Contains("PERDA", html);
                    // The text is compared in upper case, so the letter case used for the transfer
                    // in the report does not matter.
                    Assert.Contains("TRANSFER", html.ToUpperInvariant());
                    Assert.Equal(2, seen.Count);
                }
            }
        }
    }
}
