/*
 * Tests the medicine and chemistry sections on a database built from the shipped schema. The
 * constructor runs before each test and stores a manufacturer named Lab and a chemistry Diazepam
 * with DCB code 02345 and list 4. The medicine tests resolve their manufacturer and ingredient
 * boxes to these two records by name. Each test hosts a section, fills and confirms its inputs
 * through SectionSupport, and checks the PRODUCT table with Count and the shown rows with Column.
 * The agency test first points the Datavisa setting at a local server.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using TalnoZa;
using TalnoZa.Data.TextBox;
using WinApp.Sections;
using WinApp.Sections.Inputs;
using Xunit;
using static Tests.Part006Sections.SectionSupport;

namespace Tests.Part006Sections
{
    /// <summary>The medicine and chemistry sections on a database from the shipped schema.</summary>
    public class MedicineAndChemistrySectionTests
    {
        private readonly Manufacture mobjLab;
        private readonly Product mobjChemistry;

        public MedicineAndChemistrySectionTests()
        {
            Tests.Part003.TalnoZaSupport.Register();
            Tests.Part004.TestDatabase.Create();
            mobjLab = new Manufacture();
            mobjChemistry = new Product();
            mobjLab.Name = "Lab";
            mobjLab.Insert();
            // This chemistry is the ingredient that the medicine inputs name as "Diazepam", and
            // its code 02345 is what the saved medicines must carry.
            mobjChemistry.Name = "Diazepam"; mobjChemistry.CodeDCB = "02345"; mobjChemistry.List = 4;
            mobjChemistry.ProductType = Product.PROD_CHEMISTRY; mobjChemistry.ManufactureID = mobjLab.Id;
            mobjChemistry.Insert();
        }

        /// <summary>
        /// The condition is spliced into the SQL text. PRODUCT_TYPE 0 selects medicines.
        /// </summary>
        private static long Count(string where)
        {
            return Convert.ToInt64(DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PRODUCT WHERE " + where));
        }

        [Fact]
        public void MedicinesAreAddedEditedListedAndDeleted()
        {
            ProductSectionControl section = new ProductSectionControl();
            using (Form form = Host(section))
            {
                ProductInputControl input = InsertInput<ProductInputControl>(section);
                Box<HyperTextBox>(input, "htbName").Text = "Valium 10mg";
                Box<HyperTextBox>(input, "htbRegisterMS").Text = "1234567890123";
                Box<HyperTextBox>(input, "htbManufacture").Text = "Lab";
                // The ingredient box is given the chemistry's name, and the saved row's CODE_DCB
                // of 02345 shows that the name was resolved to its code.
                Box<HyperTextBox>(input, "htbCodeDCB").Text = "Diazepam";
                Confirm(input);

                Assert.Null(Message(input));
                Assert.Equal(1, Count("PRODUCT_TYPE = 0 AND NAME = 'Valium 10mg' AND CODE_DCB = '02345' AND MANUFACTURE_ID = " + mobjLab.Id));
                Assert.Equal(new[] { "Valium 10mg" }, Column(section, "product_name"));

                // Edit: the selected row loads into the edit form.
                Select(section, 0);
                ProductInputControl edit = (ProductInputControl)section.EditControl;
                Assert.Equal("Valium 10mg", Box<HyperTextBox>(edit, "htbName").Text);
                Box<HyperTextBox>(edit, "htbName").Text = "Valium 5mg";
                Confirm(edit);
                Assert.Equal(1, Count("NAME = 'Valium 5mg'"));
                Assert.Equal(new[] { "Valium 5mg" }, Column(section, "product_name"));

                // Answering No leaves the medicine in place, and only the second removal, answered
                // Yes, deletes it.
                Remove(section, DialogResult.No);
                Assert.Equal(1, Count("PRODUCT_TYPE = 0"));
                Remove(section, DialogResult.Yes);
                Assert.Equal(0, Count("PRODUCT_TYPE = 0"));
                Assert.Empty(Table(section).Items);
            }
        }

        [Fact]
        public void AMedicineWithoutNameOrWithARepeatedRegistrationIsRefused()
        {
            ProductSectionControl section = new ProductSectionControl();
            using (Form form = Host(section))
            {
                ProductInputControl input = InsertInput<ProductInputControl>(section);
                Box<HyperTextBox>(input, "htbRegisterMS").Text = "1234567890123";
                Box<HyperTextBox>(input, "htbManufacture").Text = "Lab";
                Box<HyperTextBox>(input, "htbCodeDCB").Text = "Diazepam";
                Confirm(input);
                Assert.Equal("É necessário preencher o campo Nome.", Message(input));
                Assert.Equal(0, Count("PRODUCT_TYPE = 0"));

                // This confirm saves "Valium", giving the one medicine counted below.
                Box<HyperTextBox>(input, "htbName").Text = "Valium";
                Confirm(input);
                // The boxes are filled again so the next confirm carries the same MS registration
                // as the saved medicine.
                Box<HyperTextBox>(input, "htbName").Text = "Valium";
                Box<HyperTextBox>(input, "htbRegisterMS").Text = "1234567890123";
                Box<HyperTextBox>(input, "htbManufacture").Text = "Lab";
                Confirm(input);
                Assert.Equal("O Registro MS já está cadastrado. Clique em consultar para procurá-lo", Message(input));
                Assert.Equal(1, Count("PRODUCT_TYPE = 0"));
            }
        }

        [Fact]
        public void AMedicineIsFilledFromTheAgencysRegister()
        {
            // The register's product search at the agency stand-in of stubs/services.sh.
            Type settings = typeof(ProductSectionControl).Assembly.GetType("WinApp.Properties.Settings");
            object instance = settings.GetProperty("Default").GetValue(null, null);
            settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance,
                "http://127.0.0.1:" + Environment.GetEnvironmentVariable("PSICO_ANVISA_PORT") + "/datavisa/", new object[] { "WinApp_Anvisa_Datavisa" });
            ProductSectionControl section = new ProductSectionControl();
            using (Form form = Host(section))
            {
                ProductInputControl input = InsertInput<ProductInputControl>(section);
                System.Reflection.MethodInfo link = typeof(ProductInputControl).GetMethod("lnkGetMedicineInfo_LinkClicked_1",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // The link handler is invoked with null event arguments. The script types a
                // registration, searches, waits until OK becomes enabled, and clicks it, so
                // DlgMedicineData is the only form seen.
                var seen = Tests.Part006Start.ModalScript.Run(() => link.Invoke(input, new object[] { input, null }),
                    f =>
                    {
                        Tests.Part006Start.ModalScript.Find<MaskedTextBox>(f, "txtRegisterMs").Text = "1057304560027";
                        Tests.Part006Start.ModalScript.Find<Button>(f, "btSearch").PerformClick();
                    },
                    Tests.Part006Start.ModalScript.Until(f => Tests.Part006Start.ModalScript.Find<Button>(f, "btOk").Enabled),
                    f => Tests.Part006Start.ModalScript.Find<Button>(f, "btOk").PerformClick());
                Assert.IsType<WinApp.Anvisa.DlgMedicineData>(seen.Single());

                Assert.StartsWith("Diazepam Alfa", Box<HyperTextBox>(input, "htbName").Text);
                Assert.Equal("Laboratorio Alfa S.A.", Box<HyperTextBox>(input, "htbManufacture").Text);
                // The ingredient comes back as the name Diazepam, which resolves to the
                // constructor's chemistry when the input is saved.
                Assert.Equal("Diazepam", Box<HyperTextBox>(input, "htbCodeDCB").Text);
                Confirm(input);
                Assert.Null(Message(input));
                Assert.Equal(1, Count("PRODUCT_TYPE = 0 AND NAME STARTING WITH 'Diazepam Alfa' AND CODE_DCB = '02345'"));
            }
        }

        [Fact]
        public void MedicinesAreSearchedAndPaged()
        {
            // The constructor adds no medicines, so these 101 make up all of them. Entry 50 is
            // named "Rivotril 050", and registrations are zero-padded to 13 digits. At 100 rows
            // per page, 101 rows give two pages with 100 shown on the first.
            for (int i = 0; i < 101; i++)
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, PRODUCT_TYPE, MANUFACTURE_ID) VALUES (?, ?, 0, ?)",
                    (i == 50 ? "Rivotril " : "Generico ") + i.ToString("000"), i.ToString("0000000000000"), mobjLab.Id);
            ProductSectionControl section = new ProductSectionControl();
            using (Form form = Host(section))
            {
                Assert.Equal(2, Pages(section));
                Assert.Equal(100, Table(section).Items.Count);

                // The filter is lower case yet matches "Rivotril 050", so the search ignores case.
                // One result fits on a single page.
                Filter(section, "rivotril");
                Assert.Equal(1, Pages(section));
                Assert.Equal(new[] { "Rivotril 050" }, Column(section, "product_name"));
            }
        }

        [Fact]
        public void ChemistriesAreAddedEditedSearchedAndDeleted()
        {
            ChemistrySectionControl section = new ChemistrySectionControl();
            using (Form form = Host(section))
            {
                // The section starts with the constructor's chemistry.
                Assert.Equal(new[] { "Diazepam" }, Column(section, "product_name"));

                ChemistryInputControl input = InsertInput<ChemistryInputControl>(section);
                Box<HyperTextBox>(input, "htbCodeDCB").Text = "03456";
                Box<HyperTextBox>(input, "htbManufacture").Text = "Lab";
                Confirm(input);
                Assert.Equal("É necessário preencher o campo Nome.", Message(input));

                Box<HyperTextBox>(input, "htbName").Text = "Fenobarbital";
                // The list is entered as B1 and stored as 4, the same number the constructor gives
                // Diazepam.
                Box<HyperTextBox>(input, "htbList").Text = "B1";
                Confirm(input);
                Assert.Null(Message(input));
                Product saved = Product.SelectByCodeDCB("03456");
                Assert.Equal("Fenobarbital", saved.Name);
                Assert.Equal(4, saved.List);
                Assert.Equal(mobjLab.Id, saved.ManufactureID);
                // Two rows: the constructor's Diazepam and Fenobarbital.
                Assert.Equal(2, Table(section).Items.Count);

                // A DCB code names one chemistry only.
                Box<HyperTextBox>(input, "htbName").Text = "Outro";
                Box<HyperTextBox>(input, "htbCodeDCB").Text = "03456";
                Box<HyperTextBox>(input, "htbManufacture").Text = "Lab";
                Confirm(input);
                Assert.Equal("O Código DCB já está cadastrado para outro insumo.", Message(input));

                Filter(section, "feno");
                Assert.Equal(new[] { "Fenobarbital" }, Column(section, "product_name"));

                // After the filter, row 0 is the only row, Fenobarbital.
                Select(section, 0);
                ChemistryInputControl edit = (ChemistryInputControl)section.EditControl;
                Assert.Equal("03456", Box<HyperTextBox>(edit, "htbCodeDCB").Text);
                Box<HyperTextBox>(edit, "htbName").Text = "Fenobarbital sódico";
                Confirm(edit);
                Assert.Equal("Fenobarbital sódico", new Product(saved.Id).Name);

                // Removing the selected row, answered Yes, deletes the chemistry, so the lookup by
                // its code returns null.
                Remove(section, DialogResult.Yes);
                Assert.Null(Product.SelectByCodeDCB("03456"));
            }
        }
    }
}
