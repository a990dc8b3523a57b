/*
 * Tests Eload. Networks and load types are created by passing id 0 and edited by passing an
 * existing id, and each such call is expected to return 1. The first test follows one network
 * through type pricing and status, a vendor purchase and a manual credit recount, checking the
 * balance after each step. The second records a load sale as an ordinary transaction line. It
 * checks that the sale lowers the network balance by the type's cost, keeps the line's text as its
 * description, and gives the balance back when the sale is returned.
 */
using System;
using System.Data;
using System.Linq;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class EloadTests
    {
        [Fact]
        public void NetworksTypesPurchasesAndCredits()
        {
            Datasource ds = Db.Shared;
            Eload e = new Eload(ds);
            int emp = Data.Person(ds, 1, "clerk-e");
            Assert.Equal(1, e.EloadNetwork(0, "Smart"));
            int nid = Data.IdOf(e.LoadNetworks(), 1, "Smart");
            Assert.Equal(1, e.EloadNetwork(nid, "Smart PH"));
            Assert.Equal("Smart PH", e.GetNetwork(nid));

            Assert.Equal(1, e.EloadType(0, nid, "Load 50", 48, 50));
            // The type id is in column 2. Passing true lists only active types, as the count of 0
            // after SetTypeStatus shows.
            int type = Convert.ToInt32(e.LoadEloadTypes(nid, true).Rows[0][2]);
            Assert.Equal(1, e.EloadType(type, nid, "Load 50", 47, 50));
            Assert.Equal(47.0, Convert.ToDouble(e.LoadEloadType(type).Rows[0][2]));
            Assert.Equal(nid, e.GetNetworkId(type));
            Assert.Equal(1, e.SetTypeStatus(type, 0));
            Assert.Equal(0, e.LoadEloadTypes(nid, true).Rows.Count);
            Assert.Equal(1, e.LoadEloadTypes(nid, false).Rows.Count);
            // Passing 0 lists every type, with the type id in column 5.
            Assert.Contains(e.LoadEloadType(0).Rows.Cast<DataRow>(), r => Convert.ToInt32(r[5]) == type);

            Assert.Equal(1, e.PurchaseEload(Data.Vendor(ds, "Load Dealer"), nid, 500, emp));
            // A purchase of 500 on a new network leaves a balance of exactly 500.
            Assert.Equal(500.0, e.GetNetworkBalance(nid));
            Assert.Contains(e.LoadPurchases(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>(), r => (string)r[1] == "clerk-e");

            // Takes the old and new balance, and 500 becomes 520.
            Assert.Equal(1, e.SetEloadCredits(emp, nid, 500, 520, "recount"));
            Assert.Equal(520.0, e.GetNetworkBalance(nid));
            Assert.Equal(520.0, Convert.ToDouble(e.EloadCreditsSet(nid).Rows[0][2]));
        }

        [Fact]
        public void EloadLineLowersItsNetworkBalanceAndReturnGivesItBack()
        {
            Datasource ds = Db.Shared;
            Eload e = new Eload(ds);
            Transaction t = new Transaction(ds);
            int emp = Data.Person(ds, 1, "clerk-l");
            e.EloadNetwork(0, "Globe");
            int nid = Data.IdOf(e.LoadNetworks(), 1, "Globe");
            e.EloadType(0, nid, "Load 100", 95, 100);
            int type = Convert.ToInt32(e.LoadEloadTypes(nid, true).Rows[0][2]);
            // Credits start at 300 for this network.
            e.SetEloadCredits(emp, nid, 0, 300, "start");
            DateTime day = new DateTime(2004, 8, 9, 14, 0, 0);

            int sale = Data.Sale(ds, emp, 1, 100, day, Data.Lines(new object[] { type, 100, 1, 100, 0, 100, 0, 95, 1, "0917 555 0101" }));
            // 300 minus the type cost of 95 gives 205, so the balance drops by the cost and not by
            // the price of 100.
            Assert.Equal(205.0, e.GetNetworkBalance(nid));
            // Column 9 of the saved invoice item holds the id under which the description is
            // stored.
            Assert.Equal("0917 555 0101", e.GetEloadSavedDescription(Convert.ToInt32(t.LoadInvoiceItems(sale).Rows[0][9])));
            Assert.Contains(e.LoadSales(nid, day, day).Rows.Cast<DataRow>(), r => Convert.ToInt32(r[0]) == sale);
            e.EloadNetwork(0, "Sun");
            // A network with no sales lists none for the same day.
            Assert.Empty(e.LoadSales(Data.IdOf(e.LoadNetworks(), 1, "Sun"), day, day).Rows);

            // An empty sale that names the first sale as returned gives the load back: 205 + 95 =
            // 300.
            Data.Sale(ds, emp, 1, 0, day.AddMinutes(2), Data.Lines(), sale);
            Assert.Equal(300.0, e.GetNetworkBalance(nid));
        }
    }
}
