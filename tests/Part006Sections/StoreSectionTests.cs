using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Tests.Part006Start;
using WinApp.Anvisa;
using WinApp.Sections;
using WinApp.Singleton;
using Xunit;
using static Tests.Part006Sections.SectionSupport;

namespace Tests.Part006Sections
{
    /// <summary>Job 3: the current stock of medicines and of chemicals, and the export of the current inventory.</summary>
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
        }
    }
}
