using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Wizard;
using TalnoZa;
using WinApp;
using WinApp.Singleton;
using WinApp.Wizard.Startup;
using Xunit;

namespace Tests.Part006Start
{
    public class FirstRunWizardTests
    {
        /// <summary>
        /// Finds the named button anywhere in the wizard and clicks it.
        /// </summary>
        private static void Click(Form wizard, string button)
        {
            ModalScript.Find<Button>(wizard, button).PerformClick();
        }

        /// <summary>
        /// Gives an Until condition that holds once the wizard's current page is a TPage. The cast
        /// assumes the newest modal window is the wizard.
        /// </summary>
        private static Func<Form, bool> On<TPage>()
        {
            return f => ((DlgSimpleWizard)f).CurrentPage is TPage;
        }

        [Fact]
        public void WizardChecksTheAgencyAccountAndSavesTheCompanyAndPharmacist()
        {
            Tests.Part003.TalnoZaSupport.Register();
            StartDatabase.Create();
            // The library's Settings type is found by name in Sender's assembly. Its string
            // indexer is set on Default through reflection, using the port given in
            // PSICO_ANVISA_PORT.
            Type lib = typeof(Sender).Assembly.GetType("Caldazo.Psicotropicos.Lib.Properties.Settings");
            lib.GetProperty("Item", new[] { typeof(string) }).SetValue(lib.GetProperty("Default").GetValue(null, null),
                "http://127.0.0.1:" + Environment.GetEnvironmentVariable("PSICO_ANVISA_PORT") + "/webservice/sngpc.asmx", new object[] { "PsicoLib_br_gov_anvisa_sngpc_sngpc" });
            // This starts true so that the assertion below fails if the step that reads it never
            // runs.
            bool forwardWithEmptyField = true;
            DialogResult result = DialogResult.None;
            using (Tests.Part006Inventory.AnvisaStandIn.Use())
            {
                ModalScript.Run(() => result = new FirstTimeData().ShowWizard(),
                    ModalScript.Until(On<WelcomePage>()),
                    w => Click(w, "btForward"),
                    ModalScript.Until(On<LoginPage>()),
                    w =>
                    {
                        ModalScript.Find<HyperTextBox>(w, "htbCPF").Text = "12345678909";
                        ModalScript.Find<HyperTextBox>(w, "htbEmail").Text = "farmacia@example.org";
                        ModalScript.Find<HyperTextBox>(w, "htbPassword").Text = "senha123";
                        // This is read while the confirmation field is still empty, and forward is
                        // expected to be disabled at that point.
                        forwardWithEmptyField = ModalScript.Find<Button>(w, "btForward").Enabled;
                        ModalScript.Find<HyperTextBox>(w, "htbConfirmPassword").Text = "senha123";
                        ModalScript.Find<CheckBox>(w, "chkUseLogin").Checked = true;
                        Click(w, "btForward");
                    },
                    ModalScript.Until(On<EnterpriseSelectionPage>()),
                    w => Click(w, "btForward"),
                    ModalScript.Until(On<OperationModePage>()),
                    w => { ModalScript.Find<ComboBox>(w, "cmbOperationType").SelectedIndex = 1; Click(w, "btForward"); },
                    ModalScript.Until(On<DataConfirmationPage>()),
                    w => Click(w, "btFinish"));
            }

            Assert.False(forwardWithEmptyField);
            Assert.Equal(DialogResult.OK, result);
            Drugstore drugstore = Drugstore.SelectById(1)[0];
            Assert.Equal("Farmacia Central Ltda", drugstore.Name);
            Assert.Equal("11.222.333/0001-81", drugstore.CNPJ);
            // the responsible as the agency's company page lists it (stubs/anvisa_data.json)
            Employee pharmacist = Employee.SelectByCpf(CurrentDrugstore.Instance.EmployeeCPF)[0];
            Assert.Equal("Ana Souza", pharmacist.Name);
            Assert.Equal("12345", pharmacist.CRF);
            Assert.Equal("São Paulo", pharmacist.Region);
            // the program's drugstore (the process-wide CurrentDrugstore), as its Sender row was saved
            Sender sender = new Sender(1);
            Assert.True(sender.IsFormFilled);
            Assert.True(sender.IsLoginUsed);
            Assert.Equal("farmacia@example.org", sender.Email);
            Assert.Equal(1, sender.Type);

            // the main window then lists the sections of that role
            using (FrmMain main = new FrmMain())
            {
                // UpdateSections is private, so it is invoked through reflection.
                typeof(FrmMain).GetMethod("UpdateSections", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
                ListSectionItemsControl list = ModalScript.Find<ListSectionItemsControl>(main, "lsiSections");
                // Role 1 has 13 sections. Counting back 13 from the end finds the first of them
                // even if items come before it.
                Assert.Equal("Movimentação", ((ListSectionItem)list.Items[list.Items.Count - 13]).Title);
                Assert.Equal("Relatórios", ((ListSectionItem)list.Items[list.Items.Count - 1]).Title);
            }
        }
    }
}
