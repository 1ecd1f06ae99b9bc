using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Tests.Part006Inventory;
using Tests.Part006Start;
using WinApp.Anvisa;
using WinApp.Sections;
using WinApp.Singleton;
using Xunit;
using static Tests.Part006Sections.SectionSupport;

namespace Tests.Part006Sections
{
    /// <summary>The current stock of medicines and of chemicals, and the export of the current inventory.</summary>
    public class StoreSectionTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Tests.Part004.Movements mobjData;

        public StoreSectionTests()
        {
            Tests.Part003.TalnoZaSupport.Register();
            Tests.Part004.TestDatabase.Create();
            mobjData = new Tests.Part004.Movements();
        }

        [Fact]
        public void TheCurrentStockListsTheLotsFiltersAndExportsTheInventory()
        {
            mobjData.MedicineLot.ProductLength = 6;
            mobjData.MedicineLot.Update();
            Product other = new Product();
            other.Name = "Clonazepam"; other.RegisterMS = "9876543210987"; other.CodeDCB = "02111"; other.List = 3;
            other.ProductType = Product.PROD_MEDICINE; other.ManufactureID = mobjData.Medicine.ManufactureID;
            other.Insert();
            ManufactureGroup lot = new ManufactureGroup();
            lot.Number = "C01"; lot.ProductId = other.Id; lot.ProductLength = 4;
            lot.Insert();
            CurrentDrugstore.Instance.IsFormFilled = true;

            StoreMedicineSectionControl medicines = new StoreMedicineSectionControl();
            using (Form form = Host(medicines))
            {
                Assert.Equal(new[] { "Clonazepam", "Diazepam" }, Column(medicines, "product_name"));
                Assert.Equal(new[] { 4m, 6m }, Column(medicines, "prod_length").Select(decimal.Parse).ToArray());

                Filter(medicines, "Diaz");
                Assert.Equal(new[] { "Diazepam" }, Column(medicines, "product_name"));

                MethodInfo export = typeof(StoreMedicineSectionControl).GetMethod("mbtExportInventory_OnClick", Any);
                var seen = ModalScript.Run(() => export.Invoke(medicines, new object[] { medicines, EventArgs.Empty }),
                    f => f.DialogResult = DialogResult.Yes,
                    // The dialog sends on its own; it is closed once its close button comes back.
                    ModalScript.Until(f => f is DlgExportInventory && ModalScript.Find<Button>(f, "btClose").Enabled));
                Assert.True(seen.OfType<DlgExportInventory>().Single().SendCurrentInventory);
            }

            StoreChemistrySectionControl chemicals = new StoreChemistrySectionControl();
            using (Form form = Host(chemicals))
            {
                Assert.Equal(new[] { "Fenobarbital" }, Column(chemicals, "product_name"));
                Assert.Equal(new[] { "03456" }, Column(chemicals, "CODE_DCB"));
            }

            // The export to the agency stand-in: medicines and a chemical (DCB, supplier) it knows.
            using (AnvisaStandIn.Use())
            {
                CurrentDrugstore.Instance.EmployeeEmail = "farmacia@example.org";
                CurrentDrugstore.Instance.EmployeePassword = "senha123";
                CurrentDrugstore.Instance.CompanyCNPJ = "11.222.333/0001-81";
                mobjData.Medicine.RegisterMS = "1.0573.0456.002-7"; mobjData.Medicine.Update();
                other.RegisterMS = "1.0573.0123.001-1"; other.Update();
                mobjData.Chemical.CodeDCB = "03211"; mobjData.Chemical.Update();
                mobjData.Supplier.CNPJ = "33.444.555/0001-66"; mobjData.Supplier.Update();
                mobjData.ChemicalLot.ProductLength = 12.5m; mobjData.ChemicalLot.Update();
                Assert.EndsWith("Inventário enviado para a ANVISA.", Export());
                WebAnvisa agency = new WebAnvisa();
                agency.DoLogin("farmacia@example.org", "senha123", "11.222.333/0001-81");
                ChemistryInfo held = ((ChemistryInfo[])typeof(WebAnvisa).GetMethod("RecoverInputChemistries", Any).Invoke(agency, null)).Single();
                Assert.Equal(new object[] { "03211", "Q01", 12.5m }, new object[] { held.Dcb, held.ManufactureGroup, held.Length });

                // A chemical lot without a number, which the agency refuses: the export says so.
                mobjData.ChemicalLot.Number = ""; mobjData.ChemicalLot.Update();
                Assert.EndsWith("O inventário não foi enviado: Erro ao tentar inserir insumo.", Export());

                // A register MS that is not the agency's (not starting with 1) stops the export once the
                // medicines are checked: the agency is not reached after that.
                mobjData.ChemicalLot.Number = "Q01"; mobjData.ChemicalLot.Update();
                other.RegisterMS = "9876543210987"; other.Update();
                Assert.EndsWith("O inventário não foi enviado: Foram encontradas inconsistências no seu inventário.\r\n" +
                    "Resolva as inconsistências e tente enviar o inventário novamente.", Export("Processo de verificação de medicamentos concluída."));
            }
        }

        /// <summary>
        /// Sends the current stock through the export dialog; returns its log once the dialog may be closed.
        /// From the trace <paramref name="cutAt"/> on, or after 30 s, the agency's address is taken away: a send
        /// that would go on ends with a lost connection, with the dialog open (a send that loops for long
        /// leaves so many request timers behind that the test run does not end).
        /// </summary>
        private static string Export(string cutAt = null)
        {
            object agency = WinApp.Properties.Settings.Default["WinApp_Anvisa_Sngpc"];
            Action cut = () => WinApp.Properties.Settings.Default["WinApp_Anvisa_Sngpc"] = "http://127.0.0.1:9/";
            DateTime limit = DateTime.Now.AddSeconds(30);
            using (DlgExportInventory dlg = new DlgExportInventory())
            {
                dlg.SendCurrentInventory = true;
                Field<WebAnvisa>(dlg, typeof(DlgExportInventory), "webAnvisa").OnTrace += t => { if (t == cutAt) cut(); };
                ModalScript.Run(() => dlg.ShowDialog(), ModalScript.Until(f =>
                {
                    if (DateTime.Now > limit)
                        cut();
                    return ModalScript.Find<Button>(f, "btClose").Enabled;
                }));
                WinApp.Properties.Settings.Default["WinApp_Anvisa_Sngpc"] = agency;
                return ModalScript.Find<TextBox>(dlg, "txtResponse").Text.TrimEnd();
            }
        }
    }
}
