/*
 * Generates each report dialog's HTML and checks its content, under pt-BR so that dates come out
 * as dd/MM/yyyy; the previous culture is restored in finally. Generate shows a dialog modally,
 * lets the caller set options, posts a click on the generate button, and then waits until the
 * dialog's non-public mstrHtml is filled, closing any other form that appears. Month and Type set
 * the month controls and type into an autocomplete box through WndProc. The cover report runs
 * last, after an employee is linked to the drugstore.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Reports;
using Tests.Part003;
using Tests.Part004;
using Tests.Part006Start;
using WinApp.Sections.Reports;
using Xunit;

namespace Tests.Part006Inventory
{
    /// <summary>
    /// Each report dialog (cover, losses of medicines and of chemicals, stock, historic)
    /// fills its template as HTML from the movements stored (tests/Part004/Movements: a purchase,
    /// a sale, a transfer and losses in March 2024); the cover names the drugstore and the
    /// pharmacist typed in its Farmacêutico box.
    /// </summary>
    public class ReportDialogTests
    {
        private static string Generate(DlgReportBase dlg, Action<Form> options)
        {
            string html = null;
            using (dlg)
            {
                ModalScript.Run(() => dlg.ShowDialog(),
                    f =>
                    {
                        options(f);
                        // The click is posted with BeginInvoke so it runs only after the options
                        // step returns, inside the dialog's own message loop.
                        f.BeginInvoke((MethodInvoker)(() => ModalScript.Find<Button>(f, "btGenerateReport").PerformClick()));
                    },
                    // closes the notice that no pharmacist was chosen for the header, if shown
                    ModalScript.Until(f =>
                    {
                        // Reaching the report dialog ends the wait once mstrHtml is not null. Any
                        // other form is closed and the wait goes on.
                        if (f is DlgReportBase)
                            return (html = (string)typeof(DlgReportBase).GetField("mstrHtml", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)) != null;
                        f.Close();
                        return false;
                    }));
            }
            Assert.NotNull(html);
            // No "<$" may remain in the output, which is the test's check that every template
            // field was replaced.
            Assert.DoesNotContain("<$", html);
            return html;
        }

        private static void Month(Form f, string combo, string year)
        {
            // Index 2 is March, as the cover's period 01/03/2024 a 31/03/2024 confirms. The combo
            // and year arguments are control names, not values.
            ModalScript.Find<ComboBox>(f, combo).SelectedIndex = 2;
            ModalScript.Find<NumericUpDown>(f, year).Value = 2024;
        }

        /// <summary>Sends the box the keys a user presses: the letters of the text, then Down for the first entry offered.</summary>
        private static void Type(Control box, string text)
        {
            // WndProc is invoked directly with built messages. Each character is sent as a KeyDown
            // of A followed by that character's message, and a final Down key is sent at the end.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            box.Focus();
            foreach (char ch in text)
            {
                wndProc.Invoke(box, new object[] { TalnoZaSupport.KeyDown(box, Keys.A) });
                wndProc.Invoke(box, new object[] { TalnoZaSupport.Char(box, ch) });
            }
            wndProc.Invoke(box, new object[] { TalnoZaSupport.KeyDown(box, Keys.Down) });
        }

        [Fact]
        public void EachReportIsFilledFromTheStoredMovements()
        {
            TalnoZaSupport.Register();
            TestDatabase.Create();
            Movements data = new Movements();
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                // ReportTransformer is a single shared instance, so its parameters are cleared
                // before the first report is built.
                ReportTransformer.Instance.ReportParameters.Clear();
                // L01's stock is set to 6 before the stock report reads it.
                data.MedicineLot.ProductLength = 6;
                data.MedicineLot.Update();

                string store = Generate(new DlgStoreReport(), f => { });
                Assert.Contains("<td>Diazepam</td><td>Lab</td><td>L01</td>", store);

                string lostMedicine = Generate(new DlgLostReport(), f => Month(f, "cmbMonth", "numYear"));
                Assert.Contains("Avaria", lostMedicine);
                Assert.Contains("L01", lostMedicine);

                string lostChemistry = Generate(new DlgLostReport(), f =>
                {
                    Month(f, "cmbMonth", "numYear");
                    ModalScript.Find<RadioButton>(f, "radChemistry").Checked = true;
                });
                Assert.Contains("Q01", lostChemistry);

                string historic = Generate(new DlgHistoricReport(data.Medicine.Id, data.Medicine.Name), f => { });
                Assert.Contains("COMPRA", historic);
                Assert.Contains("PERDA", historic);

                // The pharmacist of the drugstore, chosen on the cover by typing the name.
                Employee pharmacist = new Employee();
                pharmacist.Name = "Maria Souza"; pharmacist.CPF = "123.456.789-09"; pharmacist.CRF = "12345"; pharmacist.Region = "SP";
                pharmacist.Insert();
                RelDrugstoreEmployee link = new RelDrugstoreEmployee();
                link.DrugstoreCompanyId = data.Drugstore.Id; link.EmployeeId = pharmacist.Id;
                link.Insert();
                string cover = Generate(new DlgCoverReport(), f =>
                {
                    ModalScript.Find<RadioButton>(f, "radMonth").Checked = true;
                    Month(f, "cmbMonth", "numMonthsYear");
                    Type(ModalScript.Find<Control>(f, "htbEmployee"), "Maria");
                });
                Assert.Contains("01/03/2024 a 31/03/2024", cover);
                Assert.Contains("Razão social: FARMÁCIA CENTRAL CNPJ: 11.111.111/0001-11", cover);
                Assert.Contains("Endereço: RUA A SANTOS", cover);
                Assert.Contains("Licença: L1", cover);
                Assert.Contains("Farmacêutico: MARIA SOUZA CRF: 12345", cover);
            }
            finally
            {
                // The thread culture is restored even when an assertion fails.
                Thread.CurrentThread.CurrentCulture = old;
            }
        }
    }
}
