/*
 * Drives the inventory section the way its controls do. Non-public members are reached by
 * reflection. Insert selects a tab and returns its input control, and Enter fills boxes by name
 * and calls the input's confirm handler. Line inserts a row directly into the database. The test
 * hosts the section in a form, uses ModalScript to edit and remove rows while the form is shown,
 * confirms the inventory, reopens it by resetting Confirmed, and edits again. Exceptions thrown
 * inside modal steps are collected in one variable and asserted after each run.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Tests.Part003;
using Tests.Part004;
using Tests.Part006Start;
using WinApp.Sections;
using WinApp.Sections.Inputs;
using Xunit;

namespace Tests.Part006Inventory
{
    /// <summary>
    /// The open initial inventory in its section (lines of a medicine lot and a chemical
    /// lot added through the section's input controls, the medicine line edited, a third line
    /// removed), confirmed: each lot's stock is its counted quantity plus the movements
    /// after the inventory date (tests/Part004/Movements: medicine +10 -2 -1 -1, chemical
    /// +100.5 -1.5 -2 -0.5), and the inventory date is the current one; then reopened as
    /// FrmMain's menu does.
    /// </summary>
    public class InventorySectionTests
    {
        /// <summary>
        /// Writes the inventory row straight to the database without going through the section, so
        /// the section opens with a line already present that can then be removed.
        /// </summary>
        private static RelInventoryManufactureGroup Line(Inventory inventory, long lotId, decimal length, int measureType)
        {
            RelInventoryManufactureGroup line = new RelInventoryManufactureGroup();
            line.InventoryId = inventory.Id; line.ManufactureGroupId = lotId; line.ProductLength = length; line.MeasureType = measureType;
            line.Insert();
            return line;
        }

        /// <summary>The section's insert input of the given tab (0 medicine, 1 chemical), as its tab button selects it.</summary>
        private static InputControl Insert(InventorySectionControl section, int tab)
        {
            // Setting the non-public TabSelected has the same effect as the tab button. The input
            // container's first child must then hold exactly one InputControl, and Single throws
            // if there are none or several.
            typeof(TableSectionControl).GetProperty("TabSelected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(section, tab, null);
            Control container = (Control)typeof(TableSectionControl).GetField("mobjInputContainer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(section);
            return container.Controls[0].Controls.OfType<InputControl>().Single();
        }

        /// <summary>Types each box's text, in order, in the input, and confirms it.</summary>
        private static void Enter(InputControl input, params string[] namesAndTexts)
        {
            // The arguments alternate between control name and text, so they must come in pairs.
            // Find searches child controls recursively, and Single requires exactly one control
            // with each name.
            for (int i = 0; i < namesAndTexts.Length; i += 2)
                input.Controls.Find(namesAndTexts[i], true).Single().Text = namesAndTexts[i + 1];
            // OnConfirmClicked returns whether the input was accepted. On refusal, the text of the
            // input's message control becomes the assertion's message.
            bool confirmed = (bool)input.GetType().GetMethod("OnConfirmClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(input, null);
            Assert.True(confirmed, input.Controls.Find("msgCtrl", true).OfType<TalnoZa.Messages.MessageControl>().Single().Message);
        }

        [Fact]
        public void ConfirmedInventorySetsTheStockAndReopens()
        {
            TalnoZaSupport.Register();
            TestDatabase.Create();
            Movements data = new Movements();
            Inventory inventory = new Inventory();
            inventory.InventoryDate = new DateTime(2024, 3, 1); inventory.Confirmed = 0;
            inventory.Insert();
            ManufactureGroup extraLot = new ManufactureGroup();
            extraLot.Number = "L02"; extraLot.ProductId = data.Medicine.Id; extraLot.ProductLength = 0;
            extraLot.Insert();
            // This third line (5 units on L02, measure type 0) is removed later, and its lot must
            // then end with a stock of 0.
            Line(inventory, extraLot.Id, 5, 0);

            using (Form host = new Form())
            using (InventorySectionControl section = new InventorySectionControl())
            {
                section.Dock = DockStyle.Fill;
                host.Controls.Add(section);
                ListView table = ModalScript.Find<ListView>(section, "dlvTable");
                // the medicine's ingredient (the chemical's DCB code) is picked, as no chemical has its code yet
                Enter(Insert(section, 0), "htbProduct", "Diazepam - Lab",
                    "htbCodeDCB", "Fenobarbital", "htbManufactureGroupNumber", "L01", "htbLength", "15");
                Enter(Insert(section, 1), "htbProduct", "Fenobarbital - 03456",
                    "htbSupplier", "Distribuidora - 22.222.222/0001-22", "htbMeasureType", "Miligrama", "htbManufactureGroup", "Q01", "htbLength", "50");
                // Three rows: the two lines entered through the inputs plus the one inserted
                // directly.
                Assert.Equal(3, table.Items.Count);
                // Exceptions from the modal steps are stored here rather than thrown. The Until
                // conditions also stop on a failure, so the run ends instead of waiting forever,
                // and Assert.Null reports the error afterwards.
                Exception failure = null;
                ModalScript.Run(() => host.ShowDialog(),
                    f =>
                    {
                        try
                        {
                            // SubItems[1] is the lot-number column.
                            table.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "L01").Selected = true;
                            Enter(section.EditControl, "htbLength", "20");
                            table.Items.Cast<ListViewItem>().Single(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text == "L02")).Selected = true;
                            ToolStripItem remove = section.tlbToolbar.Items["tlbtRemove"];
                            // Remove is clicked through BeginInvoke, so its confirmation question
                            // opens only after this step returns, where the next Until step can
                            // see it.
                            f.BeginInvoke((MethodInvoker)(() => remove.PerformClick()));
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                        }
                    },
                    // the question "remove the lot?": answered yes
                    ModalScript.Until(f => f != host || failure != null),
                    f => { if (f != host) f.DialogResult = DialogResult.Yes; },
                    ModalScript.Until(f => f == host && table.Items.Count == 2 || failure != null));
                Assert.Null(failure);
                // Only the L01 and chemical lines remain stored.
                Assert.Equal(2, RelInventoryManufactureGroup.SelectInventory(inventory.Id).Count);

                // Each lot's stock becomes its counted quantity plus later movements. For example,
                // L01 was edited to 20, so 20 + 10 - 2 - 1 - 1 = 26; the chemical gives 50 + 100.5
                // - 1.5 - 2 - 0.5 = 146.5; and L02, whose line was removed, stays at 0.
                section.ConfirmInventory();
                Assert.False(Inventory.HasOpenInventory());
                Assert.Equal(new DateTime(2024, 3, 1), Inventory.GetCurrentInventoryDate());
                Assert.Equal(26m, new ManufactureGroup(data.MedicineLot.Id).ProductLength);
                Assert.Equal(146.5m, new ManufactureGroup(data.ChemicalLot.Id).ProductLength);
                Assert.Equal(0m, new ManufactureGroup(extraLot.Id).ProductLength);
                // Once confirmed, no inventory is open, so the table shows no rows.
                Assert.Equal(0, table.Items.Count);

                Inventory confirmed = new Inventory(Inventory.SelectInventoryConfirmed());
                // With Confirmed back at 0 and the table refreshed, the same inventory is open
                // again and its two lines reappear.
                confirmed.Confirmed = 0;
                confirmed.Update();
                section.RefreshTable();
                Assert.True(Inventory.HasOpenInventory());
                Assert.Equal(2, table.Items.Count);

                // an edit of the chemical's line stores its new measure, which the agency is sent
                ManufactureGroupChemistry millilitres = new ManufactureGroupChemistry();
                // Q02 is a second chemical lot for the same supplier, with MeasureType 2, for the
                // edit to switch to.
                millilitres.Number = "Q02"; millilitres.ProductId = data.Chemical.Id; millilitres.MeasureType = 2; millilitres.SupplierID = data.Supplier.Id;
                millilitres.Insert();
                ModalScript.Run(() => host.ShowDialog(), f =>
                {
                    try
                    {
                        table.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Q01").Selected = true;
                        Enter(section.EditControl, "htbMeasureType", "Mililitro", "htbManufactureGroup", "Q02");
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                });
                Assert.Null(failure);
                // The line that is not the medicine lot's is the chemical one, and its stored
                // MeasureType must now be 2.
                Assert.Equal(2, RelInventoryManufactureGroup.SelectInventory(confirmed.Id).Single(l => l.ManufactureGroupId != data.MedicineLot.Id).MeasureType);
            }
        }
    }
}
