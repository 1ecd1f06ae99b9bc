using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Reports;
using Tests.Part003;
using Tests.Part004;
using Tests.Part006Start;
using WinApp.Sections.Reports;
using Xunit;

namespace Tests.Part006Inventory
{
    /// <summary>
    /// Job 3: each report dialog (cover, losses of medicines and of chemicals, stock, historic)
    /// fills its template as HTML from the movements stored (tests/Part004/Movements: a purchase,
    /// a sale, a transfer and losses in March 2024).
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
                        f.BeginInvoke((MethodInvoker)(() => ModalScript.Find<Button>(f, "btGenerateReport").PerformClick()));
                    },
                    // the notice that no pharmacist was chosen for the header
                    ModalScript.Until(f => !(f is DlgReportBase)),
                    f => f.Close(),
                    ModalScript.Until(f => f is DlgReportBase),
                    f => html = (string)typeof(DlgReportBase).GetField("mstrHtml", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            }
            Assert.NotNull(html);
            Assert.DoesNotContain("<$", html);
            return html;
        }

        private static void Month(Form f, string combo, string year)
        {
            ModalScript.Find<ComboBox>(f, combo).SelectedIndex = 2;
            ModalScript.Find<NumericUpDown>(f, year).Value = 2024;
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
                ReportTransformer.Instance.ReportParameters.Clear();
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

                string cover = Generate(new DlgCoverReport(), f =>
                {
                    ModalScript.Find<RadioButton>(f, "radMonth").Checked = true;
                    Month(f, "cmbMonth", "numMonthsYear");
                });
                Assert.Contains("01/03/2024 a 31/03/2024", cover);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }
    }
}
