/*
 * Tests vendors, purchase orders, deliveries and stock transfers. A purchase order is built from a
 * ten-column line table, found again among the undelivered orders by vendor, and delivered in
 * full. It must then appear in the delivery, vendor and item purchase reports. A delivery or
 * transaction with no order or customer is listed as a stock transfer instead, and the order flow
 * is repeated with comma decimals.
 */
using System;
using System.Data;
using System.Linq;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class PurchaseTests
    {
        [Fact]
        public void VendorsAreAddedAndUpdatedWithParameters()
        {
            Datasource ds = Db.Shared;
            Vendor vendor = new Vendor(ref ds);
            // NewVendor with id 0 adds a vendor. The second call passes the existing id, so it
            // updates the code and keeps the apostrophe in the name, and a null third argument
            // reads back as an empty string.
            Assert.True(vendor.NewVendor("V-1", "O'Neil Trading", "0917", 0));
            int id = Data.IdOf(vendor.GetVendors(), 1, "O'Neil Trading");
            Assert.True(vendor.NewVendor("V-2", "O'Neil Trading", null, id));
            Assert.Equal("V-2", vendor.GetVendorCode(id));
            Assert.Equal("O'Neil Trading", vendor.GetVendorName(id));
            Assert.Equal("", vendor.GetVendorInfo(id).Rows[0][3]);
            // A vendor id that matches no vendor gives an empty name.
            Assert.Equal("", vendor.GetVendorName(id + 1000));
        }

        [Fact]
        public void PurchaseOrdersAndTheirDelivery()
        {
            Datasource ds = Db.Shared;
            PurchaseOrder po = new PurchaseOrder(ds);
            Delivery delivery = new Delivery(ds);
            int vendor = Data.Vendor(ds, "PO Vendor");
            int item = Data.Item(ds, vendor, "Nails", "kg", 80, 100);
            int kg = new Item(ds).GetUnitId("kg", item);
            // The line holds the item id, its name, quantity 7 and the unit, with the remaining
            // six columns null.
            DataTable order = Data.Lines(new object[] { item, "Nails", 7, kg, null, null, null, null, null, null });
            Assert.True(po.NewPO(2, vendor, DateTime.Now, order));
            // The newest order for this vendor is taken to be the last matching row of
            // GetUndelivered.
            int poId = Convert.ToInt32(po.GetUndelivered().Rows.Cast<DataRow>().Last(r => Convert.ToInt32(r[2]) == vendor)[0]);
            Assert.Equal(7.0, Convert.ToDouble(po.GetPOItems(poId).Rows[0][2]));
            Assert.Equal("Nails", po.LoadPurchaseOrderItems(poId).Rows[0][1]);
            Assert.Equal(vendor, Convert.ToInt32(po.LoadPurchaseOrder(poId).Rows[0][1]));
            Assert.Contains(po.LoadPurchaseOrder(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>(), r => Convert.ToInt32(r[0]) == poId);
            Assert.Equal(7.0, Convert.ToDouble(po.OnOrder(item).Rows[0][0]));

            // Delivering the full 7 against poId marks the order as delivered and removes it from
            // OnOrder.
            Assert.True(delivery.NewDelivery(2, poId, new[] { item }, new[] { 7.0 }, new[] { kg }, new[] { 80.0 }, ""));
            Assert.True(po.Delivered(poId));
            Assert.Equal(0, po.OnOrder(item).Rows.Count);
            DataRow d = delivery.LoadDelivery(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[1]) == poId);
            int deliveryId = Convert.ToInt32(d[0]);
            Assert.Equal("PO Vendor", d[2]);
            Assert.Equal("PO Vendor", delivery.GetPoVendor(deliveryId));
            Assert.Equal("PO Vendor", po.VendorOnDelivery(deliveryId));
            Assert.Equal(deliveryId, Convert.ToInt32(po.PurchasesByVendor(vendor, DateTime.Today, DateTime.Today).Rows[0][1]));
            Assert.Equal(deliveryId, Convert.ToInt32(po.PurchasesByItem(item, DateTime.Today, DateTime.Today).Rows[0][1]));
            Assert.Equal("Nails", delivery.LoadDeliveryItems(deliveryId, true, 0).Rows[0][1]);
            // UpdateCost returns 1 changed row, and the new cost 85 appears in column 4 of the
            // item's delivery lines.
            Assert.Equal(1, delivery.UpdateCost(deliveryId, item, 85));
            Assert.Equal(85.0, Convert.ToDouble(delivery.LoadDeliveryItems(deliveryId, false, item).Rows[0][4]));

            // fractions on a machine with a decimal comma
            order.Rows[0][2] = "2,5"; // as entered there
            // The quantity is given as the string "2,5", and under de-DE it must be stored as 2.5.
            Assert.True(Data.Under("de-DE", () => po.NewPO(2, vendor, DateTime.Now, order)));
            poId = Convert.ToInt32(po.GetUndelivered().Rows.Cast<DataRow>().Last(r => Convert.ToInt32(r[2]) == vendor)[0]);
            Assert.Equal(2.5, Convert.ToDouble(po.GetPOItems(poId).Rows[0][2]));
            Assert.True(Data.Under("de-DE", () => delivery.NewDelivery(2, poId, new[] { item }, new[] { 2.5 }, new[] { kg }, new[] { 80.5 }, "")));
            deliveryId = Convert.ToInt32(delivery.LoadDelivery(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[1]) == poId)[0]);
            // The cost 85.25 is passed under de-DE and must keep its fraction when stored.
            Assert.Equal(1, Data.Under("de-DE", () => delivery.UpdateCost(deliveryId, item, 85.25)));
            DataRow line = delivery.LoadDeliveryItems(deliveryId, false, item).Rows[0];
            Assert.Equal(2.5, Convert.ToDouble(line[2]));
            Assert.Equal(85.25, Convert.ToDouble(line[4]));
        }

        /// <summary>
        /// A delivery with order id 0 appears only in the stock transfer list, not in LoadDelivery.
        /// It has no order vendor, so GetPoVendor returns an empty string.
        /// </summary>
        [Fact]
        public void StockTransferIsADeliveryWithoutPurchaseOrder()
        {
            Datasource ds = Db.Shared;
            Delivery delivery = new Delivery(ds);
            int item = Data.Item(ds, 0, "Glue", "tube", 10, 15);
            int tube = new Item(ds).GetUnitId("tube", item);
            Assert.True(delivery.NewDelivery(2, 0, new[] { item }, new[] { 4.0 }, new[] { tube }, new[] { 10.0 }, "from main store"));
            DataRow transfer = delivery.LoadStocksTransferDelivery(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>()
                .Last(r => (string)r[1] == "from main store");
            // The transfer list holds the note in column 1 and the delivery id in column 2.
            int id = Convert.ToInt32(transfer[2]);
            Assert.DoesNotContain(delivery.LoadDelivery(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>(), r => Convert.ToInt32(r[0]) == id);
            Assert.Equal("", delivery.GetPoVendor(id));
            Assert.Equal(4.0, Convert.ToDouble(delivery.LoadStocksTransferItems(id, true).Rows[0][1]));

            // outgoing: a transaction without customer
            Transaction t = new Transaction(ds);
            t.NewTransaction(2, 0, 0, DateTime.Now, Data.Lines(Data.Line(item, 0, 2, tube, 10)), 0, 0, 0, "to branch 2");
            // LastTransactionId is read right after NewTransaction so that it refers to this
            // transfer. The last row of the transfer-transaction list must carry that id and the
            // note.
            int trx = t.LastTransactionId();
            DataRow outgoing = delivery.LoadStocksTransferTransaction(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>().Last();
            Assert.Equal(trx, Convert.ToInt32(outgoing[2]));
            Assert.Equal("to branch 2", outgoing[1]);
            // With false, LoadStocksTransferItems reads transaction lines instead of delivery
            // lines, and quantity 2 is in column 1.
            Assert.Equal(2.0, Convert.ToDouble(delivery.LoadStocksTransferItems(trx, false).Rows[0][1]));
        }
    }
}
