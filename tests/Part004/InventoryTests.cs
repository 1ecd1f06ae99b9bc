/*
 * Builds a fresh database and the shared Movements data, then takes an inventory from open to
 * confirmed. It then reads one lot's stock, split into purchase, sale and inventory totals. The
 * inventory is dated fourteen days before the movements, so all of them fall after it.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Xunit;

namespace Tests.Part004
{
    /// <summary>Open and confirm an inventory, its date, and a lot's stock after movements.</summary>
    public class InventoryTests
    {
        public InventoryTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void OpenConfirmAndLotStock()
        {
            Movements data = new Movements();
            DateTime inventoryDate = Movements.Day.AddDays(-14);
            Assert.False(Inventory.HasOpenInventory());
            // With no inventory stored yet, the current date is DateTime.MinValue rather than
            // null.
            Assert.Equal(DateTime.MinValue, Inventory.GetCurrentInventoryDate());

            Inventory inventory = new Inventory();
            inventory.InventoryDate = inventoryDate;
            // Inserted with Confirmed = 0, the row reads back as the open inventory until Confirm
            // runs.
            inventory.Confirmed = 0;
            Inventory.Insert(inventory);
            Assert.True(Inventory.HasOpenInventory());
            Assert.Equal(inventory.Id, Inventory.SelectInventoryOpened());
            RelInventoryManufactureGroup item = new RelInventoryManufactureGroup();
            item.InventoryId = inventory.Id; item.ManufactureGroupId = data.MedicineLot.Id; item.SupplierID = 0;
            item.ProductLength = 5; item.MeasureType = 0;
            RelInventoryManufactureGroup.Insert(item);

            inventory.Confirm(inventoryDate);
            Assert.False(Inventory.HasOpenInventory());
            Assert.Equal(inventoryDate, Inventory.GetCurrentInventoryDate());
            Assert.False(Inventory.CanUpdateStore(inventoryDate));
            // Store updates are refused on the confirmed inventory's own date but allowed on the
            // later movement day.
            Assert.True(Inventory.CanUpdateStore(Movements.Day));

            // 5 counted, 10 bought and 2 sold after the inventory date.
            DataObjectRow stock = RelPurchaseManufactureGroup.SelectLengthDate(data.MedicineLot.Id, Movements.Day);
            Assert.Equal(10m, Convert.ToDecimal(stock["purchase_prod_length"]));
            // Only the sale of 2 counts here. The transfer and the loss of one unit each appear in
            // none of these three columns.
            Assert.Equal(2m, Convert.ToDecimal(stock["sell_prod_length"]));
            Assert.Equal(5m, Convert.ToDecimal(stock["inventory_prod_length"]));
        }
    }
}
