/*
 * Tests the finance side: equity and sales totals, expenses and their records, how many pages a
 * printed report takes, and the number and text helpers of Utility. The statement test writes one
 * fully paid sale and one unpaid sale on the same day, so net sales, receivables and cost of goods
 * can be told apart. Pages renders a report through a preview controller and counts the pages
 * produced. The helper test pins exact formats: comma groups followed by a space, two decimals,
 * and a backquote in place of an apostrophe.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class FinanceTests
    {
        [Fact]
        public void FinancialStatement()
        {
            Datasource ds = Db.Shared;
            FinancialStatement fs = new FinancialStatement(ds);
            // Equity is read first because the shared database may already hold equity rows
            // written by other tests.
            double equity = fs.TotalEquity(1);
            Assert.Equal(1, fs.NewEquityTransaction(1000, 1, "capital"));
            Assert.Equal(equity + 1000, fs.TotalEquity(1));
            Assert.Equal("capital", fs.LoadEquityTrxs(1).Rows[0][2]);

            int emp = Data.Person(ds, 1, "clerk-f");
            DateTime day = new DateTime(2004, 7, 8, 10, 0, 0);
            // Two units at 15, fully paid with 30, count as net sales, and their cost is 2 × 10 =
            // 20.
            Data.Sale(ds, emp, 1, 30, day, Data.Lines(Data.Line(1, 15, 2, 1, 10)));
            // Paying 0 for a price of 50 makes the whole 50 credit, and its cost of 40 brings cost
            // of goods to 20 + 40 = 60.
            Data.Sale(ds, emp, 1, 0, day.AddHours(1), Data.Lines(Data.Line(1, 50, 1, 1, 40)));
            Assert.Equal(30.0, fs.NetSales(day, day));
            Assert.Equal(50.0, fs.ReceivableCredit(day, day));
            Assert.Equal(60.0, fs.CostOfGoodsSold(day, day));

            fs.NewExpense("Rent");
            // NewExpense returns no id, so the expense is found by name in Expense1.
            int eid = Data.IdOf(ds.GetData("SELECT id, expense1 FROM Expense1"), 1, "Rent");
            Assert.Equal(1, fs.EditExpenseName(eid, "Shop's rent"));
            Assert.Equal("Shop's rent", fs.ExpenseName(eid));
            fs.ExpenseAmount(eid, 300, day, "June", emp, 0, 0);
            // With -1 the new entry is listed, and with 1 the same day lists none.
            DataRow entry = fs.LoadDisbursements(day, day, -1).Rows[0];
            // Column 2 holds the record id that later edits pass back.
            int rec = Convert.ToInt32(entry[2]);
            Assert.Equal(0, fs.LoadDisbursements(day, day, 1).Rows.Count);
            // Passing the record id edits that record in place, so the amount becomes 350 and no
            // second entry is added, as the total of 350 shows.
            fs.ExpenseAmount(eid, 350, day, "June", emp, rec, 0);
            Assert.Equal(350.0, Convert.ToDouble(fs.LoadExpenseAmount(rec).Rows[0][1]));
            Assert.Equal(350.0, Convert.ToDouble(fs.LoadExpenseAmount(day, day).Rows[0][0]));
            Assert.Equal(350.0, fs.TotalExpenses(day, day));
            // Record id 0 adds a second record for the same expense.
            fs.ExpenseAmount(eid, 40, day, "July", emp, 0, 0);
            // The names are sorted so that listing order plays no part in the check.
            Assert.Equal(new[] { "July", "June" }, fs.LoadExpenseRecord(eid, day, day).Rows.Cast<DataRow>().Select(r => (string)r[2]).OrderBy(n => n));
        }

        static int Pages(int rows, int columns, int report)
        {
            // One header row plus the given rows, each filled with one text per column.
            string[] body = Enumerable.Repeat("cell", (rows + 1) * columns).ToArray();
            System.Drawing.Printing.PrintDocument doc = new Lanrovo.PrintDocument().PrntDocument(
                new[] { "Store", "Address", "", "", "Until", "From" }, body, new[] { "Printed" }, columns, report);
            PreviewPrintController preview = new PreviewPrintController();
            doc.PrintController = preview;
            // PreviewPrintController keeps the page images instead of sending them to a printer.
            doc.Print();
            return preview.GetPreviewPageInfo().Length;
        }

        [Fact]
        public void ReportPagesHold39RowsAnd29ForReport9()
        {
            // An empty body still gives one page.
            Assert.Equal(1, Pages(0, 3, 0));
            Assert.Equal(1, Pages(39, 3, 0));
            Assert.Equal(2, Pages(40, 3, 0));
            // Report 9 with ten columns fits 29 rows on a page, so 30 rows spill onto a second.
            Assert.Equal(1, Pages(29, 10, 9));
            Assert.Equal(2, Pages(30, 10, 9));
            // Column counts by report number 0 to 10. At 39 rows every report fits one page except
            // report 9.
            int[] columns = { 3, 7, 4, 4, 5, 5, 4, 4, 5, 10, 5 };
            for (int report = 0; report <= 10; report++)
                Assert.Equal(report == 9 ? 2 : 1, Pages(39, columns[report], report));
        }

        [Fact]
        public void NumberAndTextHelpers()
        {
            Utility u = new Utility();
            // Digits are grouped in threes, joined by a comma and a space, and two decimals are
            // added.
            Assert.Equal("1, 234, 567.50", u.Comma("1234567.5"));
            Assert.Equal("-1, 234.00", u.Comma("-1234"));
            Assert.Equal("1234567.50", u.Uncomma("1, 234, 567.50"));
            Assert.Equal(1234.5, u.ToDouble("1, 234.50"));
            Assert.Equal(0.0, u.ToDouble("n/a"));
            // Apostrophes become backquotes for SQL text, and UiString turns them back for
            // display.
            Assert.Equal("O`Hara", u.SqlString("O'Hara"));
            Assert.Equal("O'Hara", u.UiString("O`Hara"));
            // Fields get no zero padding, so month 3 and minute 4 stay single digits.
            Assert.Equal("2021-3-5 9:4:7", u.MysqlDateTime(new DateTime(2021, 3, 5, 9, 4, 7)));
        }
    }
}
