/*
 * Exercises the Item class against a shared database: categories and items, units and their
 * conversions, unit prices, stock resets, holds and damage, and discounts. Each test builds its
 * own records through the Data helpers or Item calls, finds their ids again by name in the
 * returned tables, and then checks the query columns by position. Because other tests write to the
 * same database, rows are picked by name or id rather than assuming a table holds only this test's
 * rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class ItemTests
    {
        /// <summary>
        /// A category is made under parent 0 and a child category under it. An item is created in
        /// the child, then re-coded and renamed, and every read-back query must show the updated
        /// values.
        /// </summary>
        [Fact]
        public void ItemsAndCategories()
        {
            Datasource ds = Db.Shared;
            Item item = new Item(ds);
            int vendor = Data.Vendor(ds, "Item Vendor");
            Assert.True(item.CategoryNew(0, "Drinks"));
            // Finds the id of the row whose column 1 holds "Drinks", since the category list keeps
            // the name there.
            int cat = Data.IdOf(item.CategoryLoad(0), 1, "Drinks");
            Assert.True(item.CategoryNew(cat, "Beverages"));
            Assert.Equal("Beverages", item.CategoryLoad(cat).Rows[0][1]);

            Assert.True(item.NewItem(vendor, "D1", "Cola", cat));
            // The item list keeps the item name in column 2, so that column is matched to find the
            // new item's id.
            int id = Data.IdOf(item.GetItems(vendor), 2, "Cola");
            Assert.True(item.UpdateItem(id, "D2", "Cola 1L", cat));
            Assert.Equal("Cola 1L", item.GetItemName(id));
            Assert.Equal("D2", item.GetItemCode(id));
            Assert.Equal("Cola 1L", item.GetItem(id).Rows[0][3]);
            Assert.Equal("Item Vendor", item.GetVendor(id).Rows[0][1]);
            Assert.Equal(1, item.GetItemListShort(id).Rows.Count);
            Assert.Contains(item.GetVendorItems().Rows.Cast<DataRow>(), r => Convert.ToInt32(r[0]) == id);
            Assert.Contains(item.GetItemList(false, 0).Rows.Cast<DataRow>(), r => Convert.ToInt32(r[0]) == id);
            Assert.Equal(id, Convert.ToInt32(item.GetItemListMain(cat).Rows[0][0]));

            // The unit has to exist before GetUnitId can return its id for SetPrice. The price 45
            // is then read back from column 3 of the category's active list.
            item.ItemUnit(id, "bottle");
            item.SetPrice(id, 30, item.GetUnitId("bottle", id), 45, 2, false);
            Assert.Equal(45.0, Convert.ToDouble(item.GetItemList(true, cat).Rows[0][3]));
            Assert.Equal("bottle", item.GetUnitName(Convert.ToInt32(item.GetItemList(id).Rows[0][2])));

            Assert.True(item.SetStatus(id, 0)); // inactive items leave the active lists
            // The three listings below are separate queries, so each one is checked after the
            // status change.
            Assert.Equal(0, item.GetItemListMain(cat).Rows.Count);
            Assert.Equal(0, item.GetItemList(id).Rows.Count);
            Assert.Equal(0, item.GetItemList(true, cat).Rows.Count);
        }

        /// <summary>
        /// The item starts with "box" as its first unit. Adding "pc" leaves box as the max unit,
        /// and the base unit falls back to the max unit until SetBaseUnit changes it.
        /// </summary>
        [Fact]
        public void UnitsAndConversions()
        {
            Datasource ds = Db.Shared;
            Item item = new Item(ds);
            int id = Data.Item(ds, 0, "Soap", "box", 0, 0);
            int box = item.GetUnitId("box", id);
            Assert.Equal(box, item.GetMaxUnitId(id)); // the first unit is the max unit
            Assert.True(item.ItemUnit(id, "pc"));
            int pc = item.UnitExist("pc", id);
            Assert.True(pc > 0);
            Assert.Equal(box, item.GetMaxUnitId(id));
            // UpdateUnitName returns the number of changed rows, which is 1 here.
            Assert.Equal(1, item.UpdateUnitName(pc, "piece"));
            Assert.Equal("piece", item.GetUnitName(pc));
            // With true the argument is a unit id. With false it is an item id, and the result is
            // "box", which is still the item's max unit at this point.
            Assert.Equal("piece", item.GetUnitName(pc, true));
            Assert.Equal("box", item.GetUnitName(id, false));
            // Unit names are in column 2 and come back in the order the units were added.
            Assert.Equal(new[] { "box", "piece" }, item.LoadUnits(id).Rows.Cast<DataRow>().Select(r => (string)r[2]));

            Assert.Equal(box, item.GetBaseUnitId(id)); // no base unit: the max unit
            Assert.True(item.SetBaseUnit(id, pc));
            Assert.Equal(pc, item.GetBaseUnitId(id));
            Assert.True(item.SetMaxUnit(id, pc));
            Assert.Equal(pc, item.GetMaxUnitId(id));

            Assert.Equal(0, item.IsConverted(id, box, pc));
            // The second call below, with last argument 1, replaces the 10 with 12 instead of
            // adding a row, as the single UnitConverter row shows.
            Assert.True(item.SetConversion(id, box, pc, 10, 0));
            Assert.Equal(1, item.IsConverted(id, box, pc));
            Assert.True(item.SetConversion(id, box, pc, 12, 1));
            Assert.Equal(1, item.UnitConverter(id).Rows.Count);
            Assert.Equal(12.0, Convert.ToDouble(item.GetConversions(id).Rows[0][1]));
            Assert.Equal(12.0, item.GetConversion(id, box, pc));
            // ConvertToItemGridQty takes its units in the opposite order to GetConversion, so (pc,
            // box) gives the stored box-to-pc value of 12.
            Assert.Equal(12.0, item.ConvertToItemGridQty(pc, box));
        }

        /// <summary>
        /// A conversion stored from sack to kg as 50 is read in the other direction as 1/50 = 0.02.
        /// A pair with no stored conversion in either direction gives 0.
        /// </summary>
        [Fact]
        public void ReverseConversionIsOneOverTheStoredValue()
        {
            Datasource ds = Db.Shared;
            Item item = new Item(ds);
            int id = Data.Item(ds, 0, "Rice", "sack", 0, 0);
            item.ItemUnit(id, "kg");
            int sack = item.GetUnitId("sack", id), kg = item.GetUnitId("kg", id);
            item.SetConversion(id, sack, kg, 50, 0);
            Assert.Equal(1 / 50.0, item.GetConversion(id, kg, sack));
            Assert.Equal(1 / 50.0, item.ConvertToItemGridQty(sack, kg));
            Assert.Equal(0.0, item.GetConversion(id, kg, kg + 1000)); // no conversion either way

            // through a third unit: 1 cup = 1/4 kg, 1 kg = 1/50 sack
            item.ItemUnit(id, "cup");
            int cup = item.GetUnitId("cup", id);
            item.SetConversion(id, kg, cup, 4, 0);
            // Chained through kg, the expected value is 1/50 × 1/4 = 0.005. The comparison uses 10
            // decimal places because the chained product need not equal the literal bit for bit.
            Assert.Equal(1 / 50.0 / 4, item.ConvertToItemGridQty(sack, cup), 10);
        }

        /// <summary>
        /// The item is created with 20 and 35, so its first unit is priced from the start. SetPrice
        /// with true then changes that existing price row.
        /// </summary>
        [Fact]
        public void PricesOfUnits()
        {
            Datasource ds = Db.Shared;
            Item item = new Item(ds);
            int id = Data.Item(ds, 0, "Bread", "loaf", 20, 35);
            int loaf = item.GetUnitId("loaf", id);
            Assert.True(item.IsPriced(id, loaf));
            Assert.True(item.SetPrice(id, 22, loaf, 38, 2, true));
            Assert.Equal(1, item.GetPrice(id).Rows.Count); // updated, not added
            Assert.Equal(38.0, Convert.ToDouble(item.GetPrice(id).Rows[0][2]));
            Assert.Equal(22.0, item.GetItemCost(loaf));
            Assert.Equal(38.0, item.GetItemPrice(loaf));
            Assert.Equal("Bread", item.GetItemData(loaf).Rows[0][1]);
            Assert.Equal(id, item.GetItemId(loaf));
            // GetCodeName returns the code, a space, then the name.
            Assert.Equal("C-Bread Bread", item.GetCodeName(loaf));
            // Under de-DE the values 22.5 and 38.75 must still be stored with their fractions, as
            // the two reads after this show.
            Assert.True(Data.Under("de-DE", () => item.SetPrice(id, 22.5, loaf, 38.75, 2, true)));
            Assert.Equal(22.5, item.GetItemCost(loaf));
            Assert.Equal(38.75, item.GetItemPrice(loaf));

            item.ItemUnit(id, "slice");
            // A unit added after the item was created has no price row.
            Assert.False(item.IsPriced(id, item.GetUnitId("slice", id)));
            Data.Sale(ds, 2, 1, 38, new DateTime(2003, 6, 1, 8, 0, 0), Data.Lines(Data.Line(id, 38, 1, loaf, 22)));
            // After one loaf is sold at 38, GetItemSavedData returns that price in column 2.
            Assert.Equal(38.0, Convert.ToDouble(item.GetItemSavedData(loaf).Rows[0][2]));
        }

        /// <summary>
        /// Counts stock with SetQuantity, edits the reset, checks that a later delivery falls after
        /// the reset time, then places and removes a hold and records damage.
        /// </summary>
        [Fact]
        public void StockResetsHoldsAndDamage()
        {
            Datasource ds = Db.Shared;
            Item item = new Item(ds);
            int id = Data.Item(ds, 0, "Eggs", "tray", 150, 180);
            int tray = item.GetUnitId("tray", id);
            Assert.Equal(0, item.GetResetValues(id).Rows.Count);
            // QohSet returns a three-column row even before any reset. Below, column 0 is read as
            // the reset time and column 2 as the reset quantity.
            Assert.Equal(3, item.QohSet(id).Rows[0].ItemArray.Length);

            // The 5 shows up in LoadSetInventory and the 3 in GetResetValues, so the two counts
            // are read from different queries.
            Assert.True(item.SetQuantity(2, id, 5, 3, "count", tray, tray, 3));
            DataTable reset = item.GetResetValues(id);
            Assert.Equal(3.0, Convert.ToDouble(reset.Rows[0][1]));
            DataTable set = item.LoadSetInventory(id);
            Assert.Equal(5.0, Convert.ToDouble(set.Rows[0][1]));
            Assert.Equal("count", set.Rows[0][4]);
            DateTime resetTime = Convert.ToDateTime(item.QohSet(id).Rows[0][0]);
            // The set-inventory row and QohSet carry the same timestamp, and that time later
            // bounds the delivery query.
            Assert.Equal(Convert.ToDateTime(set.Rows[0][0]), resetTime);
            // The reset row is found by the id in column 2 of GetResetValues, and the new quantity
            // 4 is what QohSet then reports.
            Assert.True(item.UpdateResetQty(id, 4, Convert.ToInt32(reset.Rows[0][2]), tray));
            Assert.Equal(4.0, Convert.ToDouble(item.QohSet(id).Rows[0][2]));

            // Waits just over a second so that the delivery's time is later than resetTime even at
            // one-second resolution.
            System.Threading.Thread.Sleep(1100);
            // Purchase order id 0 makes this a delivery without an order.
            new Delivery(ds).NewDelivery(2, 0, new[] { id }, new[] { 6.0 }, new[] { tray }, new[] { 150.0 }, "from branch");
            DataTable deliveries = item.GetDeliveries(id, resetTime);
            Assert.Equal(6.0, Convert.ToDouble(deliveries.Rows[0][0]));
            // A start time of tomorrow must exclude the delivery.
            Assert.Equal(0, item.GetDeliveries(id, DateTime.Now.AddDays(1)).Rows.Count);

            Assert.True(item.SetOnHoldItem(tray, 2, "cracked"));
            Assert.Equal(2.0, Convert.ToDouble(item.LoadOnHoldItems(id).Rows[0][0]));
            // SetOnHoldItem takes a unit id. The hold is found again by its note in column 2, and
            // the id in column 3 is used to delete it.
            DataRow hold = item.LoadOnHoldItems().Rows.Cast<DataRow>().First(r => (string)r[2] == "cracked");
            Assert.True(item.DelOnHoldItem(Convert.ToInt32(hold[3])));
            Assert.Equal(0, item.LoadOnHoldItems(id).Rows.Count);

            Assert.True(Data.Under("en-GB", () => item.SetDamage(tray, 1)));
            // SetDamage, run under en-GB, must write today's date to damageSetDate, which is read
            // directly with a parameterised query.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(ds.GetData("SELECT damageSetDate FROM ItemUnit WHERE id=@id", new SqlParameter("@id", tray)).Rows[0][0]));
        }

        /// <summary>
        /// The discount id is found by name in column 1, and the value 5 is read back from column
        /// 2.
        /// </summary>
        [Fact]
        public void Discounts()
        {
            Datasource ds = Db.Shared;
            Item item = new Item(ds);
            Assert.True(item.NewDiscount(5, "Senior"));
            int id = Data.IdOf(item.GetDiscounts(), 1, "Senior");
            Assert.Equal(5.0, Convert.ToDouble(item.GetDiscount(id).Rows[0][2]));
        }
    }
}
