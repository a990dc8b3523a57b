/*
 * Tests the Transaction data class against the shared datasource. Each test makes its own people,
 * items and sales through the Data helpers, then checks what Transaction's queries and updates
 * report. Returns and exchanges pass the id of an earlier sale, so that sale must be made first.
 * Lookups are filtered to the ids each test just made, because other tests write to the same
 * Db.Shared rows.
 */
using System;
using System.Data;
using System.Linq;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class TransactionTests
    {
        /// <summary>
        /// True when any row holds id in the given column; Convert.ToInt32 throws on a DBNull cell,
        /// so that column must be filled in every row.
        /// </summary>
        static bool Has(DataTable t, int column, int id)
        {
            return t.Rows.Cast<DataRow>().Any(r => Convert.ToInt32(r[column]) == id);
        }

        /// <summary>The transactions a customer's credit rows point at.</summary>
        static int[] Credits(Datasource ds, int cust)
        {
            // Reads the whole CustCredit table and filters by customer in memory, keeping one
            // transaction id per credit row, duplicates included.
            return ds.GetData("SELECT custId, transactionId FROM CustCredit").Rows.Cast<DataRow>()
                .Where(r => Convert.ToInt32(r[0]) == cust).Select(r => Convert.ToInt32(r[1])).ToArray();
        }

        [Fact]
        public void SalesReturnsAndExchanges()
        {
            Datasource ds = Db.Shared;
            Transaction t = new Transaction(ds);
            int emp = Data.Person(ds, 1, "clerk-s"), cust = Data.Person(ds, 0, "buyer-s");
            int item = Data.Item(ds, 0, "Pen", "pc", 5, 8);
            int pc = new Item(ds).GetUnitId("pc", item);
            DateTime day = new DateTime(2004, 2, 3, 10, 0, 0);

            // The line's 8 and 2 give the 16 asserted as the amount, while the 20 paid is reported
            // separately by both payment getters.
            int cash = Data.Sale(ds, emp, cust, 20, day, Data.Lines(Data.Line(item, 8, 2, pc, 5)));
            Assert.Equal(16.0, t.LoadTransactionAmount(cash));
            Assert.Equal(20.0, t.LoadTransactionPayment(cash));
            Assert.Equal(20.0, t.GetTransactionPayment(cash));
            Assert.Equal(day, Convert.ToDateTime(t.GetTransactionDate(cash)));
            Assert.Equal(cust, Convert.ToInt32(t.LoadInvoice(cash).Rows[0][0]));
            DataTable lines = t.LoadInvoiceItems(cash);
            // Column 9 of an invoice line holds the id LoadInvoiceAmount takes, and that invoice
            // totals the same 16.
            Assert.Equal(16.0, t.LoadInvoiceAmount(Convert.ToInt32(lines.Rows[0][9])));
            Assert.True(Has(t.LoadInvoice(day), 4, cash));
            Assert.True(Has(t.LoadInvoice(0, 0, 0), 2, cash));
            Assert.True(Has(t.LoadTransaction(emp, day, day, false, 0), 0, cash));
            // Same lookup, now starting at midnight and wrapped in Data.Under with the en-GB
            // culture name; the sale must still be found.
            Assert.True(Has(Data.Under("en-GB", () => t.LoadTransaction(emp, day.Date, day, false, 0)), 0, cash));
            Assert.True(Has(t.LoadTransaction(cash, cash), 0, cash));
            Assert.True(Has(t.LoadTransaction(day), 2, cash));
            Assert.True(Has(t.LoadTransaction(day.Date, day.Date), 0, cash));
            Assert.Equal(2.0, Convert.ToDouble(new Item(ds).LoadTransactionItem(item, day.Date, day.Date).Rows[0][2]));
            Assert.Equal(2.0, Convert.ToDouble(t.ReleasedInventory(item, day.Date).Rows[0][0]));
            Assert.False(t.IsReturned(cash));

            // Passing cash as the last argument makes this sale an exchange of it: one pen at 8, a
            // second line at 3, and 10 paid.
            int exchange = Data.Sale(ds, emp, cust, 10, day.AddMinutes(5), Data.Lines(Data.Line(item, 8, 1, pc, 5), Data.Line(item, 3, 1, pc, 2)), cash);
            Assert.True(t.IsReturned(cash));
            Assert.Equal(cash, t.GetReferredId(exchange));
            Assert.Equal(cash, t.ReturnedInvoice(exchange));
            Assert.Equal(exchange, Convert.ToInt32(t.LoadReturnExchange(day).Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[2]) == cash)[3]));
            Assert.Equal("buyer-s", t.LoadReturnedTransaction(day, day).Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[0]) == cash)[1]);
            // The 2 pieces of the original sale count as returned on that day.
            Assert.Equal(2.0, Convert.ToDouble(t.ReturnedInventory(item, day.Date).Rows[0][0]));
            Assert.Equal(9.0, t.ExchangedSales(exchange, 20));
            // Once returned, the original sale drops out of this listing while its exchange stays
            // in it.
            Assert.False(Has(t.LoadTransaction(cust, day, day, true, 0), 0, cash));
            Assert.True(Has(t.LoadTransaction(cust, day, day, true, 0), 0, exchange));
        }

        [Fact]
        public void HeldSalesAndTheirCustomer()
        {
            Datasource ds = Db.Shared;
            Transaction t = new Transaction(ds);
            int emp = Data.Person(ds, 1, "clerk-h"), cust = Data.Person(ds, 0, "buyer-h");
            int trx = Data.Sale(ds, emp, 1, 5, new DateTime(2004, 2, 4, 9, 0, 0), Data.Lines(Data.Line(1, 5, 1, 1, 1)));
            Assert.True(Has(t.LoadOnHoldTrx(), 0, trx));
            // Setting hold to true takes the sale off the LoadOnHoldTrx list, and false puts it
            // back.
            Assert.True(t.SetHoldTrx(trx, true));
            Assert.False(Has(t.LoadOnHoldTrx(), 0, trx));
            Assert.True(t.SetHoldTrx(trx, false));
            Assert.True(Has(t.LoadOnHoldTrx(), 0, trx));
            Assert.Equal(emp, t.GetTransactionEmployee(trx));
            Assert.True(t.SetTransactionCustomer(trx, cust));
            Assert.Equal(cust, Convert.ToInt32(t.LoadInvoice(trx).Rows[0][0]));
        }

        [Fact]
        public void CreditSaleAddsToCustomerCreditAndPaymentsReduceIt()
        {
            Datasource ds = Db.Shared;
            Transaction t = new Transaction(ds);
            int emp = Data.Person(ds, 1, "clerk-c"), cust = Data.Person(ds, 0, "buyer-c");
            DateTime day = new DateTime(2004, 3, 4, 11, 0, 0);
            // Paying 0 makes this a credit sale of 50 times 2, so the customer owes 100; the sale
            // paid 10 counts as cash and adds nothing to that credit.
            int credit = Data.Sale(ds, emp, cust, 0, day, Data.Lines(Data.Line(1, 50, 2, 1, 30)));
            int cash = Data.Sale(ds, emp, cust, 10, day.AddMinutes(1), Data.Lines(Data.Line(1, 10, 1, 1, 5)));
            Assert.True(t.IsCredit(credit));
            Assert.False(t.IsCredit(cash));
            Assert.Equal(100.0, t.TotalCustCredit(cust));
            Assert.Equal(100.0, t.GetTotalCredit(cust, day, day, false));
            Assert.Equal(100.0, t.GetTotalCredit(emp, day, day, true));
            Assert.Equal(100.0, t.GetTotalCredit(credit, cash));

            Assert.True(Data.Under("en-GB", () => t.NewCustPayment(emp, cust, 30, 0)));
            Assert.Equal(30.0, t.CustPayment(cust));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(t.LoadCustPayment(cust).Rows[0][0]).Date);
            // Column 3 of the payment row is its id, and passing it back replaces the 30 with 40
            // instead of adding to it, so the balance falls from 100 to 60.
            int pmt = Convert.ToInt32(t.LoadCustPayment(cust).Rows[0][3]);
            Assert.True(t.NewCustPayment(emp, cust, 40, pmt));
            Assert.Equal(40.0, t.GetTotalCustPayment(cust));
            Assert.Equal(60.0, t.TotalCustCredit(cust) - t.CustPayment(cust));

            // Linking the cash sale as credit as well leaves two credit rows for the customer.
            Assert.True(t.NewCustCredit(cust, cash));
            Assert.Equal(2, Credits(ds, cust).Length);
        }

        [Fact]
        public void ExchangeMarksOldInvoiceReturnedAndMovesItsCredit()
        {
            Datasource ds = Db.Shared;
            Transaction t = new Transaction(ds);
            int emp = Data.Person(ds, 1, "clerk-x"), cust = Data.Person(ds, 0, "buyer-x");
            DateTime day = new DateTime(2004, 3, 5, 11, 0, 0);
            // The credit sale owes 100; its exchange at 70 takes over the credit row, so only the
            // exchange is listed and the total becomes 70.
            int old = Data.Sale(ds, emp, cust, 0, day, Data.Lines(Data.Line(1, 50, 2, 1, 30)));
            int exchange = Data.Sale(ds, emp, cust, 0, day.AddMinutes(1), Data.Lines(Data.Line(1, 70, 1, 1, 30)), old);
            Assert.True(t.IsReturned(old));
            Assert.Equal(new[] { exchange }, Credits(ds, cust));
            Assert.Equal(70.0, t.TotalCustCredit(cust));
        }

        [Fact]
        public void DayTotalsAndSalesDeclarations()
        {
            Datasource ds = Db.Shared;
            Transaction t = new Transaction(ds);
            int emp = Data.Person(ds, 1, "clerk-d");
            DateTime day = new DateTime(2004, 5, 6, 9, 0, 0);
            // Sale a sells 2 at 15 with 10 as the last line argument and is paid 30; sale b sells
            // 1 at 50 with 40 and is paid 0. Totals: sales 30 + 50 = 80, cash 30 from a only, cost
            // 2×10 + 40 = 60.
            int a = Data.Sale(ds, emp, 1, 30, day, Data.Lines(Data.Line(1, 15, 2, 1, 10)));
            int b = Data.Sale(ds, emp, 1, 0, day.AddHours(1), Data.Lines(Data.Line(1, 50, 1, 1, 40)));
            Assert.Equal(80.0, t.GetTotalSales(day.Date));
            Assert.Equal(30.0, t.GetTotalCashSales(a, b));
            Assert.Equal(60.0, t.GetTotalCost(day.Date));

            // A return of 1 means the declaration was stored; it is found again by its start
            // transaction in column 2, with its id in column 11 and the 132 passed in column 8.
            Assert.Equal(1, t.SalesDeclaration(emp, DateTime.Now, 100, 5, 3, a, b, 30, 132, 0));
            DataRow sd = Data.Under("en-GB", () => t.LoadSalesDeclaration(DateTime.Today, DateTime.Today)).Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[2]) == a);
            int id = Convert.ToInt32(sd[11]);
            Assert.Equal(132.0, Convert.ToDouble(sd[8]));
            // Writing a note with the flag false returns an empty string; with the flag true the
            // stored text comes back and the empty note passed is not saved.
            Assert.Equal("", t.SalesDeclarationNote(id, "short 2", false));
            Assert.Equal("short 2", t.SalesDeclarationNote(id, "", true));
        }
    }
}
