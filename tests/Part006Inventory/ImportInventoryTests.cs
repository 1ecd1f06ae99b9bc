/*
 * Checks that importing the agency inventory replaces an open local one. The test inserts an
 * unconfirmed inventory, sets the employee credentials and company CNPJ that the import sends, and
 * drives DlgImportInventory through ModalScript, which answers the single DlgConflict by typing
 * one quantity per supplier. It then reads the database: no open inventory, the confirmed one with
 * the agency's date, the per-lot and per-supplier quantities, and the stored messages by hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Tests.Part003;
using Tests.Part006Start;
using WinApp.Anvisa;
using WinApp.Singleton;
using Xunit;
using DataObject = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject;

namespace Tests.Part006Inventory
{
    /// <summary>
    /// The inventory kept at the agency (stand-in account farmacia@example.org: two
    /// medicines, and one lot of a chemical that the agency lists under two suppliers) replaces the
    /// local one on the start database, with what the program ships alone; the conflict is split
    /// through DlgConflict; the accepted receipt comes in.
    /// </summary>
    public class ImportInventoryTests
    {
        [Fact]
        public void ImportReplacesTheInventoryWithTheAgencyOne()
        {
            TalnoZaSupport.Register();
            StartDatabase.Create();
            using (AnvisaStandIn.Use())
            {
                Inventory local = new Inventory();
                local.InventoryDate = new DateTime(2023, 6, 1);
                // Confirmed = 0 leaves this inventory open, so the later HasOpenInventory check
                // only passes if the import replaced it.
                local.Confirmed = 0;
                ((DataObject)local).Insert();
                CurrentDrugstore.Instance.EmployeeEmail = "farmacia@example.org";
                CurrentDrugstore.Instance.EmployeePassword = "senha123";
                CurrentDrugstore.Instance.CompanyCNPJ = "11.222.333/0001-81";

                string log;
                using (DlgImportInventory dlg = new DlgImportInventory())
                {
                    // Column 1 of each supplier row holds its CNPJ and column 2 takes the
                    // quantity: 500 for 33.444.555/0001-66 and 250 for any other. The per-supplier
                    // check further down reads the 500 back.
                    List<Form> seen = ModalScript.Run(() => dlg.ShowDialog(),
                        ModalScript.Until(f => f is DlgConflict),
                        f =>
                        {
                            DataGridView grid = ModalScript.Find<DataGridView>(f, "grdSuppliers");
                            foreach (DataGridViewRow row in grid.Rows)
                                row.Cells[2].Value = row.Cells[1].Value.ToString() == "33.444.555/0001-66" ? "500" : "250";
                            ModalScript.Find<Button>(f, "btnOk").PerformClick();
                        },
                        ModalScript.Until(f => false));
                    // The dialog's Response text becomes the message of every later assertion, so
                    // a failing check shows what the agency answered.
                    log = dlg.Response;
                    Assert.True(seen.Count(f => f is DlgConflict) == 1, log);
                }

                Assert.False(Inventory.HasOpenInventory(), log);
                Inventory imported = new Inventory(Inventory.SelectInventoryConfirmed());
                Assert.Equal(new DateTime(2024, 1, 31), imported.InventoryDate);
                // Lot L100 of the medicine with this MS registration must hold the agency's count,
                // 28.
                Assert.Equal(28m, new ManufactureGroup(ManufactureGroup.SelectByNumberAndProduct("L100", Product.SelectByRegisterMs("1.0573.0123.001-1").Id).Id).ProductLength);
                Product diazepam = Product.SelectByCodeDCB("03211");
                // Lot Q1 of the chemical with DCB code 03211 under the supplier that was given 500
                // keeps exactly that amount, which shows the split was stored per supplier.
                Assert.Equal(500m, ManufactureGroupChemistry.SelectFromNumberProductSupplier("Q1", diazepam.Id, Supplier.SelectByCnpj("33.444.555/0001-66")[0].Id).ProductLength);
                // Exactly one message with the first hash must have been stored, and none with the
                // second.
                Assert.Single(TopMessage.SelectByHash("CF441A612241EB6E312DFCC67591BF05"));
                Assert.Empty(TopMessage.SelectByHash("B5D537D80E951354781E0C5B8F5DFA24"));
            }
        }
    }
}
